/*
 * Maps rows of the dbo.msi_bindimage table to msi_bindimage objects, each holding an integer key,
 * an application_id and two nullable strings. Column ordinals 0 to 3 link ObjectFactory, Marshal
 * and Unmarshal, so all three must follow the table's column order. The static constructor sets
 * the script ids the Entity base uses to look up SQL. RetrieveAll reads rows through the
 * RetrieveAllSQL script, and Hash fingerprints the whole table with one aggregate query.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.DataSets;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
#region Entity Class - msi_bindimage

[Serializable]
public partial class msi_bindimage : Entity<msi_bindimage>
{
	#region Fields
	private int   m_bindimage_id;
	private int   m_application_id;
	private string m_file_;
	private string m_path;

	/// <summary>
	/// Static class constructor.
	/// </summary>
	static msi_bindimage()
	{
		// Each id below is a key into SqlScripts under this Namespace; RetrieveAll, for example,
		// passes RetrieveAllSQL to GetSqlScript.
		Namespace = SqlScripts.BriveTorNamespace;
		CreateSQL = 11534593;
		RetrieveSQL = 11534849;
		RetrieveAllSQL = 11535105;
		RetrieveByValAndSQL = 11535106;
		RetrieveByValOrSQL = 11535107;
		UpdateSQL = 11535361;
		DeleteSQL = 11535617;
	}

	/// <summary>
	/// The setter goes through bindimage_id, so SetProp still records the change.
	/// </summary>
	public override int key_id 
	{
		get { return bindimage_id; }
		set { bindimage_id = value; }
	}
	
	[SqlField]
	public int bindimage_id
	{
get { return m_bindimage_id; }
set { m_bindimage_id = value; SetProp( "bindimage_id"); }
	}

	[SqlField]
	public int application_id
	{
get { return m_application_id; }
set { m_application_id = value; SetProp( "application_id"); }
	}

	[SqlField]
	public string file_
	{
get { return m_file_; }
set { m_file_ = value; SetProp( "file_"); }
	}

	[SqlField]
	public string path
	{
get { return m_path; }
set { m_path = value; SetProp( "path"); }
	}

	#endregion
	
	# region Hash
	
	public new static string Hash(Transaction aTran)
	{
		aTran.CreateCommand();

		// Each row's checksum is scaled by 0x10000 before averaging because AVG over BIGINT
		// truncates. Checksums 1 and 2 become 65536 and 131072 and average to 98304, where
		// unscaled they would average to 1. WITH (nolock) does not wait on locks, so uncommitted
		// rows are counted.
		string query = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_bindimage] WITH (nolock)";
		
		aTran.Cmd.CommandText = query;
		aTran.Cmd.CommandType = CommandType.Text;

		object val = aTran.Cmd.ExecuteScalar();
		// AVG over an empty table yields NULL, which comes back as the text "null".
		if (DBNull.Value == val) 
			return "null";
		return (string)val;
	}
	
	#endregion

		#region ObjectFactory

		/// <summary>
		/// aValues holds one row in column order. A DBNull in either int slot makes the cast throw,
		/// while a DBNull in a string slot becomes null.
		/// </summary>
		protected static msi_bindimage ObjectFactory(object[] aValues)
		{
			return new msi_bindimage
			{
bindimage_id = (int)aValues[0],
application_id = (int)aValues[1],
file_ = aValues[2] == DBNull.Value ? null : (string)aValues[2],
path = aValues[3] == DBNull.Value ? null : (string)aValues[3],
			};
		}
		
		#endregion

	#region Helpers

	protected static void BindParams(Transaction aTran)
	{
		EntityBase.BindParam(aTran, "@bindimage_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@file_", DbType.String, 512);
		EntityBase.BindParam(aTran, "@path", DbType.String, 1024);
	}
	
	protected override void Marshal(Transaction aTran)
	{
Marshal(aTran, 0, bindimage_id);
Marshal(aTran, 1, application_id);
Marshal(aTran, 2, file_);
Marshal(aTran, 3, path);
	}
	
	protected override void Unmarshal(Transaction aTran)
	{
		Unmarshal(aTran, ref m_bindimage_id, 0);
		Unmarshal(aTran, ref m_application_id, 1);
		Unmarshal(aTran, ref m_file_, 2);
		Unmarshal(aTran, ref m_path, 3);
	}

	#endregion
	#region Data Retrieval
	public static msi_bindimage[] RetrieveAll( Transaction aTran )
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
