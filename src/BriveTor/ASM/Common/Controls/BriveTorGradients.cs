/*
 * Supplies named two-colour gradients for painting backgrounds: BriveTorGradient holds only the
 * pair of end colours, and BriveTorGradients hands out fresh instances. Some pairs come from
 * FromArgb components and others from FromHtml parsing of #rrggbb strings, and both give opaque
 * colours. FlowRibbon reads the Off pair to fill its background.
 */
using System.Drawing;

namespace BriveTor.ASM.Common.Controls
{
    public class BriveTorGradients
    {
        /// <summary>
        /// Each getter builds a new object, so a caller that changes From or To on what it received
        /// leaves these definitions untouched.
        /// </summary>
        static public BriveTorGradient DarkRed { get { return new BriveTorGradient { From = Color.FromArgb(0xCC, 0x00, 0x00), To = Color.FromArgb(0x8F, 0x00, 0x00) }; } }
        static public BriveTorGradient Dark { get { return new BriveTorGradient { From = System.Drawing.ColorTranslator.FromHtml("#6a6d71"), To = System.Drawing.ColorTranslator.FromHtml("#4e5054") }; } }
        static public BriveTorGradient On { get { return new BriveTorGradient { From = System.Drawing.ColorTranslator.FromHtml("#479df3"), To = System.Drawing.ColorTranslator.FromHtml("#1b83e9") }; } }
        static public BriveTorGradient Off { get { return new BriveTorGradient { From = System.Drawing.ColorTranslator.FromHtml("#dbdbdb"), To = System.Drawing.ColorTranslator.FromHtml("#c5c5c5") }; } }
        static public BriveTorGradient Light { get { return new BriveTorGradient { From = System.Drawing.Color.White, To = System.Drawing.Color.WhiteSmoke }; } }
        static public BriveTorGradient Over { get { return new BriveTorGradient { From = System.Drawing.ColorTranslator.FromHtml("#cbcbcb"), To = System.Drawing.ColorTranslator.FromHtml("#b5b5b5") }; } }

        static public BriveTorGradient RAGRed { get { return new BriveTorGradient { From = System.Drawing.Color.FromArgb(0xEF, 0x33, 0x40), To = System.Drawing.Color.FromArgb(0x81, 0x31, 0x2F) }; } }
        static public BriveTorGradient RAGGreen { get { return new BriveTorGradient { From = System.Drawing.Color.FromArgb(0x78, 0xD6, 0x4B), To = System.Drawing.Color.FromArgb(0x2C, 0x52, 0x34) }; } }
        static public BriveTorGradient RAGAmber { get { return new BriveTorGradient { From = System.Drawing.Color.FromArgb(0xFE, 0xD1, 0x41), To = System.Drawing.Color.FromArgb(0xFE, 0x50, 0x00) }; } }

        
    }

    /// <summary>
    /// From is the start colour and To the end; with a 90-degree LinearGradientBrush, as FlowRibbon
    /// uses, From is at the top and To at the bottom.
    /// </summary>
    public class BriveTorGradient
    {
        public Color From { get; set; }
        public Color To { get; set; }
    }
}
