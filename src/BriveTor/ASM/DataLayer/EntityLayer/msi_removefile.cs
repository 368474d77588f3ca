/*
 * Maps rows of the dbo.msi_removefile table to msi_removefile objects through the generic Entity
 * base. The static constructor stores the namespace and script keys, and RetrieveAll uses them to
 * fetch its SQL text from SqlScripts. ObjectFactory, BindParams, Marshal and Unmarshal all follow
 * one column order, from removefile_id first to installmode seventh, so a column change has to be
 * made at the same position in each. Hash reduces the whole table to one string so that two
 * datasets can be compared.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	 [Serializable]
	public class msi_removefile:Entity<msi_removefile>
	{
	/// <summary>
	/// Registers the script keys for this type; RetrieveAll looks up its SQL text by Namespace plus
	/// RetrieveAllSQL.
	/// </summary>
	static msi_removefile() { 
		Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
		CreateSQL = 16253185;
		RetrieveSQL = 16253441;
		RetrieveAllSQL = 16253697;
		RetrieveByValAndSQL = 16253698;
		RetrieveByValOrSQL = 16253699;
		UpdateSQL = 16253953;
		DeleteSQL = 16254209;
	}
	/// <summary>
	/// Exposes removefile_id as the generic key, so a write to key_id also goes through the
	/// removefile_id setter and its SetProp call.
	/// </summary>
	public override int key_id
	{
		get{ return removefile_id;}
		set{ removefile_id = (int) value;}
	}
	int m_removefile_id;
	int m_application_id;
	string m_filekey;
	string m_component_;
	string m_filename;
	string m_dirproperty;
	/// <summary>
	/// Nullable so that a NULL installmode column is held as null instead of 0.
	/// </summary>
	int? m_installmode = null;

		/// <summary>
		/// Each setter stores the field and then calls SetProp with the property's name; Unmarshal
		/// writes the fields directly and makes no such call.
		/// </summary>
		[SqlField]
		public int removefile_id
		{
			get { return m_removefile_id; }
			set
			{
				m_removefile_id = value;
				SetProp( "removefile_id");
			}
		} // end property removefile_id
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
		public string filekey
		{
			get { return m_filekey; }
			set
			{
				m_filekey = value;
				SetProp( "filekey");
			}
		} // end property filekey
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
		[SqlField]
		public string filename
		{
			get { return m_filename; }
			set
			{
				m_filename = value;
				SetProp( "filename");
			}
		} // end property filename
		[SqlField]
		public string dirproperty
		{
			get { return m_dirproperty; }
			set
			{
				m_dirproperty = value;
				SetProp( "dirproperty");
			}
		} // end property dirproperty
		[SqlField]
		public int? installmode
		{
			get { return m_installmode; }
			set
			{
				m_installmode = value;
				SetProp( "installmode");
			}
		} // end property installmode
	public msi_removefile():base(){}
	// Returns a compound hash value for all rows in the table
	// designed to enable quick identification of differences between two datasets
	public static string Hash( Transaction aTran ) {
		aTran.CreateCommand();
		// BINARY_CHECKSUM(*) covers every column of a row; multiplying by 0x10000 before AVG keeps
		// detail that an integer average would drop, for example checksums 1 and 2 average to 1
		// unscaled but to (65536+131072)/2 = 98304 scaled. NOLOCK reads without shared locks, so
		// uncommitted rows can be counted.
		string SQLstring = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_removefile] WITH (nolock)" ;
		aTran.Cmd.CommandText = SQLstring;
		aTran.Cmd.CommandType = CommandType.Text;
		object o = aTran.Cmd.ExecuteScalar();
		// AVG over an empty table yields NULL, which arrives as DBNull and is returned as the text
		// "null".
		if( o == System.DBNull.Value)
			return "null";
		return (string) o;
	} // end function Hash

	protected static msi_removefile ObjectFactory(object[] aValues) {
		msi_removefile TheEntity = new msi_removefile();
		// Positions 0 and 1 are unboxed with no DBNull check, so they must hold ints; the
		// remaining positions map DBNull to null.
		TheEntity.removefile_id = (int)aValues[0];
		TheEntity.application_id = (int)aValues[1];
		TheEntity.filekey = aValues[2] == DBNull.Value ? null : (string)aValues[2];
		TheEntity.component_ = aValues[3] == DBNull.Value ? null : (string)aValues[3];
		TheEntity.filename = aValues[4] == DBNull.Value ? null : (string)aValues[4];
		TheEntity.dirproperty = aValues[5] == DBNull.Value ? null : (string)aValues[5];
		TheEntity.installmode = aValues[6] == DBNull.Value ? (int?)null : (int)aValues[6];
		return TheEntity;
	}

	protected static void BindParams(Transaction aTran)
	{
		// Strings are bound with a size of 512 or 1024 and ints with 0, in the same order as the
		// Marshal indices.
		BindParam( aTran, "@removefile_id", DbType.Int32, 0);
		BindParam( aTran, "@application_id", DbType.Int32, 0);
		BindParam( aTran, "@filekey", DbType.String, 512);
		BindParam( aTran, "@component_", DbType.String, 512);
		BindParam( aTran, "@filename", DbType.String, 1024);
		BindParam( aTran, "@dirproperty", DbType.String, 512);
		BindParam( aTran, "@installmode", DbType.Int32, 0);
	}

	protected override void Marshal(Transaction aTran) {
		Marshal( aTran, 0, removefile_id);
		Marshal( aTran, 1, application_id);
		Marshal( aTran, 2, filekey);
		Marshal( aTran, 3, component_);
		Marshal( aTran, 4, filename);
		Marshal( aTran, 5, dirproperty);
		Marshal( aTran, 6, installmode);
	} // end function Marshal


	protected override void Unmarshal(Transaction aTran) {
		// Writes the backing fields by ref, so no SetProp call is made, unlike ObjectFactory,
		// which goes through the setters.
		Unmarshal( aTran, ref m_removefile_id, 0);
		Unmarshal( aTran, ref m_application_id, 1);
		Unmarshal( aTran, ref m_filekey, 2);
		Unmarshal( aTran, ref m_component_, 3);
		Unmarshal( aTran, ref m_filename, 4);
		Unmarshal( aTran, ref m_dirproperty, 5);
		Unmarshal( aTran, ref m_installmode, 6);
	} // end function Unmarshal

	// Retrieve all instances
	public static msi_removefile[] RetrieveAll( Transaction aTran ) {
		// Replaces any earlier command on the transaction with a new one from its provider
		// factory, then leaves execution and array building to the base class.
		aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
		aTran.Cmd.CommandType = CommandType.Text;
		return ExecuteAndConstructArray( aTran);
	} // end function RetrieveAll
} // end class msi_removefile
} // end namespace BriveTor.ASM.DataLayer.EntityLayer
