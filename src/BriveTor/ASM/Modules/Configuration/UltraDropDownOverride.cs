/*
 * Keeps a named child button on the right edge of the drop-down's "Action" column by recomputing
 * the button's position on every paint, before the grid paints itself.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.UltraWinGrid;

namespace BriveTor.ASM.Modules.Configuration
{
    public class UltraDropDownOverride : UltraDropDown
    {
        string _btn_name;
        Button _btn_action_admin_launcher;
        private Point _location;

        public UltraDropDownOverride(string btn_name)
        {
            _btn_name = btn_name;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // if the button is null then retrieve it from the controls collection
            if (_btn_action_admin_launcher == null)
            {
                _btn_action_admin_launcher = _btn_action_admin_launcher ?? this.Controls[_btn_name] as Button;   
            }

            // place the button at the right edge of the Action column
            _location.X = -_btn_action_admin_launcher.Size.Width;

            // X starts at minus the button width, then adds the widths of the visible columns from
            // Action's index down to 0. For example, widths 50, hidden 80, Action 100 and a
            // 20-wide button give X = -20 + 100 + 50 = 130.
            for (int i = this.DisplayLayout.Bands[0].Columns["Action"].Index; i >= 0; i--)
            {
                if (this.DisplayLayout.Bands[0].Columns[i].Hidden == false)
                {
                    _location.X += DisplayLayout.Bands[0].Columns[i].Width;
                }
            }
            _location.Y = 2;
            _btn_action_admin_launcher.Location = _location;
            _btn_action_admin_launcher.Invalidate();

            base.OnPaint(pe);
        }
    }
}
