/*
 * Maps rows of the dbo.msi_removeinifile table to msi_removeinifile objects on the generic Entity
 * base. The static constructor records the namespace and script keys, and RetrieveAll resolves its
 * SQL text through SqlScripts with them. A row passes in through ObjectFactory as an object array,
 * or through Unmarshal from the Transaction. A save goes out through BindParams and Marshal. All
 * four use one ten-column order, from removeinifile_id at 0 to component_ at 9. Hash summarizes
 * the table as one string so that datasets can be compared.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	 [Serializable]
	public class msi_removeinifile:Entity<msi_removeinifile>
	{
	/// <summary>
	/// Script keys for this type; RetrieveAll passes Namespace and RetrieveAllSQL to
	/// SqlScripts.Singleton.GetSqlScript.
	/// </summary>
	static msi_removeinifile() { 
		Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
		CreateSQL = 16318721;
		RetrieveSQL = 16318977;
		RetrieveAllSQL = 16319233;
		RetrieveByValAndSQL = 16319234;
		RetrieveByValOrSQL = 16319235;
		UpdateSQL = 16319489;
		DeleteSQL = 16319745;
	}
	/// <summary>
	/// Routes the generic key to removeinifile_id, so setting key_id also triggers
	/// SetProp("removeinifile_id").
	/// </summary>
	public override int key_id
	{
		get{ return removeinifile_id;}
		set{ removeinifile_id = (int) value;}
	}
	int m_removeinifile_id;
	int m_application_id;
	string m_removeinifile;
	string m_filename;
	string m_dirproperty;
	string m_section;
	string m_key;
	string m_value;
	/// <summary>
	/// Nullable so that a NULL action column stays null rather than turning into 0.
	/// </summary>
	int? m_action = null;
	string m_component_;

		/// <summary>
		/// Every setter assigns its field and then reports the property name to SetProp.
		/// </summary>
		[SqlField]
		public int removeinifile_id
		{
			get { return m_removeinifile_id; }
			set
			{
				m_removeinifile_id = value;
				SetProp( "removeinifile_id");
			}
		} // end property removeinifile_id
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
		public string removeinifile
		{
			get { return m_removeinifile; }
			set
			{
				m_removeinifile = value;
				SetProp( "removeinifile");
			}
		} // end property removeinifile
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
		public string section
		{
			get { return m_section; }
			set
			{
				m_section = value;
				SetProp( "section");
			}
		} // end property section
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
		public string value
		{
			get { return m_value; }
			set
			{
				// Here value is the setter's implicit parameter, not this property, so the
				// assignment stores the incoming string.
				m_value = value;
				SetProp( "value");
			}
		} // end property value
		[SqlField]
		public int? action
		{
			get { return m_action; }
			set
			{
				m_action = value;
				SetProp( "action");
			}
		} // end property action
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
	public msi_removeinifile():base(){}
	// Returns a compound hash value for all rows in the table
	// designed to enable quick identification of differences between two datasets
	public static string Hash( Transaction aTran ) {
		aTran.CreateCommand();
		// Each row's BINARY_CHECKSUM is widened to BIGINT and multiplied by 0x10000 before
		// averaging, so fractions survive integer AVG: row checksums 5 and 6 give
		// (327680+393216)/2 = 360448 instead of 5. NOLOCK avoids shared locks, so in-flight
		// changes may be included.
		string SQLstring = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_removeinifile] WITH (nolock)" ;
		aTran.Cmd.CommandText = SQLstring;
		aTran.Cmd.CommandType = CommandType.Text;
		object o = aTran.Cmd.ExecuteScalar();
		// An empty table makes AVG return NULL, which is reported as the string "null".
		if( o == System.DBNull.Value)
			return "null";
		return (string) o;
	} // end function Hash

	protected static msi_removeinifile ObjectFactory(object[] aValues) {
		msi_removeinifile TheEntity = new msi_removeinifile();
		// Columns are read by position; the two ids at 0 and 1 are cast without a DBNull check and
		// must be non-null, while every other column turns DBNull into null.
		TheEntity.removeinifile_id = (int)aValues[0];
		TheEntity.application_id = (int)aValues[1];
		TheEntity.removeinifile = aValues[2] == DBNull.Value ? null : (string)aValues[2];
		TheEntity.filename = aValues[3] == DBNull.Value ? null : (string)aValues[3];
		TheEntity.dirproperty = aValues[4] == DBNull.Value ? null : (string)aValues[4];
		TheEntity.section = aValues[5] == DBNull.Value ? null : (string)aValues[5];
		TheEntity.key = aValues[6] == DBNull.Value ? null : (string)aValues[6];
		TheEntity.value = aValues[7] == DBNull.Value ? null : (string)aValues[7];
		TheEntity.action = aValues[8] == DBNull.Value ? (int?)null : (int)aValues[8];
		TheEntity.component_ = aValues[9] == DBNull.Value ? null : (string)aValues[9];
		return TheEntity;
	}

	protected static void BindParams(Transaction aTran)
	{
		// Ints bind with size 0 and strings with 512 or 1024, listed in the same order that
		// Marshal numbers 0 to 9.
		BindParam( aTran, "@removeinifile_id", DbType.Int32, 0);
		BindParam( aTran, "@application_id", DbType.Int32, 0);
		BindParam( aTran, "@removeinifile", DbType.String, 512);
		BindParam( aTran, "@filename", DbType.String, 1024);
		BindParam( aTran, "@dirproperty", DbType.String, 512);
		BindParam( aTran, "@section", DbType.String, 512);
		BindParam( aTran, "@key", DbType.String, 1024);
		BindParam( aTran, "@value", DbType.String, 1024);
		BindParam( aTran, "@action", DbType.Int32, 0);
		BindParam( aTran, "@component_", DbType.String, 512);
	}

	protected override void Marshal(Transaction aTran) {
		Marshal( aTran, 0, removeinifile_id);
		Marshal( aTran, 1, application_id);
		Marshal( aTran, 2, removeinifile);
		Marshal( aTran, 3, filename);
		Marshal( aTran, 4, dirproperty);
		Marshal( aTran, 5, section);
		Marshal( aTran, 6, key);
		Marshal( aTran, 7, value);
		Marshal( aTran, 8, action);
		Marshal( aTran, 9, component_);
	} // end function Marshal


	protected override void Unmarshal(Transaction aTran) {
		// Fills the fields by ref from the Transaction in column order, without going through the
		// setters, so SetProp is not called.
		Unmarshal( aTran, ref m_removeinifile_id, 0);
		Unmarshal( aTran, ref m_application_id, 1);
		Unmarshal( aTran, ref m_removeinifile, 2);
		Unmarshal( aTran, ref m_filename, 3);
		Unmarshal( aTran, ref m_dirproperty, 4);
		Unmarshal( aTran, ref m_section, 5);
		Unmarshal( aTran, ref m_key, 6);
		Unmarshal( aTran, ref m_value, 7);
		Unmarshal( aTran, ref m_action, 8);
		Unmarshal( aTran, ref m_component_, 9);
	} // end function Unmarshal

	// Retrieve all instances
	public static msi_removeinifile[] RetrieveAll( Transaction aTran ) {
		// Builds a fresh command from the transaction's provider factory, overwriting aTran.Cmd,
		// and hands execution to ExecuteAndConstructArray.
		aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
		aTran.Cmd.CommandType = CommandType.Text;
		return ExecuteAndConstructArray( aTran);
	} // end function RetrieveAll
} // end class msi_removeinifile
} // end namespace BriveTor.ASM.DataLayer.EntityLayer
