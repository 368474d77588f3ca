/*
 * Paints a Windows Forms button from a set of bitmaps shared by every instance, keeping the normal
 * button look until init_bitmaps has loaded them. init_bitmaps fetches one image per state from a
 * base URL once per process, and any failure leaves the set null. OnPaint prefers the hovered
 * image, then the focused one, then the up image, draws it at its natural size, then draws the
 * caption centred, underlining the letter that follows each '&'.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Net;
using System.IO;

namespace TaskManager
{
	/// <summary>
    /// Push button drawn with themed bitmaps.
    /// </summary>
    public class ThemedPushButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// COUNT is not a state but the number of states before it (4), used to size the bitmap
        /// array.
        /// </summary>
        public enum States
        {
            UP,
            DOWN,
            FOCUSED,
            HOVERED,
            COUNT,
        }

        #region fields / constructors
        /// <summary>
        /// Static, so one download serves every button; indexed by (int)States.
        /// </summary>
        static System.Drawing.Bitmap [] bitmaps = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private bool hovered = false;
        #endregion

        public ThemedPushButton()
        {
            // Required designer setup
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code
        /// <summary>
        /// Required designer setup
        /// Designer method do not modify!
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        #region Event handlers
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            // Without bitmaps the standard button painting is used.
            if (bitmaps == null)
            {
                base.OnPaint(pe);
                return;
            }   

            // Hover takes precedence over focus, and focus over the plain up image.
            int idx = 0;
            if (hovered)
                idx = (int)States.HOVERED;
            else if (Focused)
                idx = (int)States.FOCUSED;
            else
                idx = (int)States.UP;

            // The image is drawn at its own pixel size from the top-left corner, not stretched to
            // fit the button.
            pe.Graphics.DrawImage(bitmaps[idx], new Rectangle(0,0, bitmaps[idx].Width, bitmaps[idx].Height),
                0, 0, bitmaps[idx].Width, bitmaps[idx].Height, GraphicsUnit.Pixel);
            paint_text(pe.Graphics);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            hovered = true;
            // Invalidate forces a repaint so the hover image appears or disappears immediately.
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hovered = false;
            Invalidate();
            base.OnMouseLeave(e);
        }
        #endregion
        #region bitmap reading
        private static void init_bitmap(int index, string path_base, string filename)
        {
            // The file name is appended directly, so base_url must end with a separator;
            // WebRequest picks the handler from the URL scheme, so file URLs work as well as HTTP.
            WebRequest req = WebRequest.Create(path_base + filename);
            WebResponse response = req.GetResponse();
            Stream stream = response.GetResponseStream();

            // The decoded image is copied into a new Bitmap.
            bitmaps[index] = new System.Drawing.Bitmap(Image.FromStream(stream, true));
        }

        public static void init_bitmaps(string base_url)
        {
            // Loaded only once per process; after a failure bitmaps is null again, so a later call
            // retries.
            if (bitmaps != null) return;

            // The Assert lets the downloads run even when callers up the stack lack web
            // permission; RevertAssert in finally ends it on every path.
            WebPermission wp = new WebPermission(PermissionState.Unrestricted);
            wp.Assert();
            
            try
            {
                bitmaps = new Bitmap[(int)States.COUNT];
                for (int i = 0; i < (int)States.COUNT; i++)
                {
                    string filename = "";
                    switch ((States)i)
                    {
                        case States.DOWN:
                            filename = "genericdm.bmp";
                            break;
                        case States.UP:
                            filename = "genericum.bmp";
                            break;
                        case States.HOVERED:
                            // Hovered and focused states load the same image file.
                            filename = "genericfm.bmp";
                            break;
                        case States.FOCUSED:
                            filename = "genericfm.bmp";
                            break;
                    }
                    if (filename.Length == 0) return;
                    init_bitmap(i, base_url, filename);                    
                }
            }
            catch (Exception)
            {
                // One failed download discards the whole set, so OnPaint falls back instead of
                // indexing a partly filled array.
                bitmaps = null;
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        private void paint_text(Graphics g)
        {
            Button b = this;
            // Removing every '&' gives the visible caption used for measuring, so centring ignores
            // the mnemonic markers.
            string button_text_clean = b.Text.Replace("&", "");
            StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
            // MeasureTrailingSpaces keeps spaces at the end of a part in its width, so pieces
            // drawn side by side line up.
            format.FormatFlags = format.FormatFlags | StringFormatFlags.MeasureTrailingSpaces;
            SizeF dims = g.MeasureString(button_text_clean, b.Font, 1000, format);
            PointF start = new PointF(b.ClientSize.Width/2 - (dims.Width/2), b.ClientSize.Height/2 - dims.Height/2);

            // Each part after the first begins with the mnemonic letter: for "&Save" the parts are
            // "" and "Save", so the empty first part draws nothing, then S is drawn underlined and
            // "ave" after it.
            string [] parts = b.Text.Split('&');

            // When keyboard cues are hidden, the caption is drawn as one plain piece.
            if (!ShowKeyboardCues)
                parts = new string [] { button_text_clean };

            int start_offset = 0;

            Font underline_accel_font = new Font(b.Font, FontStyle.Underline);
            for (int i = 0; i < parts.Length; i++)
            {
                string part_text = parts[i];

                if (i > 0 && part_text.Length > 0)
                {
                    // Disabled buttons draw their text gray instead of black.
                    g.DrawString(part_text.Substring(0, 1), underline_accel_font, (Enabled) ? Brushes.Black : Brushes.Gray, start.X, start.Y, StringFormat.GenericDefault);
                    start.X += g.MeasureString(part_text.Substring(0,1), underline_accel_font, 1000, format).Width;
                    part_text = part_text.Remove(0,1);
                }

                Font caption_font = b.Font;
                g.DrawString(part_text, caption_font, (Enabled) ? Brushes.Black : Brushes.Gray, start.X, start.Y, StringFormat.GenericDefault);
                start_offset += parts[i].Length;
                // Advances by the part's measured width so the next part continues on the same
                // line.
                start.X += g.MeasureString(part_text, b.Font, 1000, format).Width;
            }
        }
        #endregion
    }
}
