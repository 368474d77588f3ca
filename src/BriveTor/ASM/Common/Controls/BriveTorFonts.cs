/*
 * Supplies shared fonts as static properties. Each read constructs a new Font, which is a
 * disposable GDI object, so the caller owns what it receives and either reuses or disposes it.
 */
using System.Drawing;

namespace BriveTor.ASM.Common.Controls
{
    public class BriveTorFonts
    {
        static public Font Text { get { return new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular); } }
        static public Font MenuText { get { return new Font("Segoe UI", 8.25F, FontStyle.Regular); } }
        static public Font MenuParentText { get { return new Font("Segoe UI", 9F, FontStyle.Bold); } }
        static public Font Title { get { return new Font("Segoe UI", 10F, FontStyle.Bold); } }
        static public Font SubTitle { get { return new Font("Segoe UI", 8.25F, FontStyle.Italic); } }
    }
}
