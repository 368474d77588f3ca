/*
 * Ties a rule, given by int id and string identifier, to an OS family name. Flags record whether
 * the rule is enabled and whether it requires a pre OS.
 */
namespace BriveTor.ASM.BusinessLogic.Objects
{
public class RuleOSDependency
{
    #region " Private Variables "

    private int        _rule_id;
    private bool        _requiresPreOS;
    private string      _rule_identifier;
    private bool        _active;
    private string      _osFamilyName;
    
    #endregion " Private Variables "

    #region " Public Properties "

    public int RuleID
    {
        get{ return _rule_id; }
        set{ _rule_id = value; }
    }

    /// <summary>
    /// IsEnabled reads and writes the _active field. Both flags start false.
    /// </summary>
    public bool IsEnabled
    {
        get{ return _active; }
        set{ _active=value; }
    }

    public bool RequiresPreOS
    {
        get{ return _requiresPreOS; }
        set{ _requiresPreOS = value; }
    }
    
    public string RuleIdentifier
    {
        get{ return _rule_identifier; }
        set{ _rule_identifier=value; }
    }

    public string OSFamilyName
    {
        get{ return _osFamilyName; }
        set{ _osFamilyName = value; }
    }
    #endregion " Public Properties "

}
}
