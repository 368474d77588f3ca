using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Controls
{
    /// <summary>
    /// A grid button cell showing an image instead of text; the button can be hidden per cell
    /// </summary>
    public class DataGridViewImageButtonCell : DataGridViewButtonCell
    {
        private Image _image;
        private bool _visibleButton = true;

        public DataGridViewImageButtonCell()
        {
        }

        public DataGridViewImageButtonCell(Image image)
        {
            _image = image;
        }

        /// <summary>
        /// Gets or sets whether the button is drawn (and so can be clicked)
        /// </summary>
        public bool VisibleButton
        {
            get { return _visibleButton; }
            set
            {
                _visibleButton = value;
                // Only a cell that sits in a grid and a real row is repainted. Shared rows and
                // templates have RowIndex -1.
                if (DataGridView != null && RowIndex >= 0)
                {
                    DataGridView.InvalidateCell(this);
                }
            }
        }

        public override object Clone()
        {
            // The grid clones the column's template cell for each new row. The image and
            // visibility are copied here, or new cells would lose them.
            var cell = (DataGridViewImageButtonCell)base.Clone();
            cell._image = _image;
            cell._visibleButton = _visibleButton;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (!_visibleButton)
            {
                // A hidden button paints only the background and border, so the cell looks empty.
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
                    cellStyle, advancedBorderStyle, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
                return;
            }

            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
                cellStyle, advancedBorderStyle, paintParts);

            if (_image != null)
            {
                // The image is drawn centred at its own size. For a cell 40 wide and an image 16
                // wide, the left offset is (40 - 16) / 2 = 12.
                graphics.DrawImage(_image, cellBounds.Left + (cellBounds.Width - _image.Width) / 2,
                    cellBounds.Top + (cellBounds.Height - _image.Height) / 2, _image.Width, _image.Height);
            }
        }
    }
}
