using System.ComponentModel;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
    /// <summary>
    /// A text column whose cells show and edit their value masked, as a password box does
    /// </summary>
    public class PasswordDataGridViewColumn : DataGridViewTextBoxColumn
    {
        public PasswordDataGridViewColumn()
        {
            // New cells are cloned from this template, so every cell in the column masks its
            // value.
            CellTemplate = new PasswordDataGridViewCell();
        }
    }

    /// <summary>
    /// A text cell showing its value as password characters
    /// </summary>
    public class PasswordDataGridViewCell : DataGridViewTextBoxCell
    {
        private const char PASSWORD_CHAR = '*';

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // Non-strings and empty values fall through to normal formatting. The mask keeps the
            // length, so "abc" shows "***".
            string text = value as string;
            if (!string.IsNullOrEmpty(text))
            {
                return new string(PASSWORD_CHAR, text.Length);
            }
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            // The grid reuses one editing text box across its text cells, so the mask set here is
            // removed again in DetachEditingControl.
            TextBox textBox = DataGridView.EditingControl as TextBox;
            if (textBox != null)
            {
                textBox.PasswordChar = PASSWORD_CHAR;
                // The box would otherwise start with the formatted value, the asterisks, so the
                // real value is loaded instead.
                textBox.Text = GetValue(rowIndex) as string;
            }
        }

        public override void DetachEditingControl()
        {
            DataGridView dataGridView = DataGridView;
            if (dataGridView != null)
            {
                TextBox textBox = dataGridView.EditingControl as TextBox;
                if (textBox != null)
                {
                    // '\0' turns masking off for the next cell that reuses the box.
                    textBox.PasswordChar = '\0';
                }
            }
            base.DetachEditingControl();
        }
    }
}
