/*
 * Maps rows of the dbo.msi_ccpsearch table to msi_ccpsearch objects with a key, an application_id
 * and a nullable signature_ string. ObjectFactory builds objects from raw row values, Marshal
 * writes properties by ordinal, and Unmarshal reads ordinals back into fields. The ordinals 0 to 2
 * must match the column order. Hash reduces the table to one aggregate text value, and RetrieveAll
 * loads rows through a script looked up by RetrieveAllSQL.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.DataSets;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
#region Entity Class - msi_ccpsearch

[Serializable]
public partial class msi_ccpsearch : Entity<msi_ccpsearch>
{
	#region Fields
	private int   m_ccpsearch_id;
	private int   m_application_id;
	private string m_signature_;

	/// <summary>
	/// Static class constructor.
	/// </summary>
	static msi_ccpsearch()
	{
		Namespace = SqlScripts.BriveTorNamespace;
		CreateSQL = 11600129;
		RetrieveSQL = 11600385;
		RetrieveAllSQL = 11600641;
		RetrieveByValAndSQL = 11600642;
		RetrieveByValOrSQL = 11600643;
		UpdateSQL = 11600897;
		DeleteSQL = 11601153;
	}

	/// <summary>
	/// key_id exposes ccpsearch_id to the generic base, and assignments to it still reach SetProp.
	/// </summary>
	public override int key_id 
	{
		get { return ccpsearch_id; }
		set { ccpsearch_id = value; }
	}
	
	[SqlField]
	public int ccpsearch_id
	{
get { return m_ccpsearch_id; }
set { m_ccpsearch_id = value; SetProp( "ccpsearch_id"); }
	}

	[SqlField]
	public int application_id
	{
get { return m_application_id; }
set { m_application_id = value; SetProp( "application_id"); }
	}

	[SqlField]
	public string signature_
	{
get { return m_signature_; }
set { m_signature_ = value; SetProp( "signature_"); }
	}

	#endregion
	
	# region Hash
	
	public new static string Hash(Transaction aTran)
	{
		aTran.CreateCommand();

		// Scaling by 0x10000 keeps fractional averages that BIGINT AVG would drop: checksums 1 and
		// 2 give 98304 rather than 1.
		string query = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_ccpsearch] WITH (nolock)";
		
		aTran.Cmd.CommandText = query;
		aTran.Cmd.CommandType = CommandType.Text;

		object val = aTran.Cmd.ExecuteScalar();
		// No rows means AVG returns NULL, reported as "null".
		if (DBNull.Value == val) 
			return "null";
		return (string)val;
	}
	
	#endregion

		#region ObjectFactory

		/// <summary>
		/// Values are assigned through the property setters, so SetProp runs for every column. The
		/// int casts throw if those slots hold DBNull.
		/// </summary>
		protected static msi_ccpsearch ObjectFactory(object[] aValues)
		{
			return new msi_ccpsearch
			{
ccpsearch_id = (int)aValues[0],
application_id = (int)aValues[1],
signature_ = aValues[2] == DBNull.Value ? null : (string)aValues[2],
			};
		}
		
		#endregion

	#region Helpers

	protected static void BindParams(Transaction aTran)
	{
		EntityBase.BindParam(aTran, "@ccpsearch_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@signature_", DbType.String, 512);
	}
	
	protected override void Marshal(Transaction aTran)
	{
Marshal(aTran, 0, ccpsearch_id);
Marshal(aTran, 1, application_id);
Marshal(aTran, 2, signature_);
	}
	
	/// <summary>
	/// Unmarshal writes straight into the backing fields, so unlike ObjectFactory it never calls
	/// SetProp.
	/// </summary>
	protected override void Unmarshal(Transaction aTran)
	{
		Unmarshal(aTran, ref m_ccpsearch_id, 0);
		Unmarshal(aTran, ref m_application_id, 1);
		Unmarshal(aTran, ref m_signature_, 2);
	}

	#endregion
	#region Data Retrieval
	public static msi_ccpsearch[] RetrieveAll( Transaction aTran )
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
