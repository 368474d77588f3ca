// Stand-in for Infragistics.Win.Misc (NetAdvantage WinForms), written from LanroNia's callers:
// the label and button on their WinForms kin.
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraLabel : Label
    {
        private Appearance appearance = new Appearance();

        public Appearance Appearance
        {
            get { return appearance; }
            set { appearance = value ?? new Appearance(); }
        }

        public DefaultableBoolean UseOsThemes { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            appearance.ApplyTo(this);
            base.OnPaint(e);
        }
    }

    public class UltraButton : Button
    {
        private Appearance appearance = new Appearance();

        public Appearance Appearance
        {
            get { return appearance; }
            set { appearance = value ?? new Appearance(); }
        }

        public DefaultableBoolean UseOsThemes { get; set; }
    }
}
