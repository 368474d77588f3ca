/*
 * Grid filter condition: when the compare value is a DateTime, a row matches if its cell text
 * parses to the same calendar day. Other compare values use the base comparison.
 */
using Infragistics.Win.UltraWinGrid;
using System;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    internal class DateFilterCondition : FilterCondition
    {
        public DateFilterCondition(FilterCondition originalFilterCondition)
            : base(originalFilterCondition.Column, originalFilterCondition.ComparisionOperator, originalFilterCondition.CompareValue)
        {
        }

        public override bool MeetsCriteria(UltraGridRow row)
        {
            if (!(this.CompareValue is DateTime))
                return base.MeetsCriteria(row);

            DateTime compareDate = (DateTime)this.CompareValue;

            DateTime cellDate; cellDate = new DateTime();
            // Cell text that cannot be parsed fails the row. The operator and time of day are
            // ignored, so 14:30 matches 09:00 on the same date.
            bool parsed = DateTime.TryParse(row.Cells[this.Column].Value.ToString(), out cellDate);
            if (!parsed)
                return false;

            return compareDate.Date == cellDate.Date;
        }
    }
}
