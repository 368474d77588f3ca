using System;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Controls
{
    public partial class FirstRunInformation : UserControl
    {
        /// <summary>
        /// Matches the LinkLabel.LinkClicked signature so the link's own event can be forwarded to
        /// OnLinkClicked without adapting arguments.
        /// </summary>
        public delegate void LinkClicked(object sender, LinkLabelLinkClickedEventArgs e);

        /// <summary>
        /// Raised only for links built by the single-argument InitializeActionLinks and
        /// InitializeHelpLinks overloads; links built with actions call their own action instead.
        /// </summary>
        public event LinkClicked OnLinkClicked;

        /// <summary>
        /// Pixels each control is pulled back toward the previous one. With widths 60 and 40 and a
        /// trim of 2, controls sit at x = 0, 58 and 96. A negative value widens the gaps.
        /// </summary>
        private int _textspacingtrim = 2;

        public FirstRunInformation()
        {
            InitializeComponent();
        }

        public string TitleText
        {
            get { return this.lblHeader.Text; }
            set { this.lblHeader.Text = value; }
        }

        public string SubHeadingText
        {
            get { return this.lblSubHeading.Text; }
            set { this.lblSubHeading.Text = value; }
        }

        public bool CloseLinkVisible
        {
            get { return this.lnkClose.Visible; }
            set { this.lnkClose.Visible = value; }
        }

        public int TextSpaceTrim
        {
            get { return _textspacingtrim; }
            set { _textspacingtrim = value; }
        }

        public void InitializeActionLinks(string text, params Action[] actions)
        {
            InitializeLinks(text, this.actionPanel, actions);
        }

        public void InitializeHelpLinks(string text, params Action[] actions)
        {
            InitializeLinks(text, this.helpPanel, actions);
        }

        public void InitializeActionLinks(string text)
        {
            InitializeLinksEx(text, this.actionPanel);
        }

        public void InitializeHelpLinks(string text)
        {
            InitializeLinksEx(text, this.helpPanel);
        }

        /// <summary>
        /// Extracts the string that is before the match
        /// </summary>
        /// <param name="original">The string to extract from</param>
        /// <param name="curIndex">The starting index into the string</param>
        /// <param name="m">The matched object</param>
        /// <returns>The extracted string</returns>
        private static string GetStringBeforeMatch(string original, int curIndex, Match m)
        {
            return original.Substring(curIndex, (m.Index - curIndex));
        }

        /// <summary>
        /// Extracts the string that is after the match
        /// </summary>
        /// <param name="original">The string to extract from</param>
        /// <param name="m">The matched object</param>
        /// <returns>The extracted string</returns>
        private static string GetStringAfterMatch(string original, Match m)
        {
            return original.Substring((m.Index + m.Length), (original.Length - (m.Index + m.Length)));
        }

        private static string StripBrackets(string input)
        {
            // Only ever given regex matches, which are at least three characters ("{x}"), so
            // indexing the first and last character stays in range.
            if (input[0] == '{' && input[input.Length - 1] == '}')
            {
                return input.Substring(1, (input.Length - 2));
            }

            else
            {
                return input;
            }
        }

        /// <summary>
        /// Initializes the link labels to the fixed string, for e.g." {Discover redundant files} or {Ignore Files}"
        /// </summary>
        /// <param name="value">The source string</param>
        /// <param name="parent">The parent control to add the labels/links</param>
        /// <param name="actions">The click actions</param>
        /// <exception cref="ArgumentException">Raised if the actions and links are mismatched</exception>
        private void InitializeLinks(string value, Control parent, params Action[] actions)
        {
            //clear any existing text
            parent.Controls.Clear();

            // Matches brace-enclosed text with no nested braces and at least one character. "No
            // apps, {Import} or {Skip}" yields two links, and an empty "{}" stays plain text.
            Regex regex = new Regex("\\{[^\\}\\{]+\\}");
            MatchCollection matches = regex.Matches(value);
            
            // Links are paired with actions by position, so the counts must agree. The panel was
            // already cleared above, so it is left empty when this throws.
            if (matches.Count != actions.Length)
            {
                throw new ArgumentException("Delegates and links count mismatch");
            }

            //used for spacing the controls
            int curOffsetX = 0;
            int curStringIndex = 0;

            // When there are matches, every link and text piece goes on one row at y = 0, laid out
            // left to right from curOffsetX. Nothing wraps.
            if (matches.Count > 0)
            {
                for (int i = 0; i < matches.Count; i++)
                {
                    //string before match
                    string beforeMatch = GetStringBeforeMatch(value, curStringIndex, matches[i]);
                    // Text before a link is kept even when it is only whitespace, because it gives
                    // the gap between links. Only trailing text is trimmed.
                    if (!string.IsNullOrEmpty(beforeMatch))
                    {
                        //create label
                        Control c = CreateLabel(beforeMatch, false, curOffsetX);

                        //adjust offset
                        curOffsetX += c.Size.Width - _textspacingtrim;

                        //add label
                        parent.Controls.Add(c);

                        curStringIndex = matches[i].Index;
                    }

                    //create link
                    LinkLabel l = (LinkLabel)CreateLabel(StripBrackets(matches[i].Value), true, curOffsetX);

                    //adjust offset
                    curOffsetX += l.Size.Width - _textspacingtrim;

                    // Copied to a local so each handler keeps its own action. A lambda reading
                    // actions[i] would see the shared loop variable at its final value, which is
                    // out of range.
                    Action clickAction = actions[i];
                    //add event handler to invoke the respective action
                    l.LinkClicked += delegate { clickAction.Invoke(); };

                    //add link
                    parent.Controls.Add(l);

                    curStringIndex = matches[i].Index + matches[i].Length;
                }

                //string after the last match
                string afterMatch = GetStringAfterMatch(value, matches[matches.Count - 1]);
                // Trailing text made only of whitespace gets no label.
                if (afterMatch.Trim() != "")
                {
                    Control c = CreateLabel(afterMatch, false, curOffsetX);
                    parent.Controls.Add(c);
                }
            }

            else //default only a single label
            {
                Control c = CreateLabel(value, false, curOffsetX);
                parent.Controls.Add(c);
            }
        }

        /// <summary>
        /// Initializes the link labels to the fixed string, for e.g." No Apps Imported, to Import your first App" with 2 links
        /// </summary>
        /// <param name="value">The source string</param>
        /// <param name="parent">The parent control to add the labels/links</param>
        private void InitializeLinksEx(string value, Control parent)
        {
            parent.Controls.Clear();

            Regex regex = new Regex("\\{[^\\}\\{]+\\}");
            MatchCollection matches = regex.Matches(value);

            int curOffsetX = 0;
            int curStringIndex = 0;

            if (matches.Count > 0)
            {
                for (int i = 0; i < matches.Count; i++)
                {
                    string beforeMatch = GetStringBeforeMatch(value, curStringIndex, matches[i]);
                    if (!string.IsNullOrEmpty(beforeMatch))
                    {
                        Control c = CreateLabel(beforeMatch, false, curOffsetX);

                        curOffsetX += c.Size.Width - _textspacingtrim;

                        parent.Controls.Add(c);
                        curStringIndex = matches[i].Index;
                    }


                    LinkLabel l = (LinkLabel)CreateLabel(StripBrackets(matches[i].Value), true, curOffsetX);

                    curOffsetX += l.Size.Width - _textspacingtrim;

                    // The trailing text is placed in the same pass as the last link, immediately
                    // to its right. Each control has an explicit Location, so adding it before the
                    // link does not change the layout.
                    if (i == matches.Count - 1)
                    {
                        string afterMatch = GetStringAfterMatch(value, matches[i]);
                        if (afterMatch.Trim() != "")
                        {
                            Control c = CreateLabel(afterMatch, false, curOffsetX);
                            curOffsetX += c.Size.Width - _textspacingtrim;

                            parent.Controls.Add(c);
                            curStringIndex = matches[i].Index;
                        }
                    }

                    l.LinkClicked += FirstRunInformation_LinkClicked;
                    parent.Controls.Add(l);

                    curStringIndex = matches[i].Index + matches[i].Length;
                }
            }

            else //default only a single label
            {
                Control c = CreateLabel(value, false, curOffsetX);
                parent.Controls.Add(c);
            }
        }

        void FirstRunInformation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // With no subscribers the event is null, and invoking it directly would throw.
            if (OnLinkClicked != null)
                OnLinkClicked(sender, e);
        }


        /// <summary>
        /// AutoSize is off, so the control keeps the measured size. The text is measured with the
        /// control's own font, so the width matches what is drawn. Margin and padding are zeroed so
        /// the offsets above are the only spacing.
        /// </summary>
        private static Control CreateLabel(string text, bool isLink, int offsetX)
        {
            Control l = null;
            if (isLink)
            {
                l = new LinkLabel();
            }
            else
            {
                l = new Label();
            }

            l.Margin = new Padding(0); //tweakings for padding and margin to get exact values
            l.Padding = new Padding(0);
            l.AutoSize = false;
            l.Size = TextRenderer.MeasureText(text, l.Font);
            l.Text = text;
            l.ForeColor = Color.Gray;

            l.Location = new Point(offsetX, 0);

            return l;
        }

        private void lnkClose_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only hides the control. Its links and handlers stay in place, and setting Visible to
            // true shows it again.
            this.Visible = false;
        }
    }
}
