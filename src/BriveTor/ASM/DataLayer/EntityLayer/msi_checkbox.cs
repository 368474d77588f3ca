/*
 * Maps rows of the dbo.msi_checkbox table to msi_checkbox objects holding a key, an application_id
 * and nullable property and value strings. The same ordinals 0 to 3 are used in ObjectFactory,
 * Marshal and Unmarshal, so reordering one of them without the others mixes up columns. Script ids
 * set in the static constructor let the base look up SQL text, as RetrieveAll does. Hash
 * summarises every row in a single query.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.DataSets;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
#region Entity Class - msi_checkbox

[Serializable]
public partial class msi_checkbox : Entity<msi_checkbox>
{
	#region Fields
	private int   m_checkbox_id;
	private int   m_application_id;
	private string m_property;
	private string m_value;

	/// <summary>
	/// Static class constructor.
	/// </summary>
	static msi_checkbox()
	{
		// These ids are lookup keys for SqlScripts under this Namespace.
		Namespace = SqlScripts.BriveTorNamespace;
		CreateSQL = 11665665;
		RetrieveSQL = 11665921;
		RetrieveAllSQL = 11666177;
		RetrieveByValAndSQL = 11666178;
		RetrieveByValOrSQL = 11666179;
		UpdateSQL = 11666433;
		DeleteSQL = 11666689;
	}

	/// <summary>
	/// key_id routes through checkbox_id, so SetProp fires on writes.
	/// </summary>
	public override int key_id 
	{
		get { return checkbox_id; }
		set { checkbox_id = value; }
	}
	
	[SqlField]
	public int checkbox_id
	{
get { return m_checkbox_id; }
set { m_checkbox_id = value; SetProp( "checkbox_id"); }
	}

	[SqlField]
	public int application_id
	{
get { return m_application_id; }
set { m_application_id = value; SetProp( "application_id"); }
	}

	[SqlField]
	public string property
	{
get { return m_property; }
set { m_property = value; SetProp( "property"); }
	}

	[SqlField]
	public string value
	{
get { return m_value; }
set { m_value = value; SetProp( "value"); }
	}

	#endregion
	
	# region Hash
	
	public new static string Hash(Transaction aTran)
	{
		aTran.CreateCommand();

		// Checksums are multiplied by 0x10000 because AVG of BIGINT discards fractions: rows with
		// checksums 1 and 2 average to 98304 instead of 1. WITH (nolock) reads through locks and
		// may count uncommitted rows.
		string query = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_checkbox] WITH (nolock)";
		
		aTran.Cmd.CommandText = query;
		aTran.Cmd.CommandType = CommandType.Text;

		object val = aTran.Cmd.ExecuteScalar();
		// An empty table gives a NULL average, returned as "null".
		if (DBNull.Value == val) 
			return "null";
		return (string)val;
	}
	
	#endregion

		#region ObjectFactory

		/// <summary>
		/// aValues is a single row in column order. DBNull in either int slot throws on the cast,
		/// and DBNull in a string slot maps to null.
		/// </summary>
		protected static msi_checkbox ObjectFactory(object[] aValues)
		{
			return new msi_checkbox
			{
checkbox_id = (int)aValues[0],
application_id = (int)aValues[1],
property = aValues[2] == DBNull.Value ? null : (string)aValues[2],
value = aValues[3] == DBNull.Value ? null : (string)aValues[3],
			};
		}
		
		#endregion

	#region Helpers

	/// <summary>
	/// The two string parameters are both bound with size 512.
	/// </summary>
	protected static void BindParams(Transaction aTran)
	{
		EntityBase.BindParam(aTran, "@checkbox_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@property", DbType.String, 512);
		EntityBase.BindParam(aTran, "@value", DbType.String, 512);
	}
	
	protected override void Marshal(Transaction aTran)
	{
Marshal(aTran, 0, checkbox_id);
Marshal(aTran, 1, application_id);
Marshal(aTran, 2, property);
Marshal(aTran, 3, value);
	}
	
	/// <summary>
	/// Fields are filled directly, bypassing SetProp.
	/// </summary>
	protected override void Unmarshal(Transaction aTran)
	{
		Unmarshal(aTran, ref m_checkbox_id, 0);
		Unmarshal(aTran, ref m_application_id, 1);
		Unmarshal(aTran, ref m_property, 2);
		Unmarshal(aTran, ref m_value, 3);
	}

	#endregion
	#region Data Retrieval
	/// <summary>
	/// A fresh command is created on aTran before the script text is set, and the base then builds
	/// the array from the results.
	/// </summary>
	public static msi_checkbox[] RetrieveAll( Transaction aTran )
	{
		aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
		aTran.Cmd.CommandType = CommandType.Text;
		return ExecuteAndConstructArray(aTran);
	}
	#endregion
}

#endregion
}
