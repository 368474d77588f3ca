/*
 * Holds a license grid column's type, its data and grid columns, and its license counts. It
 * derives what remains from the limit for normal licenses, and from the limit plus a tenth of it
 * rounded up for overdraft.
 */
using System;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

namespace BriveTor.ASM.Gui.Licensing
{
    // Tag for a license grid column
    class LicenseGridColumnTag
    {
        // Column type
        public ColType ColumnType { get; private set; }

        // Data column
        public UltraDataColumn DataColumn { get; private set; }
        
        // Grid column
        public UltraGridColumn GridColumn { get; private set; }

        // User count
        public int Used { get; set; }

        // License limit
        public int Limit { get; set; }

        // Pending limit
        public int Pending { get; set; }
        
        // Name of the external product that is licensed
        public string ModuleName { get; set; }

        public int AvailableOverdraught
        {
            get
            {
                // Converting to decimal keeps the fraction before rounding up: a limit of 25 gives
                // 2.5, so 3, where integer division would give 2.
                int overdraught = (int)Math.Ceiling((Convert.ToDecimal(this.Limit)/10)); //10 Overdraught feels fair and reasonable 
                // With limit 25, used 26 and pending 0, this gives 25 + 3 - 26 - 0 = 2.
                return this.Limit + overdraught - this.Used - this.Pending;
            }
        }

        public bool IsInOverdraft
        {
            get
            {
                // True once normal licenses are used up but overdraft remains; with the numbers
                // above, -1 available and 2 overdraft give true.
                return this.AvailableLicenses <= 0 && (this.AvailableOverdraught > 0);
            }
        }

        public int AvailableLicenses
        {
            get
            {
                return this.Limit - this.Used - this.Pending; 
            }
        }

        public LicenseGridColumnTag(ColType col_type, UltraDataColumn assessment_data_column, UltraGridColumn assessment_grid_column) 
        {
            // For Licensed or default types, passing both columns throws; either one may be null.
            if (col_type == ColType.Licensed || col_type == default(ColType))
            {
                if (assessment_data_column != null && assessment_grid_column != null)
                {
                    throw new ArgumentException();
                }
            }
            ColumnType = col_type;
            DataColumn = assessment_data_column;
            GridColumn = assessment_grid_column;
        }
    }
}
