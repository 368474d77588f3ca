using System.Collections.Generic;

namespace BriveTor.ASM.Common.RuleModules.webapps {
    /// <summary>
    /// A document type declaration and the document mode IE7 and IE8 render a page that declares it in.
    /// A page with no declaration, or one not listed here, renders in quirks mode.
    /// </summary>
    public class DocType {
        public readonly string name;
        public readonly Modes ie7Mode;
        public readonly Modes ie8Mode;

        public DocType(string name, Modes ie7Mode, Modes ie8Mode) {
            this.name = name;
            this.ie7Mode = ie7Mode;
            this.ie8Mode = ie8Mode;
        }

        /// <summary>
        /// GetIEModes compares each name with the whole captured &lt;!DOCTYPE ...&gt; text,
        /// ignoring letter case only. Extra spaces or another quote style match nothing and give
        /// quirks mode. If two entries matched, the later one would win.
        /// </summary>
        public static readonly List<DocType> AllDocTypes = new List<DocType> {
            new DocType("<!DOCTYPE html>", Modes.Standard, Modes.Standard),
            new DocType("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\">", Modes.Standard, Modes.Standard),
            new DocType("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\" \"http://www.w3.org/TR/html4/strict.dtd\">", Modes.Standard, Modes.Standard),
            new DocType("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\">", Modes.Quirks, Modes.Quirks),
            new DocType("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\">", Modes.Standard, Modes.AlmostStandards),
            new DocType("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Frameset//EN\">", Modes.Quirks, Modes.Quirks),
            new DocType("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Frameset//EN\" \"http://www.w3.org/TR/html4/frameset.dtd\">", Modes.Standard, Modes.AlmostStandards),
            new DocType("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">", Modes.Standard, Modes.Standard),
            new DocType("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">", Modes.Standard, Modes.AlmostStandards),
            new DocType("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Frameset//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-frameset.dtd\">", Modes.Standard, Modes.AlmostStandards),
            new DocType("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.1//EN\" \"http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd\">", Modes.Standard, Modes.Standard),
            new DocType("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 3.2 Final//EN\">", Modes.Quirks, Modes.Quirks)
        };
    }
}
