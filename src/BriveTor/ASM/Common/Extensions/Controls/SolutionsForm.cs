/*
 * Dialog that lists solution templates and existing solutions, and routes edit, delete and create
 * requests to the template that owns each solution. Loading runs in two chained background steps.
 * The constructor starts the template worker, whose completion fills the template list and then
 * starts the solution worker, whose completion fills the solution list. Solutions and Templates
 * therefore return null until their worker has finished.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.ViewModel;


namespace BriveTor.ASM.Common.Extensions.Controls
{
   public partial class SolutionsForm : Form
   {
      private List<ISolution> activeSolutions;
      private List<ISolutionTemplate> solutionTemplates;
      private IEnumerable<ISolution> buffer;

      public SolutionsForm(List<ISolutionTemplate> solutionTemplates, IEnumerable<ISolution> activeSolutions)
      {
         InitializeComponent();

         lvSolutions.OnEdit += OnEditSolution;
         lvSolutions.OnDelete += OnDeleteSolution;
         
         lvTemplates.OnNew += OnNewSolution;

         // Kept aside until the solution worker copies it into activeSolutions, or uses an empty
         // list when it is null.
         buffer = activeSolutions;

         if (!this.workerTemplates.IsBusy)
         {
            this.workerTemplates.RunWorkerAsync(solutionTemplates);
         }
      }

      public List<ISolution> Solutions
      {
         get
         {
            return activeSolutions;
         }
      }

      public List<ISolutionTemplate> Templates
      {
         get
         {
            return solutionTemplates;
         }
      }

      private void ShowProgress()
      {
         lblProgress.Visible = true;
         pictProgress.Visible = true;
      }

      private void HideProgress()
      {
         lblProgress.Visible = false;
         pictProgress.Visible = false;
      }

      private void HideProgressTemplates()
      {
         lblTemplateProgress.Visible = false;
         pictTemplateProgress.Visible = false;
      }

      private void LoadSolutions()
      {
         lvSolutions.AddSolutions(activeSolutions);
      }

      private void LoadSolutionTemplates()
      {
         lvTemplates.AddTemplates(solutionTemplates);
      }

      private void OnNewSolution(object sender, DataEventArgs<ISolutionTemplate> e)
      {
         // The dialog is closed and hidden before Create runs, and Create receives this form's
         // owner.
         this.Close();
         this.Visible = false;

         e.Data.Create(this.Owner);
      }

      private void OnDeleteSolution(object sender, DataEventArgs<ISolution> e)
      {
         if (MessageBox.Show(String.Format(Strings.MessageConfirmDeleteSolution, e.Data.Name), Strings.MessageConfirmDeleteSolutionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
         {
            return;
         }

         // The owning template deletes the solution first. Only then are its row, its buttons and
         // its entry in activeSolutions removed, so if Delete throws the view is left unchanged.
         GetTemplateForSolution(e.Data).Delete(e.Data);

         lvSolutions.RemoveSolution(e.Data);
         activeSolutions.Remove(e.Data);
      }

      private void OnEditSolution(object sender, DataEventArgs<ISolution> e)
      {
         this.Close();

         GetTemplateForSolution(e.Data).Edit(e.Data);
      }



      private ISolutionTemplate GetTemplateForSolution(ISolution solution)
      {
         // Single throws if no template, or more than one, has the solution's TemplateId.
         return this.solutionTemplates.Single(t => t.Id == solution.TemplateId);
      }

      private void btnClose_Click(object sender, EventArgs e)
      {
         this.Close();
      }

      #region Event Handlers
      private void SolutionsForm_Load(object sender, EventArgs e)
      {
         if (this.Owner != null)
         {
            // Centres the form over its owner. For an owner at X 100 that is 800 wide and a form
            // 400 wide, X = 100 + 400 - 200 = 300.
            this.Location = new System.Drawing.Point(Owner.Location.X + (Owner.Width / 2) - (this.Width / 2),
                                                     Owner.Location.Y + (Owner.Height / 2) - (this.Height / 2));
         }
      }

      private void workerSolutions_DoWork(object sender, DoWorkEventArgs e)
      {
         activeSolutions = buffer != null ? buffer.ToList() : new List<ISolution>();
      }

      private void workerSolutions_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
      {

         LoadSolutions();
         HideProgress();
      }

      private void workerTemplates_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
         LoadSolutionTemplates();
         HideProgressTemplates();

         // Runs after the template list is filled, so solutions are loaded only once their
         // templates are available for edit and delete.
         if (!this.workerSolutions.IsBusy)
         {
            this.workerSolutions.RunWorkerAsync();
         }
      }

      private void workerSolutions_ProgressChanged(object sender, ProgressChangedEventArgs e)
      {

      }

      private void workerTemplates_DoWork(object sender, DoWorkEventArgs e)
      {
         var templates = (List<ISolutionTemplate>)e.Argument;
         solutionTemplates = templates ?? new List<ISolutionTemplate>();

         foreach (var t in solutionTemplates)
         {
            // Reads each template's Enable on the worker thread; the value itself is discarded.
            Boolean r = t.Enable;
         }
      }
      #endregion
   }
}
