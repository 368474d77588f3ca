/*
 * Maps rows of the dbo.msi_removeregistry table to msi_removeregistry objects on the generic
 * Entity base. The static constructor sets the namespace and script keys that RetrieveAll uses to
 * obtain its SQL text. ObjectFactory, BindParams, Marshal and Unmarshal share one seven-column
 * order, from removeregistry_id to component_, so an added or moved column must be changed in all
 * four. Hash condenses the table into one string for comparing datasets.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	 [Serializable]
	public class msi_removeregistry:Entity<msi_removeregistry>
	{
	/// <summary>
	/// Script keys for this entity type, looked up with Namespace when a script is fetched from
	/// SqlScripts.
	/// </summary>
	static msi_removeregistry() { 
		Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
		CreateSQL = 16384257;
		RetrieveSQL = 16384513;
		RetrieveAllSQL = 16384769;
		RetrieveByValAndSQL = 16384770;
		RetrieveByValOrSQL = 16384771;
		UpdateSQL = 16385025;
		DeleteSQL = 16385281;
	}
	/// <summary>
	/// Maps the generic key onto removeregistry_id, so assigning key_id runs that property's setter
	/// and its SetProp call.
	/// </summary>
	public override int key_id
	{
		get{ return removeregistry_id;}
		set{ removeregistry_id = (int) value;}
	}
	int m_removeregistry_id;
	int m_application_id;
	string m_removeregistry;
	/// <summary>
	/// Nullable so that a NULL root column is kept as null instead of 0.
	/// </summary>
	int? m_root = null;
	string m_key;
	string m_name;
	string m_component_;

		[SqlField]
		public int removeregistry_id
		{
			get { return m_removeregistry_id; }
			set
			{
				m_removeregistry_id = value;
				SetProp( "removeregistry_id");
			}
		} // end property removeregistry_id
		[SqlField]
		public int application_id
		{
			get { return m_application_id; }
			set
			{
				m_application_id = value;
				SetProp( "application_id");
			}
		} // end property application_id
		[SqlField]
		public string removeregistry
		{
			get { return m_removeregistry; }
			set
			{
				m_removeregistry = value;
				SetProp( "removeregistry");
			}
		} // end property removeregistry
		[SqlField]
		public int? root
		{
			get { return m_root; }
			set
			{
				m_root = value;
				SetProp( "root");
			}
		} // end property root
		[SqlField]
		public string key
		{
			get { return m_key; }
			set
			{
				m_key = value;
				SetProp( "key");
			}
		} // end property key
		[SqlField]
		public string name
		{
			get { return m_name; }
			set
			{
				m_name = value;
				SetProp( "name");
			}
		} // end property name
		[SqlField]
		public string component_
		{
			get { return m_component_; }
			set
			{
				m_component_ = value;
				SetProp( "component_");
			}
		} // end property component_
	public msi_removeregistry():base(){}
	// Returns a compound hash value for all rows in the table
	// designed to enable quick identification of differences between two datasets
	public static string Hash( Transaction aTran ) {
		aTran.CreateCommand();
		// Scaling each BIGINT checksum by 0x10000 before AVG preserves precision, e.g. checksums
		// -3 and 4 average to 0 unscaled but to (-196608+262144)/2 = 32768 scaled. NOLOCK reads
		// without shared locks and may include uncommitted rows.
		string SQLstring = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_removeregistry] WITH (nolock)" ;
		aTran.Cmd.CommandText = SQLstring;
		aTran.Cmd.CommandType = CommandType.Text;
		object o = aTran.Cmd.ExecuteScalar();
		// With no rows AVG yields NULL, which comes back as DBNull and is turned into "null".
		if( o == System.DBNull.Value)
			return "null";
		return (string) o;
	} // end function Hash

	protected static msi_removeregistry ObjectFactory(object[] aValues) {
		msi_removeregistry TheEntity = new msi_removeregistry();
		// The ids at positions 0 and 1 are unboxed directly and must not be DBNull; root at 3 and
		// the strings map DBNull to null.
		TheEntity.removeregistry_id = (int)aValues[0];
		TheEntity.application_id = (int)aValues[1];
		TheEntity.removeregistry = aValues[2] == DBNull.Value ? null : (string)aValues[2];
		TheEntity.root = aValues[3] == DBNull.Value ? (int?)null : (int)aValues[3];
		TheEntity.key = aValues[4] == DBNull.Value ? null : (string)aValues[4];
		TheEntity.name = aValues[5] == DBNull.Value ? null : (string)aValues[5];
		TheEntity.component_ = aValues[6] == DBNull.Value ? null : (string)aValues[6];
		return TheEntity;
	}

	protected static void BindParams(Transaction aTran)
	{
		// Parameter order, with size 0 for ints and 512 or 1024 for strings, lines up with the
		// Marshal indices 0 to 6.
		BindParam( aTran, "@removeregistry_id", DbType.Int32, 0);
		BindParam( aTran, "@application_id", DbType.Int32, 0);
		BindParam( aTran, "@removeregistry", DbType.String, 512);
		BindParam( aTran, "@root", DbType.Int32, 0);
		BindParam( aTran, "@key", DbType.String, 1024);
		BindParam( aTran, "@name", DbType.String, 1024);
		BindParam( aTran, "@component_", DbType.String, 512);
	}

	protected override void Marshal(Transaction aTran) {
		Marshal( aTran, 0, removeregistry_id);
		Marshal( aTran, 1, application_id);
		Marshal( aTran, 2, removeregistry);
		Marshal( aTran, 3, root);
		Marshal( aTran, 4, key);
		Marshal( aTran, 5, name);
		Marshal( aTran, 6, component_);
	} // end function Marshal


	protected override void Unmarshal(Transaction aTran) {
		// Assigns the fields by ref, so unlike ObjectFactory this path does not call SetProp.
		Unmarshal( aTran, ref m_removeregistry_id, 0);
		Unmarshal( aTran, ref m_application_id, 1);
		Unmarshal( aTran, ref m_removeregistry, 2);
		Unmarshal( aTran, ref m_root, 3);
		Unmarshal( aTran, ref m_key, 4);
		Unmarshal( aTran, ref m_name, 5);
		Unmarshal( aTran, ref m_component_, 6);
	} // end function Unmarshal

	// Retrieve all instances
	public static msi_removeregistry[] RetrieveAll( Transaction aTran ) {
		// Overwrites aTran.Cmd with a new command from the provider factory before setting its
		// text, so no earlier command is reused.
		aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
		aTran.Cmd.CommandType = CommandType.Text;
		return ExecuteAndConstructArray( aTran);
	} // end function RetrieveAll
} // end class msi_removeregistry
} // end namespace BriveTor.ASM.DataLayer.EntityLayer
