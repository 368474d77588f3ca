/*
 * Supplies the shared palette as static read-only properties, each built from fixed red, green and
 * blue components. Color is a value type, so every read gives the caller its own copy, and nothing
 * here changes at run time.
 */
using System.Drawing;

namespace BriveTor.ASM.Common.Controls
{
    public class BriveTorColours
    {
        static public Color Text { get { return Color.FromArgb(0x88, 0x8b, 0x8d); } }
        static public Color TextDark { get { return Color.FromArgb(0x3d, 0x39, 0x35); } }
        static public Color TextLight { get { return Color.FromArgb(0xbb, 0xbc, 0xbc); } }
        static public Color Link { get { return Color.FromArgb(0x00, 0x30, 0x87); } }

        static public Color ControlLight { get { return Color.FromArgb(0xFF, 0xFF, 0xFF); } }
        static public Color Control { get { return Color.FromArgb(0xF0, 0xF0, 0xF0); } }
        static public Color Border { get { return Color.FromArgb(0xC8, 0xC8, 0xC8); } }

        /// <summary>
        /// The five RAG colours are grouped apart from the text and control colours; three-argument
        /// FromArgb makes each one fully opaque.
        /// </summary>
        static public Color RAGRed { get { return Color.FromArgb(0xED, 0x1c, 0x24); } }
        static public Color RAGAmber { get { return Color.FromArgb(0xfd, 0xb9, 0x13); } }
        static public Color RAGGreen { get { return Color.FromArgb(0x25, 0xb3, 0x4b); } }
        static public Color RAGUnknown { get { return Color.FromArgb(0x9b, 0xcb, 0xeb); } }
        static public Color RAGLocked { get { return Color.FromArgb(0xcb, 0xcb, 0xcb); } }
    }
}
