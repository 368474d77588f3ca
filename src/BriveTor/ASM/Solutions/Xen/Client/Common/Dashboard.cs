/*
 * Shows solution controls stacked in a panel and passes their delete, update and analyze requests
 * outward as events carrying a SolutionConfig. Controls arrive through the constructor or
 * AddSolution, which wires each one's events to the private handlers. A delete, whether from the
 * control or through DeleteSolution, removes it from both the list and the panel and then raises
 * OnDeleteSolutionConfig. Callers can also drive AnalyzeSolution and UpdateSolution by identifier.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.ViewModel;
using BriveTor.ASM.Solutions.XenUpgrade.Common;

namespace BriveTor.ASM.Solutions.Xen.Client.Common {
	public partial class Dashboard : UserControl {
		/// <summary>
		/// Kept in step with solutionPanel.Controls; the duplicate check reads this list, while
		/// identifier lookups read the panel.
		/// </summary>
		private readonly List<SolutionControl> solutions = new List<SolutionControl>();

		public event EventHandler OnConfig;
		public event EventHandler<DataEventArgs<SolutionConfig>> OnDeleteSolutionConfig;
		public event EventHandler<DataEventArgs<SolutionConfig>> OnUpdateSolutionConfig;
		public event EventHandler<DataEventArgs<SolutionConfig>> OnAnalyzeSolutionConfig;

		public ReadOnlyCollection<SolutionControl> Solutions {
			// Wraps the live list, so callers can read it but not add or remove.
			get { return new ReadOnlyCollection<SolutionControl>(solutions); }
		}

		public Dashboard(IEnumerable<SolutionControl> solutions) {
			InitializeComponent();
			// With top docking, the last control added sits topmost, so adding in reverse shows
			// the sequence top to bottom in its given order.
			foreach(var s in solutions.Reverse())
				AddSolution(s);
			Invalidate();
		}

		public bool AnySolutions {
			get { return solutions.Any(); }
		}

		protected void FireDeleteSolutionConfig(SolutionConfig config) {
			if(OnDeleteSolutionConfig != null)
				OnDeleteSolutionConfig(this, new DataEventArgs<SolutionConfig>(config));
		}

		protected void FireUpdateSolutionConfig(SolutionConfig config) {
			if(OnUpdateSolutionConfig != null)
				OnUpdateSolutionConfig(this, new DataEventArgs<SolutionConfig>(config));
		}

		protected void FireAnalyzeSolution(SolutionConfig config) {
			if(OnAnalyzeSolutionConfig != null)
				OnAnalyzeSolutionConfig(this, new DataEventArgs<SolutionConfig>(config));
		}

		public void DeleteSolution(SolutionConfig config) {
			SolutionControl solution = GetSolutionControlByIdentifier(config.Identifier);
			if(solution == null)
				return;

			DeleteSolutionControl(solution);
		}

		public void AnalyzeSolution(SolutionConfig config) {
			SolutionControl solution = GetSolutionControlByIdentifier(config.Identifier);
			if(solution == null)
				return;

			solution.Analyze();
		}

		public void UpdateSolution(SolutionConfig config) {
			SolutionControl solution = GetSolutionControlByIdentifier(config.Identifier);
			if(solution == null)
				return;

			solution.Configure(config);
		}

		private void OnDeleteSolution(object sender, DataEventArgs<SolutionConfig> dataEventArgs) {
			// Only a No answer cancels the delete.
			if(MessageBox.Show(string.Format(Strings.DeleteSolution, dataEventArgs.Data.Name), Strings.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;

			// The cast holds because only SolutionControl events are wired to this handler, in
			// AddSolution.
			DeleteSolutionControl((SolutionControl)sender);
		}

		private void DeleteSolutionControl(SolutionControl solutionControl) {
			this.solutions.Remove(solutionControl);

			// The config is read before the control leaves the panel, so the event can still carry
			// it.
			var config = solutionControl.Config;

			this.solutionPanel.Controls.Remove(solutionControl);

			FireDeleteSolutionConfig(config);
		}

		private void OnUpdateSolution(object sender, DataEventArgs<SolutionConfig> dataEventArgs) {
			FireUpdateSolutionConfig(dataEventArgs.Data);
		}

		private void OnAnalyzeSolution(object sender, DataEventArgs<SolutionConfig> dataEventArgs) {
			FireAnalyzeSolution(dataEventArgs.Data);
		}

		private void btnConfig_Click(object sender, EventArgs e) {
			OnConfigHandler();
		}

		private void OnConfigHandler() {
			if(OnConfig != null)
				OnConfig(this, EventArgs.Empty);
		}

		private SolutionControl GetSolutionControlByIdentifier(string identifier) {
			// Returns the first control whose identifier matches, or null, which the public
			// callers treat as nothing to do.
			return solutionPanel.Controls.OfType<SolutionControl>().FirstOrDefault(c => c.Config.Identifier == identifier);
		}

		public void AddSolution(SolutionControl solutionControl) {
			// A control whose identifier is already listed is ignored: it is not docked, wired or
			// activated.
			if(solutions.Select(s => s.Config.Identifier).Contains(solutionControl.Config.Identifier))
				return;
			solutionControl.Dock = DockStyle.Top;
			this.solutionPanel.Controls.Add(solutionControl);
			solutionControl.OnDelete += OnDeleteSolution;
			solutionControl.OnUpdate += OnUpdateSolution;
			solutionControl.OnAnalyze += OnAnalyzeSolution;
			this.solutions.Add(solutionControl);
			// The control is activated only after it is in the panel, wired and listed.
			solutionControl.Activate();
		}

		public void Activate() {
		}

	}
}
