// Stand-in for Infragistics.Win (NetAdvantage WinForms), written from LanroNia's callers:
// the appearance settings the controls are given. They hold their values; the controls apply
// the colours, font and alignment that their WinForms kin can show and keep the rest.
using System;
using System.Drawing;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }

    public enum GradientStyle { Default, None, Vertical, Horizontal, BackwardDiagonal, ForwardDiagonal, Elliptical, Rectangular, Circular, VerticalBump, HorizontalBump, GlassTop37, GlassTop50, GlassBottom, GlassTop20 }

    public enum GradientAlignment { Default, Element, Client, Form, Container }

    public enum UIElementBorderStyle { Default, None, Solid, Dotted, Dashed, Inset, Raised, InsetSoft, RaisedSoft, Etched, Rounded1, Rounded4, WindowsVista, TwoColor }

    public enum TextTrimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath, WordWithLineLimit, EllipsisCharacterWithLineLimit }

    public enum DropDownListAlignment { Default, Left, Center, Right }

    public enum HAlign { Default, Left, Center, Right }

    public enum VAlign { Default, Top, Middle, Bottom }

    public enum HeaderStyle { Default, Standard, WindowsXPCommand, XPThemed, WindowsVista }

    public enum Alpha { Default, Opaque, Transparent, UseAlphaLevel }

    public enum ScaleImage { Default, Never, Always, OnlyWhenNeeded }

    public enum DropDownStyle { Default, DropDown, DropDownList }

    public enum ValueListSortStyle { None, Ascending, Descending }

    public enum ValueListDisplayStyle { Default, DisplayText, Picture, DisplayTextAndPicture }

    public enum ToolTipImage { None, Default, Error, Info, Warning }

    public enum ToolTipDisplayStyle { Default, Standard, BalloonTip, Office2007, WindowsVista }

    public enum ButtonDisplayStyle { Always, OnMouseEnter, OnMouseEnterOrFocus, OnFocus, Never }

    /// <summary>Angle and direction of a text (a header's text orientation).</summary>
    public class TextOrientationInfo
    {
        public static readonly TextOrientationInfo Horizontal = new TextOrientationInfo(0, TextFlowDirection.Horizontal);
        public static readonly TextOrientationInfo Horizontal90Degrees = new TextOrientationInfo(90, TextFlowDirection.Horizontal);

        public TextOrientationInfo(int degrees, TextFlowDirection flowDirection)
        {
            Degrees = degrees;
            FlowDirection = flowDirection;
        }

        public int Degrees { get; private set; }

        public TextFlowDirection FlowDirection { get; private set; }
    }

    public enum TextFlowDirection { Horizontal, Vertical }

    /// <summary>The font settings of an appearance; unset parts come from the control's font.</summary>
    public class FontData
    {
        public string Name { get; set; }

        public float SizeInPoints { get; set; }

        public DefaultableBoolean Bold { get; set; }

        public DefaultableBoolean Italic { get; set; }

        public DefaultableBoolean Underline { get; set; }

        public DefaultableBoolean Strikeout { get; set; }

        public void ResetName() { Name = null; }

        public void ResetBold() { Bold = DefaultableBoolean.Default; }

        public void ResetSizeInPoints() { SizeInPoints = 0; }

        /// <summary>The control font with the settings made here.</summary>
        public Font ToFont(Font baseFont)
        {
            if (baseFont == null)
            {
                baseFont = System.Windows.Forms.Control.DefaultFont;
            }
            if (Name == null && SizeInPoints <= 0 && Bold == DefaultableBoolean.Default && Italic == DefaultableBoolean.Default
                && Underline == DefaultableBoolean.Default && Strikeout == DefaultableBoolean.Default)
            {
                return baseFont;
            }
            FontStyle style = baseFont.Style;
            style = Apply(style, FontStyle.Bold, Bold);
            style = Apply(style, FontStyle.Italic, Italic);
            style = Apply(style, FontStyle.Underline, Underline);
            style = Apply(style, FontStyle.Strikeout, Strikeout);
            return new Font(Name ?? baseFont.Name, SizeInPoints > 0 ? SizeInPoints : baseFont.SizeInPoints, style);
        }

        private static FontStyle Apply(FontStyle style, FontStyle flag, DefaultableBoolean value)
        {
            if (value == DefaultableBoolean.True) return style | flag;
            if (value == DefaultableBoolean.False) return style & ~flag;
            return style;
        }

        internal FontData Clone()
        {
            return (FontData)MemberwiseClone();
        }
    }

    public abstract class AppearanceBase : ICloneable
    {
        public abstract object Clone();
    }

    /// <summary>Colours, gradient, border, font, image and text alignment of an element.</summary>
    public class Appearance : AppearanceBase
    {
        private FontData fontData = new FontData();

        public Appearance() { }

        public Appearance(string key)
        {
            Key = key;
        }

        public string Key { get; set; }

        public Color BackColor { get; set; }

        public Color BackColor2 { get; set; }

        public Color ForeColor { get; set; }

        public Color BorderColor { get; set; }

        public Color BorderColor2 { get; set; }

        public int BorderSize { get; set; }

        public GradientStyle BackGradientStyle { get; set; }

        public GradientAlignment BackGradientAlignment { get; set; }

        public FontData FontData
        {
            get { return fontData; }
        }

        public object Image { get; set; }

        public HAlign ImageHAlign { get; set; }

        public VAlign ImageVAlign { get; set; }

        public Alpha ImageAlpha { get; set; }

        public Alpha ThemedElementAlpha { get; set; }

        public HAlign TextHAlign { get; set; }

        public VAlign TextVAlign { get; set; }

        public string TextHAlignAsString
        {
            get { return TextHAlign.ToString(); }
            set { TextHAlign = (HAlign)Enum.Parse(typeof(HAlign), value); }
        }

        public string TextVAlignAsString
        {
            get { return TextVAlign.ToString(); }
            set { TextVAlign = (VAlign)Enum.Parse(typeof(VAlign), value); }
        }

        public TextTrimming TextTrimming { get; set; }

        public System.Windows.Forms.Cursor Cursor { get; set; }

        public override object Clone()
        {
            var copy = (Appearance)MemberwiseClone();
            copy.fontData = fontData.Clone();
            return copy;
        }

        /// <summary>Puts the colours, font and alignment set here on a WinForms cell style.</summary>
        internal void ApplyTo(System.Windows.Forms.DataGridViewCellStyle style, Font baseFont)
        {
            if (!BackColor.IsEmpty) style.BackColor = BackColor;
            if (!ForeColor.IsEmpty) style.ForeColor = ForeColor;
            Font font = fontData.ToFont(baseFont);
            if (font != baseFont) style.Font = font;
            if (TextHAlign != HAlign.Default || TextVAlign != VAlign.Default)
            {
                style.Alignment = ToContentAlignment(TextHAlign, TextVAlign);
            }
        }

        /// <summary>Puts the colours and font set here on a WinForms control.</summary>
        internal void ApplyTo(System.Windows.Forms.Control control)
        {
            if (!BackColor.IsEmpty) control.BackColor = BackColor;
            if (!ForeColor.IsEmpty) control.ForeColor = ForeColor;
            Font font = fontData.ToFont(control.Font);
            if (font != control.Font) control.Font = font;
        }

        internal static System.Windows.Forms.DataGridViewContentAlignment ToContentAlignment(HAlign h, VAlign v)
        {
            int col = h == HAlign.Center ? 1 : h == HAlign.Right ? 2 : 0;
            int row = v == VAlign.Top ? 0 : v == VAlign.Bottom ? 2 : 1;
            return (System.Windows.Forms.DataGridViewContentAlignment)(1 << (row * 4 + col));
        }
    }
}
