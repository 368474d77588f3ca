/*
 * Describes a named group of applications, typed as middleware, group, collection or suite. It has
 * an optional parent, owning user and primary application, plus product details and counts of
 * children and applications.
 */
using System;
namespace BriveTor.ASM.BusinessLogic.Objects
{
[Serializable]
public class ApplicationGroup : DefaultEntityBase
{
    /// <summary>
    /// When unassigned, GroupType defaults to Middleware, the first member.
    /// </summary>
    public enum ApplicationGroupType
    {
        Middleware,
        Group,
        Collection,
        Suite
    }

    private ApplicationGroupType _grouptype;
    private string _description;
    /// <summary>
    /// These three ids are nullable, so null means no parent, owner or primary application has been
    /// set.
    /// </summary>
    private int? _parentid = null;
    private int? _user_id = null;
    private int? _primary_application_id = null;
    private string _product_name;
    private string _manufacturer;
    private string _version;

    public ApplicationGroupType GroupType
    {
        get { return _grouptype; }
        set { _grouptype = value; }
    }

    public string Description
    {
        get { return _description; }
        set { _description = value; }
    }

    public int? ParentID
    {
        get { return _parentid; }
        set { _parentid = value; }
    }

    public int? OwningUserId
    {
        get { return _user_id; }
        set { _user_id = value; }
    }

    public int? PrimaryApplicationId
    {
        get { return _primary_application_id; }
        set { _primary_application_id = value; }
    }
    public string ProductName
    {
        get { return _product_name; }
        set { _product_name = value; }
    }

    public string Manufacturer
    {
        get { return _manufacturer; }
        set { _manufacturer = value; }
    }

    public string Version
    {
        get { return _version; }
        set { _version = value; }
    }
    /// <summary>
    /// Plain stored counts; nothing here recomputes them when groups or applications change.
    /// </summary>
    public int NumChildren { get; set; }
    public int NumApps { get; set; }
}

}
