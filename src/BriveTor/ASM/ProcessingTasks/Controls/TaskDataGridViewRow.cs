/*
 * Builds a grid row for one processing task. Each value goes into the cell whose index is the
 * field's position in ColumnIndex, and the row gets a number header cell. The grid's columns must
 * follow the enum's order, because the values are placed by index into the cells that CreateCells
 * makes from the grid's columns.
 */
using System;
using System.Windows.Forms;
using BriveTor.ASM.Controls;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.ProcessingTasks.Controls
{
    class TaskDataGridViewRow : DataGridViewRow
    {
        /// <summary>
        /// Each member's value is a cell index, so the order of the members must match the grid's
        /// column order.
        /// </summary>
        public enum ColumnIndex
        {
            Id,
            DateStarted,
            DateEnded,
            Name,
            User,
            Description,
            Status,
            CurrentAction,
            CurrentActionDetails,
            Result
        }

        public TaskDataGridViewRow(DataGridView grid, int id, DateTime dateStarted, DateTime? dateEnded, string name, string user, string description,
            StatusEnum status, string currentAction, string currentActionDetails, string result)
        {
            // Must come first, because it creates one cell per grid column; the assignments below
            // need at least ten columns.
            CreateCells(grid);

            Cells[(int)ColumnIndex.Id].Value = id;
            Cells[(int)ColumnIndex.DateStarted].Value = dateStarted;
            // A null end date is stored as DateTime.MinValue, so the cell never holds null.
            Cells[(int)ColumnIndex.DateEnded].Value = dateEnded.HasValue ? dateEnded : DateTime.MinValue;
            Cells[(int)ColumnIndex.Name].Value = name;
            Cells[(int)ColumnIndex.User].Value = user;
            Cells[(int)ColumnIndex.Description].Value = description;
            Cells[(int)ColumnIndex.Status].Value = status;
            Cells[(int)ColumnIndex.CurrentAction].Value = currentAction;
            Cells[(int)ColumnIndex.CurrentActionDetails].Value = currentActionDetails;
            Cells[(int)ColumnIndex.Result].Value = result;
            HeaderCell = new DataGridViewRowHeaderNumberCell();
        }
    }
}
