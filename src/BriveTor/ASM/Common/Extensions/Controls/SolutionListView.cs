/*
 * Shows one row per solution, with its name and template name, plus edit and delete buttons that
 * the base class places in the third column. Each item's Tag holds its solution, which is how rows
 * are found again for removal. The buttons only raise OnEdit or OnDelete with their solution and
 * leave the actual work to subscribers. Clicking a header sorts by that column.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Extensions.Controls;
using BriveTor.ASM.Common.ViewModel;


namespace BriveTor.ASM.Common.Extensions.Controls
{
   public partial class SolutionListView : ListViewWithControls
   {
      /// <summary>
      /// Column currently sorted on; it starts at 0, the name column.
      /// </summary>
      private int sortColumn;


      public event EventHandler<DataEventArgs<ISolution>> OnDelete;
      public event EventHandler<DataEventArgs<ISolution>> OnEdit;

      public SolutionListView()
      {
         InitializeComponent();
      }

      public void AddSolutions(List<ISolution> solutions)
      {
         solutions.ForEach(AddSolution);
      }

      public void ClearSolutions()
      {
         // The items are copied before clearing so that their hosted buttons can still be removed
         // afterwards.
         var solutionItems = Items.Cast<ListViewItem>().ToList();
         Items.Clear();
         solutionItems.ForEach(this.RemoveListViewItemControls);
      }

      public void RemoveSolution(ISolution solution)
      {
         // Matches on Tag by reference; First throws InvalidOperationException when the solution
         // is not listed.
         var solutionItem = Items.Cast<ListViewItem>().First(i => i.Tag == solution);
         Items.Remove(solutionItem);
         this.RemoveListViewItemControls(solutionItem);
      }

      private void AddSolution(ISolution solution)
      {
         var item = new ListViewItem(new[] {solution.Name, solution.TemplateName}) {Tag = solution};

         Items.Add(item);
         var itemIndex = Items.IndexOf(item);

         var buttons = GetButtonsForSolution(solution);
         // Both buttons go in column 2, which is 40 pixels wide: edit sits at the cell's left edge
         // and delete 20 pixels to its right.
         AddControl(buttons[0], 2, itemIndex);
         AddControl(buttons[1], 2, itemIndex, new Point(20, 0));
      }

      private List<Button> GetButtonsForSolution(ISolution solution)
      {
         var edit = CreateButtonForImage(Images.edit);
         // Each handler captures its own solution, so a click reports the row the button sits in.
         edit.Click += (o, e) => RaiseSolutionEdit(solution);

         var delete = CreateButtonForImage(Images.delete);
         delete.Click += (o, e) => RaiseSolutionDelete(solution);

         return new List<Button> {edit, delete};
      }

      private BriveTorStyledButton CreateButtonForImage(Image image)
      {
         return new BriveTorStyledButton
                   {Image = image, ImageSize = new Size(16, 16), Size = new Size(16, 16)};
      }

      private void RaiseSolutionDelete(ISolution solution)
      {
         if (OnDelete != null)
         {
            OnDelete(this, new DataEventArgs<ISolution>(solution));
         }
      }

      private void RaiseSolutionEdit(ISolution solution)
      {
         if (OnEdit != null)
         {
            OnEdit(this, new DataEventArgs<ISolution>(solution));
         }
      }

      #region Event Handlers

      /// <summary>
      /// In the button column only the background is drawn, which leaves that header blank.
      /// </summary>
      private void SolutionTemplateListViewDrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
      {
         //This prevents visual bug on new buttons
         if (e.ColumnIndex != colSolutionButtons.Index)
         {
            e.DrawDefault = true;
         }
         else
         {
            e.DrawBackground();
         }
      }

      private void SolutionListViewDrawItem(object sender, DrawListViewItemEventArgs e)
      {
         e.DrawDefault = true;
      }

      private void SolutionListViewColumnClick(object sender, ColumnClickEventArgs e)
      {
         // A new column starts ascending and the same column toggles. Sorting starts as None, so a
         // first click on column 0 takes the else branch and still yields Ascending.
         if (e.Column != sortColumn)
         {
            sortColumn = e.Column;
            this.Sorting = SortOrder.Ascending;
         }
         else
         {
            this.Sorting = (this.Sorting == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending);
         }

         // set the ListViewItemSorter property to a new ListViewItemComparer 
         // object.
         this.ListViewItemSorter = new ListViewItemComparer(sortColumn, Sorting);
         // Call the sort method to manually sort.
         this.Sort();
      }

      #endregion
   }
}
