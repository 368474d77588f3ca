// Stand-in for WbemScripting (the WMI scripting COM library, wbemdisp.dll, Windows only): the
// interfaces the callers use. Their locator comes from COM (SWbemLocator's CLSID), which this
// machine doesn't have, so no WMI service or object is ever handed out.
using System.Collections;

namespace WbemScripting
{
    public interface SWbemProperty
    {
        object Value { get; set; }
    }

    public interface SWbemPropertySet
    {
        SWbemProperty Item(string strName, int iFlags);
    }

    public interface SWbemObject
    {
        SWbemPropertySet Properties_ { get; }
    }

    public interface SWbemObjectSet : IEnumerable
    {
    }

    public interface SWbemServices
    {
        SWbemObjectSet ExecQuery(string strQuery, string strQueryLanguage, int iFlags, object objWbemNamedValueSet);
        SWbemObject Get(string strObjectPath, int iFlags, object objWbemNamedValueSet);
    }

    public interface ISWbemLocator
    {
        SWbemServices ConnectServer(string strServer, string strNamespace, string strUser, string strPassword,
                                    string strLocale, string strAuthority, int iSecurityFlags, object objWbemNamedValueSet);
    }
}
