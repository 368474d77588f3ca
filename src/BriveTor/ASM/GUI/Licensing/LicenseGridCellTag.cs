using System.Drawing;
using Infragistics.Win.UltraWinGrid;

namespace BriveTor.ASM.Gui.Licensing
{
    // Tag for a license grid cell
    class LicenseGridCellTag
    {
        // Cell type (its column's)
        public ColType CellType { get; private set; }

        // The cell tagged
        public UltraGridCell Cell { get; private set; }

        // The licence cell of the cell's module in the same row
        public UltraGridCell AssessmentCell { get; private set; }

        // The application is licensed for the module on the server
        public bool DBLicensed { get; set; }

        // The user has ticked the application for a licence, not yet applied
        public bool PendingLicensed { get; set; }

        // No licence is left for the cell, or (a RAG cell) its application is not licensed
        public bool Unavailable { get; set; }

        // The module's RAG of the application (R, A, G or U)
        public string RAG { get; set; }

        // The image the grid draws for the cell: a licence tick box or a RAG
        public Bitmap DisplayImage
        {
            get
            {
                // For a licence cell, a server licence wins over a pending tick, and a pending
                // tick wins over Unavailable.
                if (CellType == ColType.Licensed)
                {
                    if (DBLicensed)
                        return Images.tick_on;
                    if (PendingLicensed)
                        return Images.select_on;
                    return Unavailable ? Images.tick_off : Images.select_off;
                }
                // A RAG cell whose application is unlicensed shows the hidden image whatever its
                // RAG value is.
                if (Unavailable)
                    return Images.rag_hidden;
                // Any other value, including "U" or null, falls to rag_99.
                switch (RAG)
                {
                    case "R":
                        return Images.rag_10;
                    case "A":
                        return Images.rag_5;
                    case "G":
                        return Images.rag_0;
                    default:
                        return Images.rag_99;
                }
            }
        }

        /// <summary>
        /// The licence flags and the RAG value are left unset here; the grid fills them in later.
        /// </summary>
        public LicenseGridCellTag(ColType cell_type, UltraGridCell cell, UltraGridCell assessment_cell)
        {
            CellType = cell_type;
            Cell = cell;
            AssessmentCell = assessment_cell;
        }
    }
}
