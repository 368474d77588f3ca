/*
 * Snapshots which rows of an UltraGrid are selected when constructed, keeping the grid and a fixed
 * array of those rows so later moves use that copy rather than the live selection.
 */
using System;

using Infragistics.Win.UltraWinGrid;

namespace BriveTor.ASM.Applications.Controls
{
    public class GridRowMoveData
    {
        private readonly UltraGrid m_source;
        private readonly UltraGridRow[] m_rows;

        public GridRowMoveData( UltraGrid source )
        {
            if( source == null )
            {
                throw new ArgumentNullException( "source" );
            }

            m_source = source;
            m_rows = GetRowsFromSource();
        }

        public UltraGrid Source { get { return m_source; } }

        public UltraGridRow[] Rows { get { return m_rows; } }

        private UltraGridRow[] GetRowsFromSource()
        {
            // The array is sized from the selection count, so an empty selection gives an empty
            // array.
            UltraGridRow[] rows = new UltraGridRow[Source.Selected.Rows.Count];

            for( int i = 0; i < Source.Selected.Rows.Count; i++ )
            {
                rows[i] = Source.Selected.Rows[i];
            }

            return rows;
        }
    }
}
