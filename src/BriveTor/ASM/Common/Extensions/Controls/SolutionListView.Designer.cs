namespace BriveTor.ASM.Common.Extensions.Controls
{
   partial class SolutionListView
   {
      /// <summary>
      /// Erforderliche Designervariable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Verwendete Ressourcen bereinigen.
      /// </summary>
      /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Komponenten-Designer generierter Code

      /// <summary>
      /// Erforderliche Methode für die Designerunterstützung.
      /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
      /// </summary>
      private void InitializeComponent()
      {
         this.colSolutionName = new System.Windows.Forms.ColumnHeader();
         this.colSolutionType = new System.Windows.Forms.ColumnHeader();
         this.colSolutionButtons = new System.Windows.Forms.ColumnHeader();
         this.SuspendLayout();
         // 
         // colSolutionName
         // 
         this.colSolutionName.Text = "Name";
         this.colSolutionName.Width = 140;
         // 
         // colSolutionType
         // 
         this.colSolutionType.Text = "Type";
         this.colSolutionType.Width = 140;
         // 
         // colSolutionButtons
         // 
         this.colSolutionButtons.Text = "";
         this.colSolutionButtons.Width = 40;
         // 
         // SolutionListView
         // 
         this.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colSolutionName,
            this.colSolutionType,
            this.colSolutionButtons});
         this.OwnerDraw = true;
         this.DrawColumnHeader += SolutionTemplateListViewDrawColumnHeader;
         this.DrawItem += SolutionListViewDrawItem;
         this.View = System.Windows.Forms.View.Details;
         this.ColumnClick += SolutionListViewColumnClick;
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.ColumnHeader colSolutionName;
      private System.Windows.Forms.ColumnHeader colSolutionType;
      private System.Windows.Forms.ColumnHeader colSolutionButtons;

   }
}
