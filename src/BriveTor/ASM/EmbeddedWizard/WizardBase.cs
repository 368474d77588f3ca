using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Properties;

namespace BriveTor.ASM.EmbeddedWizard
{
	/// <summary>
	/// Simple wizard control.
	/// </summary>
	public partial class WizardBase<T> : UserControl
		where T : new()
	{
		WizardController<T> controller;

		/// <summary>
		/// Handles event raised when wizard is finished.
		/// </summary>
		public event EventHandler Finish;

		/// <summary>
		/// Handles event raised when wizard is back at the first page.
		/// </summary>
		public event EventHandler Back;

		/// <summary>
		/// Initializes a new instance of the WizardBase class.
		/// </summary>
		public WizardBase()
		{
			// The controller is created here so it exists before Load runs LoadPages and
			// subclasses call AddPage.
			InitializeComponent();
			InitializeController();
		}

		/// <summary>
		/// Gets or sets true to hide back button.
		/// </summary>
		public bool HideBack { get; set; }

		/// <summary>
		/// Gets the current page.
		/// </summary>
		protected WizardPage<T> CurrentPage
		{
			get
			{
				return this.controller.CurrentPage;
			}
		}

		#region Public Methods
		/// <summary>
		/// Selects all rows.
		/// </summary>
		public void HandleSelectAll()
		{
			// Send the wizard target a select all request
			HandleSelectionAction(s =>
			{
				s.SelectAll();
			});
		}

		/// <summary>
		/// Deselects all rows.
		/// </summary>
		public void HandleDeselectAll()
		{
			HandleSelectionAction(s =>
			{
				s.DeselectAll();
			});
		}

		/// <summary>
		/// Invert row selection.
		/// </summary>
		public void HandleInvertSelection()
		{
			HandleSelectionAction(s =>
			{
				s.InvertSelection();
			});
		}

		/// <summary>
		/// Mark selected rows.
		/// </summary>
		public void HandleMarkSelection()
		{
			HandleCheckedAction(s =>
			{
				s.MarkSelection();
			});
		}

		/// <summary>
		/// Unmark checked rows.
		/// </summary>
		public void HandleUnmarkSelection()
		{
			HandleCheckedAction(s =>
			{
				s.UnmarkSelection();
			});
		}

		/// <summary>
		/// Delete checked rows.
		/// </summary>
		public void HandleDeleteMarked()
		{
			HandleCheckedAction(s =>
			{
				s.DeleteMarked();
			});
		}

		/// <summary>
		/// Invert checked rows.
		/// </summary>
		public void HandleInvertMarked()
		{
			HandleCheckedAction(s =>
			{
				s.InvertMarked(false);
			});
		}
		#endregion

		#region Event Handlers
		void WizardBase_Load(object sender, EventArgs e)
		{
			// Shared data is handed over before the pages are loaded, so pages built in LoadPages
			// can use it.
			SetData(controller.Data);

			LoadPages();

			controller.SetCurrent(true);

			// An auto-step first page is not left waiting for the user; the wizard moves past it
			// at once.
			if (CurrentPage.IsAutoStep)
			{
				controller.GoNext();
			}
		}

		void btnPrevious_Click(object sender, EventArgs e)
		{
			GoPrevious();
		}

		void btnNext_Click(object sender, EventArgs e)
		{
			GoNext();
		}

		void btnFinish_Click(object sender, EventArgs e)
		{
			GoFinish();
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Load all wizard pages.
		/// </summary>
		protected virtual void LoadPages()
		{
		}

		/// <summary>
		/// Allows access to data shared among all pages.
		/// </summary>
		/// <param name="data"></param>
		protected virtual void SetData(T data)
		{
		}

		/// <summary>
		/// Add a wizard page to the end of the existing pages.
		/// </summary>
		/// <param name="page"></param>
		protected void AddPage(WizardPage<T> page)
		{
			controller.AddPage(page);
			page.Dock = DockStyle.Fill;
			pnlContent.Controls.Add(page);
		}

		/// <summary>
		/// Notifies of wizard leaving.
		/// </summary>
		protected virtual void OnWizardLeave()
		{
		}

		/// <summary>
		/// Notifies of back.
		/// </summary>
		protected virtual void OnBack()
		{
		}

		/// <summary>
		/// Notifies of finish.
		/// </summary>
		protected virtual void OnFinish()
		{
		} 
		#endregion

		#region Private Methods
		void InitializeController()
		{
			this.controller = new WizardController<T>();
			this.controller.Back += (s, e) =>
			{
				GoBack();
			};

			this.controller.ShowButton += OnWizardButtonShow;
			this.controller.EnableButton += OnWizardButtonEnable;
			this.controller.SetButtonText += OnWizardSetButtonText;

			this.controller.PageActivated += OnPageActivated;
		}

		void GoNext()
		{
			this.controller.GoNext();
		}

		void GoPrevious()
		{
			// Previous on the first page leaves the wizard and raises Back.
			if (controller.IsFirstStep)
			{
				GoBack();
				return;
			}

			controller.GoPrevious();

			// An auto-step first page is never shown alone, so landing back on it leaves the
			// wizard as well.
			if (controller.IsFirstStep && controller.CurrentPage.IsAutoStep)
			{
				GoBack();
			}
		}

		void GoBack()
		{
			// OnWizardLeave always runs before the back- or finish-specific hook and before the
			// event is raised.
			OnWizardLeave();

			OnBack();
			RaiseBack();
		}

		void GoFinish()
		{
			OnWizardLeave();

			// Subclasses run OnFinish before the controller finishes and before Finish is raised.
			OnFinish();
			controller.Finish();
			RaiseFinish();
		}

		void RaiseBack()
		{
			if (Back != null)
			{
				Back(this, EventArgs.Empty);
			}
		}

		void RaiseFinish()
		{
			if (Finish != null)
			{
				Finish(this, EventArgs.Empty);
			}
		}

		void OnPageActivated(object sender, EventArgs e)
		{
			bool lastStep = controller.IsLastStep;
			btnFinish.Visible = lastStep;
			btnNext.Visible = !lastStep;

			// Previous is hidden only when HideBack is set and the first step is showing.
			btnPrevious.Visible = !HideBack || !controller.IsFirstStep;

			// The previous page's extra buttons must be removed before this page's are added, or
			// they would pile up.
			RemoveExtraButtons();

			List<ToolStripButton> extraButtons = controller.CurrentPage.GetExtraButtons();
			
			if (extraButtons != null)
			{
				extraButtons.ForEach(b =>
				   buttonToolStrip.Items.Add(b));
			}
		}

		void RemoveExtraButtons()
		{
			// The ToList snapshot is needed because removing items while iterating the live Items
			// collection would throw.
			foreach (ToolStripButton button in buttonToolStrip.Items.OfType<ToolStripButton>().ToList())
			{
				// The three wizard buttons stay; every other ToolStripButton is treated as a page
				// extra. Items of other types are not touched.
				if (button == null || button == btnNext || button == btnPrevious || button == btnFinish) { continue; }
				buttonToolStrip.Items.Remove(button);
			}
		}

		void OnWizardButtonShow(object sender, WizardButtonEventArgs e)
		{
			GetWizardButtonByType(e.Type).Visible = e.State;
		}

		void OnWizardButtonEnable(object sender, WizardButtonEventArgs e)
		{
			GetWizardButtonByType(e.Type).Enabled = e.State;
		}

		void OnWizardSetButtonText(object sender, WizardButtonEventArgs e)
		{
			GetWizardButtonByType(e.Type).Text = e.Text;
		}

		ToolStripButton GetWizardButtonByType(WizardButtonType buttonType)
		{
			// Only Next, Previous and Finish map to a button.
			switch (buttonType)
			{
				case WizardButtonType.Next:
					return btnNext;
				case WizardButtonType.Previous:
					return btnPrevious;
				case WizardButtonType.Finish:
					return btnFinish;
				default:
					return null;
			}
		}

		void HandleSelectionAction(Action<ISelection> action)
		{
			// If the current page does not implement ISelection, selection commands do nothing.
			if (this.controller.CurrentPage is ISelection)
			{
				action((this.controller.CurrentPage as ISelection));
			}
		}

		void HandleCheckedAction(Action<ICheckable> action)
		{
			// If the current page does not implement ICheckable, mark commands do nothing.
			if (this.controller.CurrentPage is ICheckable)
			{
				action((this.controller.CurrentPage as ICheckable));
			}
		} 
		#endregion
	}
}
