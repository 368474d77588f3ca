// Stand-in for ScintillaNet's Scintilla code editor control (a wrapper of the native SciLexer.dll):
// a WinForms rich text box that holds, finds and highlights the text; lexers, auto-completion
// lists and margins are kept as settings only, a text box having none of them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ScintillaNet
{
    public enum SearchFlags
    {
        MatchCase = 4
    }

    public enum MarkerSymbol
    {
        RoundRectangle = 1
    }

    public class CharAddedEventArgs : EventArgs
    {
        public CharAddedEventArgs(char ch)
        {
            Ch = ch;
        }

        public char Ch { get; private set; }
    }

    public class Range
    {
        public Range(int start, int end)
        {
            Start = start;
            End = end;
        }

        public int Start { get; private set; }
        public int End { get; private set; }
        public int Length { get { return End - Start; } }
    }

    public class Style
    {
        private readonly Scintilla owner;

        internal Style(Scintilla owner)
        {
            this.owner = owner;
        }

        private string fontName;
        public string FontName
        {
            get { return fontName; }
            set
            {
                fontName = value;
                if (owner != null)
                    owner.Font = new Font(value, owner.Font.Size);
            }
        }

        public Color BackColor { get; set; }
    }

    public class StyleCollection
    {
        internal StyleCollection(Scintilla owner)
        {
            Default = new Style(owner);
        }

        public Style Default { get; private set; }
        public Style BraceBad { get; } = new Style(null);
        public Style BraceLight { get; } = new Style(null);
        public Style CallTip { get; } = new Style(null);
        public Style ControlChar { get; } = new Style(null);
        public Style IndentGuide { get; } = new Style(null);
        public Style LastPredefined { get; } = new Style(null);
        public Style LineNumber { get; } = new Style(null);
        public Style Max { get; } = new Style(null);
    }

    public class AutoComplete
    {
        public bool AutoHide { get; set; }
        public bool AutomaticLengthEntered { get; set; }
        public bool CancelAtStart { get; set; }
        public bool IsCaseSensitive { get; set; }
        public string ListString { get; set; }
    }

    public class CallTip
    {
        public Color BackColor { get; set; }
    }

    public class Configuration
    {
        public string Language { get; set; }
    }

    public class Margin
    {
        public int Width { get; set; }
    }

    public class MarginCollection
    {
        private readonly Margin[] margins = { new Margin(), new Margin(), new Margin(), new Margin(), new Margin() };

        public Margin this[int index] { get { return margins[index]; } }
    }

    public class NativeInterface
    {
        private readonly Scintilla owner;

        internal NativeInterface(Scintilla owner)
        {
            this.owner = owner;
        }

        public void SetMarginWidthN(int margin, int pixelWidth)
        {
            owner.Margins[margin].Width = pixelWidth;
        }

        // Markers have no margin to show in on a text box.
        public void SetMarginMaskN(int margin, int mask)
        {
        }
    }

    public class Marker
    {
        public MarkerSymbol Symbol { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }

    public class Indicator
    {
        public Color Color { get; set; }
    }

    public class FindReplace
    {
        private readonly Scintilla owner;

        internal FindReplace(Scintilla owner)
        {
            this.owner = owner;
        }

        public Marker Marker { get; } = new Marker();
        public Indicator Indicator { get; } = new Indicator();

        public Range Find(string searchString)
        {
            return Find(owner.GetRange(0, owner.TextLength), searchString, 0);
        }

        public Range Find(Range range, string searchString, SearchFlags flags)
        {
            int at = owner.Text.IndexOf(searchString, range.Start, range.Length,
                (flags & SearchFlags.MatchCase) != 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            return at < 0 ? null : new Range(at, at + searchString.Length);
        }

        public Range Find(Range range, Regex searchExpression)
        {
            Match match = searchExpression.Match(owner.Text.Substring(0, range.End), range.Start);
            return match.Success ? new Range(match.Index, match.Index + match.Length) : null;
        }

        // Puts the marker's colour on the lines that hold the ranges.
        public void MarkAll(IList<Range> ranges)
        {
            foreach (Range range in ranges)
            {
                int line = owner.GetLineFromCharIndex(range.Start);
                int start = owner.GetFirstCharIndexFromLine(line);
                int end = line + 1 < owner.Lines.Length ? owner.GetFirstCharIndexFromLine(line + 1) : owner.TextLength;
                owner.Select(start, end - start);
                owner.SelectionColor = Marker.ForeColor;
            }
        }

        public void HighlightAll(IList<Range> ranges)
        {
            foreach (Range range in ranges)
            {
                owner.Select(range.Start, range.Length);
                owner.SelectionBackColor = Indicator.Color;
                owner.SelectionColor = Color.White;
            }
        }
    }

    public class CaretInfo
    {
        private readonly Scintilla owner;

        internal CaretInfo(Scintilla owner)
        {
            this.owner = owner;
        }

        public void Goto(int position)
        {
            owner.Select(position, 0);
            owner.ScrollToCaret();
        }
    }

    public class GoTo
    {
        private readonly Scintilla owner;

        internal GoTo(Scintilla owner)
        {
            this.owner = owner;
        }

        public void Line(int number)
        {
            int start = owner.GetFirstCharIndexFromLine(Math.Max(0, Math.Min(number, owner.Lines.Length - 1)));
            owner.Select(Math.Max(0, start), 0);
            owner.ScrollToCaret();
        }
    }

    public class Scintilla : RichTextBox, ISupportInitialize
    {
        private int zoom;

        public Scintilla()
        {
            AcceptsTab = true;
            WordWrap = false;
            Font = new Font(FontFamily.GenericMonospace, 10f);
            Styles = new StyleCollection(this);
            NativeInterface = new NativeInterface(this);
            FindReplace = new FindReplace(this);
            Caret = new CaretInfo(this);
            GoTo = new GoTo(this);
            base.TextChanged += (sender, e) => TextChanged?.Invoke(this, e);
            KeyPress += (sender, e) => CharAdded?.Invoke(this, new CharAddedEventArgs(e.KeyChar));
        }

        public new event EventHandler<EventArgs> TextChanged;
        public event EventHandler<CharAddedEventArgs> CharAdded;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AutoComplete AutoComplete { get; } = new AutoComplete();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CallTip CallTip { get; } = new CallTip();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Configuration ConfigurationManager { get; } = new Configuration();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MarginCollection Margins { get; } = new MarginCollection();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StyleCollection Styles { get; private set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NativeInterface NativeInterface { get; private set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FindReplace FindReplace { get; private set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CaretInfo Caret { get; private set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GoTo GoTo { get; private set; }

        public Encoding Encoding { get; set; } = Encoding.UTF8;

        public bool IsReadOnly
        {
            get { return ReadOnly; }
            set { ReadOnly = value; }
        }

        // The control's own BackColor is always used.
        public bool UseBackColor { get; set; }

        // Points added to the font size, as Scintilla's zoom.
        public int Zoom
        {
            get { return zoom; }
            set
            {
                zoom = value;
                ZoomFactor = Math.Max(1f, Font.Size + value) / Font.Size;
            }
        }

        public Range GetRange(int startPosition, int endPosition)
        {
            return new Range(startPosition, endPosition);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
