// Stand-in for mshtml (Internet Explorer's HTML DOM, a COM library, Windows only): the interfaces
// the callers read. Only Internet Explorer hands such objects out, and it is not on this machine.
using System.Collections;

namespace mshtml
{
    public interface IHTMLDOMNode
    {
        int nodeType { get; }
        object nodeValue { get; set; }
        IHTMLDOMNode previousSibling { get; }
        IHTMLDOMNode nextSibling { get; }
    }

    public interface IHTMLElement
    {
        string outerHTML { get; set; }
    }

    public interface IHTMLElementCollection : IEnumerable
    {
    }

    public interface IHTMLFrameBase
    {
        string src { get; set; }
    }

    public interface IHTMLObjectElement
    {
        string classid { get; }
        string codeBase { get; set; }
    }

    public interface IHTMLStyleSheet
    {
        string href { get; set; }
        string cssText { get; set; }
    }

    public interface IHTMLStyleSheetsCollection : IEnumerable
    {
    }

    public interface HTMLScriptElement
    {
        string src { get; set; }
    }

    public interface DispHTMLDocument
    {
        IHTMLElement documentElement { get; }
        IHTMLElementCollection scripts { get; }
        IHTMLStyleSheetsCollection styleSheets { get; }
        string url { get; set; }
        string title { get; set; }
        string charset { get; set; }
        IHTMLElementCollection getElementsByTagName(string v);
    }

    public interface HTMLDocument : DispHTMLDocument
    {
    }

    public interface HTMLDocumentClass : HTMLDocument
    {
    }
}
