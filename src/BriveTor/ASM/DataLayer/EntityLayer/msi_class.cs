/*
 * Maps rows of the dbo.msi_class table to msi_class objects with fifteen columns: an integer key,
 * an application_id, eleven nullable strings and two nullable ints. ObjectFactory, Marshal and
 * Unmarshal use the ordinals 0 to 14 for the same columns, and BindParams lists matching
 * parameters in that order. All four must change together when a column is added or moved. The
 * static constructor supplies the script ids the Entity base uses. RetrieveAll loads rows through
 * the script found by RetrieveAllSQL, and Hash condenses the table into one aggregate text value.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.DataSets;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
#region Entity Class - msi_class

[Serializable]
public partial class msi_class : Entity<msi_class>
{
	#region Fields
	private int   m_class_id;
	private int   m_application_id;
	private string m_clsid;
	private string m_context;
	private string m_component_;
	private string m_progid_default;
	private string m_description;
	private string m_appid_;
	private string m_filetypemask;
	private string m_icon_;
	/// <summary>
	/// Nullable because iconindex, and attributes below, may be missing. A new object starts with
	/// both set to null rather than 0.
	/// </summary>
	private int?   m_iconindex = null;
	private string m_definprochandler;
	private string m_argument;
	private string m_feature_;
	private int?   m_attributes = null;

	/// <summary>
	/// Static class constructor.
	/// </summary>
	static msi_class()
	{
		// Each id is a key that GetSqlScript resolves under Namespace; RetrieveAll uses
		// RetrieveAllSQL.
		Namespace = SqlScripts.BriveTorNamespace;
		CreateSQL = 11731201;
		RetrieveSQL = 11731457;
		RetrieveAllSQL = 11731713;
		RetrieveByValAndSQL = 11731714;
		RetrieveByValOrSQL = 11731715;
		UpdateSQL = 11731969;
		DeleteSQL = 11732225;
	}

	/// <summary>
	/// key_id maps the generic key onto class_id, and the setter reaches SetProp through that
	/// property.
	/// </summary>
	public override int key_id 
	{
		get { return class_id; }
		set { class_id = value; }
	}
	
	[SqlField]
	public int class_id
	{
get { return m_class_id; }
set { m_class_id = value; SetProp( "class_id"); }
	}

	[SqlField]
	public int application_id
	{
get { return m_application_id; }
set { m_application_id = value; SetProp( "application_id"); }
	}

	[SqlField]
	public string clsid
	{
get { return m_clsid; }
set { m_clsid = value; SetProp( "clsid"); }
	}

	[SqlField]
	public string context
	{
get { return m_context; }
set { m_context = value; SetProp( "context"); }
	}

	[SqlField]
	public string component_
	{
get { return m_component_; }
set { m_component_ = value; SetProp( "component_"); }
	}

	[SqlField]
	public string progid_default
	{
get { return m_progid_default; }
set { m_progid_default = value; SetProp( "progid_default"); }
	}

	[SqlField]
	public string description
	{
get { return m_description; }
set { m_description = value; SetProp( "description"); }
	}

	[SqlField]
	public string appid_
	{
get { return m_appid_; }
set { m_appid_ = value; SetProp( "appid_"); }
	}

	[SqlField]
	public string filetypemask
	{
get { return m_filetypemask; }
set { m_filetypemask = value; SetProp( "filetypemask"); }
	}

	[SqlField]
	public string icon_
	{
get { return m_icon_; }
set { m_icon_ = value; SetProp( "icon_"); }
	}

	[SqlField]
	public int? iconindex
	{
get { return m_iconindex; }
set { m_iconindex = value; SetProp( "iconindex"); }
	}

	[SqlField]
	public string definprochandler
	{
get { return m_definprochandler; }
set { m_definprochandler = value; SetProp( "definprochandler"); }
	}

	[SqlField]
	public string argument
	{
get { return m_argument; }
set { m_argument = value; SetProp( "argument"); }
	}

	[SqlField]
	public string feature_
	{
get { return m_feature_; }
set { m_feature_ = value; SetProp( "feature_"); }
	}

	[SqlField]
	public int? attributes
	{
get { return m_attributes; }
set { m_attributes = value; SetProp( "attributes"); }
	}

	#endregion
	
	# region Hash
	
	public new static string Hash(Transaction aTran)
	{
		aTran.CreateCommand();

		// Each row's BINARY_CHECKSUM is cast to BIGINT and scaled by 0x10000 before AVG, which
		// truncates for BIGINT. Checksums 1 and 2 become 65536 and 131072 and average to 98304,
		// whereas unscaled they would give 1. The result is cast to NVARCHAR(32), and nolock lets
		// uncommitted rows be included.
		string query = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_class] WITH (nolock)";
		
		aTran.Cmd.CommandText = query;
		aTran.Cmd.CommandType = CommandType.Text;

		object val = aTran.Cmd.ExecuteScalar();
		// AVG over no rows is NULL, which is returned as the string "null" rather than a null
		// reference.
		if (DBNull.Value == val) 
			return "null";
		return (string)val;
	}
	
	#endregion

		#region ObjectFactory

		/// <summary>
		/// The object is built through the property setters, so SetProp runs for all fifteen
		/// columns. Slots 0 and 1 must not be DBNull, or the int cast throws. String slots map
		/// DBNull to null.
		/// </summary>
		protected static msi_class ObjectFactory(object[] aValues)
		{
			msi_class res = new msi_class();
res.class_id = (int)aValues[0];
res.application_id = (int)aValues[1];
res.clsid = aValues[2] == DBNull.Value ? null : (string)aValues[2];
res.context = aValues[3] == DBNull.Value ? null : (string)aValues[3];
res.component_ = aValues[4] == DBNull.Value ? null : (string)aValues[4];
res.progid_default = aValues[5] == DBNull.Value ? null : (string)aValues[5];
res.description = aValues[6] == DBNull.Value ? null : (string)aValues[6];
res.appid_ = aValues[7] == DBNull.Value ? null : (string)aValues[7];
res.filetypemask = aValues[8] == DBNull.Value ? null : (string)aValues[8];
res.icon_ = aValues[9] == DBNull.Value ? null : (string)aValues[9];
// A boxed int unboxes straight to int?, so a non-null value of 7 becomes 7 and DBNull becomes
// null. The same rule applies to attributes at slot 14.
res.iconindex = aValues[10] == DBNull.Value ? (int?)null : (int?)aValues[10];
res.definprochandler = aValues[11] == DBNull.Value ? null : (string)aValues[11];
res.argument = aValues[12] == DBNull.Value ? null : (string)aValues[12];
res.feature_ = aValues[13] == DBNull.Value ? null : (string)aValues[13];
res.attributes = aValues[14] == DBNull.Value ? (int?)null : (int?)aValues[14];
            return res;
		}
		
		#endregion

	#region Helpers

	/// <summary>
	/// The strings are bound at sizes 512 or 1024 depending on the column, and the three ints use
	/// size 0.
	/// </summary>
	protected static void BindParams(Transaction aTran)
	{
		EntityBase.BindParam(aTran, "@class_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@clsid", DbType.String, 512);
		EntityBase.BindParam(aTran, "@context", DbType.String, 512);
		EntityBase.BindParam(aTran, "@component_", DbType.String, 512);
		EntityBase.BindParam(aTran, "@progid_default", DbType.String, 1024);
		EntityBase.BindParam(aTran, "@description", DbType.String, 1024);
		EntityBase.BindParam(aTran, "@appid_", DbType.String, 512);
		EntityBase.BindParam(aTran, "@filetypemask", DbType.String, 1024);
		EntityBase.BindParam(aTran, "@icon_", DbType.String, 512);
		EntityBase.BindParam(aTran, "@iconindex", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@definprochandler", DbType.String, 512);
		EntityBase.BindParam(aTran, "@argument", DbType.String, 1024);
		EntityBase.BindParam(aTran, "@feature_", DbType.String, 512);
		EntityBase.BindParam(aTran, "@attributes", DbType.Int32, 0);
	}
	
	/// <summary>
	/// The nullable ints at ordinals 10 and 14 go through the same Marshal overload pattern as the
	/// strings, so a null value is passed on as is.
	/// </summary>
	protected override void Marshal(Transaction aTran)
	{
Marshal(aTran, 0, class_id);
Marshal(aTran, 1, application_id);
Marshal(aTran, 2, clsid);
Marshal(aTran, 3, context);
Marshal(aTran, 4, component_);
Marshal(aTran, 5, progid_default);
Marshal(aTran, 6, description);
Marshal(aTran, 7, appid_);
Marshal(aTran, 8, filetypemask);
Marshal(aTran, 9, icon_);
Marshal(aTran, 10, iconindex);
Marshal(aTran, 11, definprochandler);
Marshal(aTran, 12, argument);
Marshal(aTran, 13, feature_);
Marshal(aTran, 14, attributes);
	}
	
	/// <summary>
	/// Unmarshal writes into the backing fields by ref and skips the setters, so SetProp is not
	/// called here, unlike in ObjectFactory.
	/// </summary>
	protected override void Unmarshal(Transaction aTran)
	{
		Unmarshal(aTran, ref m_class_id, 0);
		Unmarshal(aTran, ref m_application_id, 1);
		Unmarshal(aTran, ref m_clsid, 2);
		Unmarshal(aTran, ref m_context, 3);
		Unmarshal(aTran, ref m_component_, 4);
		Unmarshal(aTran, ref m_progid_default, 5);
		Unmarshal(aTran, ref m_description, 6);
		Unmarshal(aTran, ref m_appid_, 7);
		Unmarshal(aTran, ref m_filetypemask, 8);
		Unmarshal(aTran, ref m_icon_, 9);
		Unmarshal(aTran, ref m_iconindex, 10);
		Unmarshal(aTran, ref m_definprochandler, 11);
		Unmarshal(aTran, ref m_argument, 12);
		Unmarshal(aTran, ref m_feature_, 13);
		Unmarshal(aTran, ref m_attributes, 14);
	}

	#endregion
	#region Data Retrieval
	/// <summary>
	/// aTran.Cmd is replaced with a new command from the provider factory, so any command left
	/// there from earlier is no longer used.
	/// </summary>
	public static msi_class[] RetrieveAll( Transaction aTran )
	{
		aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		// The SQL text comes from the script registry rather than being inline like the Hash
		// query.
		aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
		aTran.Cmd.CommandType = CommandType.Text;
		return ExecuteAndConstructArray(aTran);
	}
	#endregion
}

#endregion
}
