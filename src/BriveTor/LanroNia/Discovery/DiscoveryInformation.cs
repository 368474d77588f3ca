/*
 * Builds an informational panel with a header, a subheading, optional error and more-info text,
 * and two lines of gray text that can each embed one clickable link. The constructor lays out the
 * designer controls once, and the ErrorMessage and MoreInfo setters re-run LayoutControls, which
 * stacks the visible labels below the subheading and resizes the control and its group box to fit.
 * The ActionText and HelpText setters rebuild their panels from scratch on every assignment by
 * splitting the text around the link name. The link-name and trim setters re-apply the stored
 * text, so the panels keep matching the current settings. Link clicks surface as the
 * OnActionLinkClicked and OnHelpLinkClicked events.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BriveTor.ASM.Common.Controls;

namespace BriveTor.LanroNia.Discovery
{
    public partial class DiscoveryInformation : UserControl
    {
        /// <summary>
        /// Pixels subtracted after each measured piece, so the next label starts slightly inside
        /// the previous one's measured width and the gap between plain text and link closes up.
        /// </summary>
        private int _textspacingtrim = 6;
        /// <summary>
        /// Substring that ActionText searches for and turns into a link; setting it through
        /// ActionLinkName rebuilds the action panel at once.
        /// </summary>
        private string _actionlinkname = "Action";
        private string _helplinkname = "Help";
        /// <summary>
        /// The texts are stored so the trim and link-name setters can rebuild the panels from them.
        /// These defaults are not rendered until a setter runs, because the constructor never
        /// assigns ActionText or HelpText.
        /// </summary>
        private string _actiontext = "Default Action Text";
        private string _helptext = "Default Help Text";

        public DiscoveryInformation()
		{
			InitializeComponent();

            // Must follow InitializeComponent because it measures and moves the designer-created
            // labels; the action and help panels are still empty at this point.
            LayoutControls();
		}

        public string TitleText
        {
            get { return lblHeader.Text; }
            set { lblHeader.Text = value; }
        }

        public string SubHeadingText
        {
            get { return lblSubHeading.Text; }
            set { lblSubHeading.Text = value; }
        }

        public int TextSpaceTrim
        {
            get { return _textspacingtrim; }
            // Reassigning the stored texts runs both setters again, so panels that were already
            // built are laid out again with the new trim.
            set { _textspacingtrim = value; ActionText = _actiontext; HelpText = _helptext; }
        }

        public string ActionLinkName
        {
            get { return this._actionlinkname; }
            // Re-running ActionText splits the stored text again on the new name and rebuilds the
            // panel.
            set { this._actionlinkname = value; ActionText = _actiontext; }
        }

        public string HelpLinkName
        {
            get { return this._helplinkname; }
            set { this._helplinkname = value; HelpText = _helptext; }
        }

        public string ActionText
        {
            get { return this._actiontext; }
            set
            {
                // Clearing first means each assignment replaces the previous labels instead of
                // appending to them.
                actionPanel.Controls.Clear();
                this._actiontext = value;

                // Running x position for the next piece; it starts at 10 while the first label
                // sits at 0. Example with trim 6: a 50-px leading piece gives 10+50-6 = 54 for the
                // link, and a 40-px link then gives 54+40-6 = 88 for the trailing piece.
                int loc_X = 10;
                int trim = this._textspacingtrim;

                if (this._actiontext.Contains(this._actionlinkname))
                {
                    // The link name is the separator, so "Click Action now" gives "Click " and "
                    // now". Text that ends with the link name still yields an empty trailing
                    // piece.
                    String[] txtParts = _actiontext.Split(new String[] { _actionlinkname }, StringSplitOptions.None);

                    if (txtParts.Length > 0)
                    {
                        Label beforelink_label = new Label();
                        beforelink_label.Font = BriveTorFonts.MenuText;
                        beforelink_label.Margin = new Padding(0);
                        beforelink_label.Padding = new Padding(0);
                        // AutoSize is off and the size comes from TextRenderer.MeasureText, so the
                        // width added to loc_X is exactly the label's own width.
                        beforelink_label.AutoSize = false;
                        beforelink_label.Size = TextRenderer.MeasureText(txtParts[0], beforelink_label.Font);
                        beforelink_label.Text = txtParts[0];
                        beforelink_label.ForeColor = Color.Gray;
                        beforelink_label.Location = new Point(0, 0);

                        loc_X += beforelink_label.Size.Width;
                        loc_X -= trim;

                        actionPanel.Controls.Add(beforelink_label);
                    }

                    // Each rebuild creates a new LinkLabel and subscribes it to
                    // actionlinklabel_LinkClicked, which forwards the click to
                    // OnActionLinkClicked.
                    if (_actionlinkname != "")
                    {
                        LinkLabel actionlinklabel = new LinkLabel();
                        actionlinklabel.Font = BriveTorFonts.MenuText;
                        actionlinklabel.Margin = new Padding(0);
                        actionlinklabel.Padding = new Padding(0);
                        actionlinklabel.AutoSize = false;
                        actionlinklabel.Size = TextRenderer.MeasureText(_actionlinkname, actionlinklabel.Font);
                        actionlinklabel.Text = _actionlinkname;

                        actionlinklabel.Location = new Point(loc_X, 0);

                        loc_X += actionlinklabel.Size.Width;
                        loc_X -= trim;

                        actionPanel.Controls.Add(actionlinklabel);
                        // Moves the link to the top of the z-order, so the overlap made by the
                        // trim leaves the link above its gray neighbours.
                        actionlinklabel.BringToFront();
                        actionlinklabel.LinkClicked += new LinkLabelLinkClickedEventHandler(actionlinklabel_LinkClicked);
                    }

                    if (txtParts.Length > 1)
                    {
                        Label afterlink_label = new Label();
                        afterlink_label.Font = BriveTorFonts.MenuText;
                        afterlink_label.Margin = new Padding(0);
                        afterlink_label.Padding = new Padding(0);
                        afterlink_label.AutoSize = false;
                        afterlink_label.Size = TextRenderer.MeasureText(txtParts[1], afterlink_label.Font);
                        afterlink_label.Text = txtParts[1];
                        afterlink_label.ForeColor = Color.Gray;
                        afterlink_label.Location = new Point(loc_X, 0);

                        loc_X += afterlink_label.Size.Width;
                        loc_X -= trim;

                        actionPanel.Controls.Add(afterlink_label);
                    }
                }
                else
                {
                    // When the text does not contain the link name, one auto-sized gray label
                    // shows the whole string and no link is created, so OnActionLinkClicked cannot
                    // fire until the text changes.
                    Label linklabel = new Label();
                    linklabel.Font = BriveTorFonts.MenuText;
                    linklabel.Margin = new Padding(0);
                    linklabel.Padding = new Padding(0);
                    linklabel.AutoSize = true;
                    linklabel.Text = _actiontext;
                    linklabel.ForeColor = Color.Gray;

                    actionPanel.Controls.Add(linklabel);
                    linklabel.BringToFront();
                }
            }
        }

        public delegate void ActionLinkClicked();
        public event ActionLinkClicked OnActionLinkClicked;

        private void actionlinklabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Raised only when a handler is subscribed; the delegate takes no arguments.
            if (OnActionLinkClicked != null)
                OnActionLinkClicked();
        }

        /// <summary>
        /// Mirrors ActionText for helpPanel, with HelpLinkName as the separator, the same loc_X and
        /// trim arithmetic, and OnHelpLinkClicked for clicks.
        /// </summary>
        public string HelpText
        {
            get { return this._helptext; }
            set
            {
                helpPanel.Controls.Clear();
                this._helptext = value;

                int loc_X = 10;
                int trim = this._textspacingtrim;

                if (this._helptext.Contains(this._helplinkname))
                {
                    String[] txtParts = _helptext.Split(new String[] { _helplinkname }, StringSplitOptions.None);

                    if (txtParts.Length > 0)
                    {
                        Label beforelink_label = new Label();
                        beforelink_label.Font = BriveTorFonts.MenuText;
                        beforelink_label.Margin = new Padding(0);
                        beforelink_label.Padding = new Padding(0);
                        beforelink_label.AutoSize = false;
                        beforelink_label.Size = TextRenderer.MeasureText(txtParts[0], beforelink_label.Font);
                        beforelink_label.Text = txtParts[0];
                        beforelink_label.ForeColor = Color.Gray;
                        beforelink_label.Location = new Point(0, 0);

                        loc_X += beforelink_label.Size.Width;
                        loc_X -= trim;

                        helpPanel.Controls.Add(beforelink_label);
                    }

                    if (_helplinkname != "")
                    {
                        LinkLabel helplinklabel = new LinkLabel();
                        helplinklabel.Font = BriveTorFonts.MenuText;
                        helplinklabel.Margin = new Padding(0);
                        helplinklabel.Padding = new Padding(0);
                        helplinklabel.AutoSize = false;
                        helplinklabel.Size = TextRenderer.MeasureText(_helplinkname, helplinklabel.Font);
                        helplinklabel.Text = _helplinkname;

                        helplinklabel.Location = new Point(loc_X, 0);

                        loc_X += helplinklabel.Size.Width;
                        loc_X -= trim;

                        helpPanel.Controls.Add(helplinklabel);
                        helplinklabel.BringToFront();
                        helplinklabel.LinkClicked += new LinkLabelLinkClickedEventHandler(helplinklabel_LinkClicked);
                    }

                    if (txtParts.Length > 1)
                    {
                        Label afterlink_label = new Label();
                        afterlink_label.Font = BriveTorFonts.MenuText;
                        afterlink_label.Margin = new Padding(0);
                        afterlink_label.Padding = new Padding(0);
                        afterlink_label.AutoSize = false;
                        afterlink_label.Size = TextRenderer.MeasureText(txtParts[1], afterlink_label.Font);
                        afterlink_label.Text = txtParts[1];
                        afterlink_label.ForeColor = Color.Gray;
                        afterlink_label.Location = new Point(loc_X, 0);

                        loc_X += afterlink_label.Size.Width;
                        loc_X -= trim;

                        helpPanel.Controls.Add(afterlink_label);
                    }
                }
                else
                {
                    // Plain-text fallback used when the help text lacks the link name; no link and
                    // no click event are available.
                    Label linklabel = new Label();
                    linklabel.Font = BriveTorFonts.MenuText;
                    linklabel.Margin = new Padding(0);
                    linklabel.Padding = new Padding(0);
                    linklabel.AutoSize = true;
                    linklabel.Text = _helptext;
                    linklabel.ForeColor = Color.Gray;

                    helpPanel.Controls.Add(linklabel);
                    linklabel.BringToFront();
                }
            } 
        }

        public delegate void HelpLinkClicked();
        public event HelpLinkClicked OnHelpLinkClicked;

        private void helplinklabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (OnHelpLinkClicked != null)
                OnHelpLinkClicked();
        }

        /// <summary>
        /// Stacks the optional labels beneath the subheading and sizes the control to fit. Example:
        /// a subheading at top 40 with height 30 gives vTop 70. A 15-px error label moves vTop to
        /// 105 (its height plus the 20 gap), and a 20-px more-info label moves it to 125. With a
        /// 50-px learn-more panel, the control becomes 125+50+40 = 215 px high and the group box
        /// 195 px.
        /// </summary>
        private void LayoutControls()
        {
            Int32 vGap = 20;
            using (Graphics g = this.CreateGraphics())
            {
                // The subheading lable can't resize itself automatically yet
                lblSubHeading.Height = g.MeasureString(
                    lblSubHeading.Text,
                    lblSubHeading.Font,
                    lblSubHeading.Width).ToSize().Height;

                // vTop tracks the next free y position, starting at the bottom edge of the
                // subheading.
                Int32 vTop = lblSubHeading.Top + lblSubHeading.Height;
                // Show the error message iff there is an error message
                if (lblErrorMessage.Text == String.Empty)
                    lblErrorMessage.Visible = false;
                else
                {
                    lblErrorMessage.Top = vTop;
                    // The error messsage label can't resize itself automatically yet
                    lblErrorMessage.Height = g.MeasureString(
                        lblErrorMessage.Text,
                        lblErrorMessage.Font,
                        lblErrorMessage.Width).ToSize().Height;
                    // The gap follows only the error label, so more-info sits 20 px below an error
                    // but directly under the subheading when there is none.
                    vTop += lblErrorMessage.Height + vGap;
                    lblErrorMessage.Visible = true;
                }

                // An empty more-info label keeps its designer position and visibility and adds
                // nothing to vTop.
                if (lblMoreInfo.Text != String.Empty)
                {
                    lblMoreInfo.Top = vTop;
                    // The "MoreInfo" label can't resize itself automatically yet
                    lblMoreInfo.Height = g.MeasureString(
                        lblMoreInfo.Text,
                        lblMoreInfo.Font,
                        lblMoreInfo.Width).ToSize().Height;
                    vTop += lblMoreInfo.Height;
                }

                // The control is one gap taller than the group box, which leaves a margin below
                // it; panelLearnMore itself is not moved here.
                this.Height = vTop + panelLearnMore.Height + vGap * 2;
                roundedPanel.Height = vTop + panelLearnMore.Height + vGap;
            }
        }

        /// <summary>
        /// Write-only. Each assignment re-runs layout, so an empty string hides the error label and
        /// gives its space back.
        /// </summary>
        public string ErrorMessage
        {
            set
            {
                lblErrorMessage.Text = value;
                LayoutControls();
            }
        }

        /// <summary>
        /// Write-only. Assigning re-runs LayoutControls so the heights follow the new text.
        /// </summary>
        public string MoreInfo
        {
            set
            {
                lblMoreInfo.Text = value;
                LayoutControls();
            }
        }
	}
}
