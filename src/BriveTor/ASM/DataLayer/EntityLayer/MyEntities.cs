/*
 * Maps the rows of three tables, msi_radiobutton, msi_registry and msi_reglocator, onto Entity<T>
 * subclasses with one property per column. Each static constructor stores script ids on its own
 * closed base type, and RetrieveAll shows how one of them becomes SQL text through
 * SqlScripts.Singleton.GetSqlScript. Column positions tie the methods of each class together:
 * ObjectFactory reads a row array by index, BindParams declares parameters in that same order,
 * Marshal writes property values by that index and Unmarshal reads them back into the backing
 * fields. RetrieveAll and Hash both work through the transaction's shared command, aTran.Cmd, so
 * each call sets new command text on it.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.DataSets;

namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	/// <summary>
	/// Entity for one msi_radiobutton row; apart from the two ids, the int columns are nullable and
	/// the string columns may be null, matching the DBNull checks in ObjectFactory.
	/// </summary>
	[Serializable]
	public class msi_radiobutton : Entity<msi_radiobutton>
	{
		/// <summary>
		/// Runs once before msi_radiobutton is first used. Entity&lt;msi_radiobutton&gt; is its own
		/// closed generic type, so these static assignments belong to this class alone and do not
		/// clash with those made for msi_registry or msi_reglocator.
		/// </summary>
		static msi_radiobutton () 
		{
			Entity<msi_radiobutton>.Namespace        = SqlScripts.BriveTorNamespace;
			Entity<msi_radiobutton>.CreateSQL        = (int) 0xf50101; // '16056577'
			Entity<msi_radiobutton>.RetrieveSQL      = (int) 0xf50201; // '16056833'
			Entity<msi_radiobutton>.RetrieveAllSQL   = (int) 0xf50301; // '16057089'
			Entity<msi_radiobutton>.RetrieveByValAndSQL   = (int) 0xf50302; // '16057090'
			Entity<msi_radiobutton>.RetrieveByValOrSQL   = (int) 0xf50303; // '16057091'
			Entity<msi_radiobutton>.UpdateSQL        = (int) 0xf50401; // '16057345'
			Entity<msi_radiobutton>.DeleteSQL        = (int) 0xf50501; // '16057601'
		}

		/// <summary>
		/// Exposes radiobutton_id as the generic key; the setter goes through radiobutton_id, so
		/// assigning key_id also calls SetProp for that column.
		/// </summary>
		public override int key_id 
		{
			get { return radiobutton_id; }
			set { radiobutton_id = value; }
		}								 


		/// <summary>
		/// Backing fields for the column properties; Unmarshal writes them directly by ref, which
		/// bypasses the setters and SetProp.
		/// </summary>
		int m_radiobutton_id;
		int m_application_id;
		string m_property;
		/// <summary>
		/// Null here means a database NULL, the same value ObjectFactory assigns when a column
		/// holds DBNull.
		/// </summary>
		int? m_order = null;
		string m_value;
		int? m_x = null;
		int? m_y = null;
		int? m_width = null;
		int? m_height = null;
		string m_text;
		string m_help;

		/////////////////////////////
		// Database field mappings //
		/////////////////////////////

		#region SqlFields

		[SqlField]
		public int radiobutton_id
		{ 
			get { return m_radiobutton_id; }
			// Every setter calls SetProp with the column name on each assignment, even when the
			// new value equals the old one.
			set { m_radiobutton_id = value; SetProp("radiobutton_id");}
		}

		[SqlField]
		public int application_id
		{ 
			get { return m_application_id; }
			set { m_application_id = value; SetProp("application_id");}
		}

		[SqlField]
		public string property
		{ 
			get { return m_property; }
			set { m_property = value; SetProp("property");}
		}

		[SqlField]
		public int? order
		{ 
			get { return m_order; }
			set { m_order = value; SetProp("order");}
		}

		[SqlField]
		public string value
		{ 
			get { return m_value; }
			set { m_value = value; SetProp("value");}
		}

		[SqlField]
		public int? x
		{ 
			get { return m_x; }
			set { m_x = value; SetProp("x");}
		}

		[SqlField]
		public int? y
		{ 
			get { return m_y; }
			set { m_y = value; SetProp("y");}
		}

		[SqlField]
		public int? width
		{ 
			get { return m_width; }
			set { m_width = value; SetProp("width");}
		}

		[SqlField]
		public int? height
		{ 
			get { return m_height; }
			set { m_height = value; SetProp("height");}
		}

		[SqlField]
		public string text
		{ 
			get { return m_text; }
			set { m_text = value; SetProp("text");}
		}

		[SqlField]
		public string help
		{ 
			get { return m_help; }
			set { m_help = value; SetProp("help");}
		}

		#endregion

		/// <summary>
		/// Returns a fingerprint of the whole table as a string. BINARY_CHECKSUM(*) gives one int
		/// per row, which is cast to BIGINT and multiplied by 0x10000 (65536) before AVG, so the
		/// integer average keeps 16 bits of fraction: checksums 1 and 2 become 65536 and 131072 and
		/// average to 98304, where a plain AVG would give 1.
		/// </summary>
		public static string Hash ( Transaction aTran ) 
		{
			// Prepares the transaction's command; the text and type are then set on aTran.Cmd.
			aTran.CreateCommand();

			// WITH (nolock) reads the table without taking shared locks.
			string sql = 
				"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
				"FROM [dbo].[msi_radiobutton] WITH (nolock)";

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;

			object o = aTran.Cmd.ExecuteScalar();
			// On an empty table AVG yields NULL, which arrives as DBNull; the method returns the
			// literal string "null" in that case instead of a null reference.
			if ( DBNull.Value == o ) return "null";
			// The cast holds because the query itself casts the result to NVARCHAR(32).
			return (string) o;
		}

		/////////////////////////////////////////
		// ObjectFactory - Create from DataRow //
		/////////////////////////////////////////

		protected static msi_radiobutton ObjectFactory ( object[] aValues ) 
		{
			// aValues holds one row's columns in table order, index 0 to 10. Each assignment goes
			// through a property setter, so the new object gets a SetProp call for every column.
			msi_radiobutton obj = new msi_radiobutton();

			// The two id columns are cast straight to int, with no DBNull check; a DBNull there
			// would throw InvalidCastException.
			obj.radiobutton_id       = (int) aValues[0]  ;
			obj.application_id       = (int) aValues[1]  ;
			obj.property             = DBNull.Value == aValues[2] ? null : (string) aValues[2] ;
			// DBNull becomes null; otherwise the value is unboxed as int and then wrapped, so a
			// boxed 3 gives order = 3. Because the unbox is to int, a value boxed as another
			// numeric type such as long throws InvalidCastException.
			obj.order                = DBNull.Value == aValues[3] ? (int?) null : (int?) (int) aValues[3] ;
			obj.value                = DBNull.Value == aValues[4] ? null : (string) aValues[4] ;
			obj.x                    = DBNull.Value == aValues[5] ? (int?) null : (int?) (int) aValues[5] ;
			obj.y                    = DBNull.Value == aValues[6] ? (int?) null : (int?) (int) aValues[6] ;
			obj.width                = DBNull.Value == aValues[7] ? (int?) null : (int?) (int) aValues[7] ;
			obj.height               = DBNull.Value == aValues[8] ? (int?) null : (int?) (int) aValues[8] ;
			obj.text                 = DBNull.Value == aValues[9] ? null : (string) aValues[9] ;
			obj.help                 = DBNull.Value == aValues[10] ? null : (string) aValues[10] ;

			return ( obj) ;
		}


		//////////////////////////////////////////////
		// Bind parameters to DBProvider default cmd //
		//////////////////////////////////////////////

		protected static void BindParams ( Transaction aTran )
		{
			// Declares one parameter per column, named after it with an @ prefix and in the same
			// order as the indexes in Marshal and ObjectFactory. The last argument is 0 for each
			// Int32 column and 512 for each string column here.
			BindParam ( aTran, "@radiobutton_id",             DbType.Int32            ,           0 );
			BindParam ( aTran, "@application_id",             DbType.Int32            ,           0 );
			BindParam ( aTran, "@property",                   DbType.String           ,         512 );
			BindParam ( aTran, "@order",                      DbType.Int32            ,           0 );
			BindParam ( aTran, "@value",                      DbType.String           ,         512 );
			BindParam ( aTran, "@x",                          DbType.Int32            ,           0 );
			BindParam ( aTran, "@y",                          DbType.Int32            ,           0 );
			BindParam ( aTran, "@width",                      DbType.Int32            ,           0 );
			BindParam ( aTran, "@height",                     DbType.Int32            ,           0 );
			BindParam ( aTran, "@text",                       DbType.String           ,         512 );
			BindParam ( aTran, "@help",                       DbType.String           ,         512 );
		}


		/////////////////////////
		// Persistence methods //
		/////////////////////////

        protected override void Marshal ( Transaction aTran )
        {
			// The index is the column's position, which ObjectFactory, BindParams and Unmarshal
			// share; keep all four in step when adding or moving a column.
			Marshal ( aTran,  0, radiobutton_id);
			Marshal ( aTran,  1, application_id);
			Marshal ( aTran,  2, property);
			Marshal ( aTran,  3, order);
			Marshal ( aTran,  4, value);
			Marshal ( aTran,  5, x);
			Marshal ( aTran,  6, y);
			Marshal ( aTran,  7, width);
			Marshal ( aTran,  8, height);
			Marshal ( aTran,  9, text);
			Marshal ( aTran, 10, help);
        }

		////////////////////////
		// Unmarshal Database //
		////////////////////////

		protected override void Unmarshal ( Transaction aTran )
		{
			// Reads into the backing fields by ref, so unlike ObjectFactory this makes no SetProp
			// calls; the int? fields need overloads taking ref int?, so a NULL column can come
			// back as null.
			Unmarshal ( aTran, ref m_radiobutton_id,  0);
			Unmarshal ( aTran, ref m_application_id,  1);
			Unmarshal ( aTran, ref m_property,        2);
			Unmarshal ( aTran, ref m_order,           3);
			Unmarshal ( aTran, ref m_value,           4);
			Unmarshal ( aTran, ref m_x,               5);
			Unmarshal ( aTran, ref m_y,               6);
			Unmarshal ( aTran, ref m_width,           7);
			Unmarshal ( aTran, ref m_height,          8);
			Unmarshal ( aTran, ref m_text,            9);
			Unmarshal ( aTran, ref m_help,           10);
		}

		/////////////////////
		// Retrieval Methods //
		/////////////////////
		
		public static msi_radiobutton[] RetrieveAll ( Transaction aTran ) 
		{
			// A new command from the provider factory replaces aTran.Cmd before its text is set.
			aTran.Cmd                 = aTran.ProviderFactory.CreateCommand();
			// Namespace and RetrieveAllSQL resolve to the statics of Entity<msi_radiobutton> set
			// in the static constructor.
			aTran.Cmd.CommandText     = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType     = CommandType.Text;

			// Runs the command on the transaction and returns the resulting msi_radiobutton array.
			return ExecuteAndConstructArray ( aTran );
		}
	}
	[Serializable]
	public partial class msi_registry : Entity<msi_registry>
	{
		/// <summary>
		/// Same setup as msi_radiobutton, with this class's own ids. The class is partial;
		/// MyEntitiesCollection_Extensions.cs adds SelectRegistryFingerprint.
		/// </summary>
		static msi_registry () 
		{
			Entity<msi_registry>.Namespace        = SqlScripts.BriveTorNamespace;
			Entity<msi_registry>.CreateSQL        = (int) 0xf60101; // '16122113'
			Entity<msi_registry>.RetrieveSQL      = (int) 0xf60201; // '16122369'
			Entity<msi_registry>.RetrieveAllSQL   = (int) 0xf60301; // '16122625'
			Entity<msi_registry>.RetrieveByValAndSQL   = (int) 0xf60302; // '16122626'
			Entity<msi_registry>.RetrieveByValOrSQL   = (int) 0xf60303; // '16122627'
			Entity<msi_registry>.UpdateSQL        = (int) 0xf60401; // '16122881'
			Entity<msi_registry>.DeleteSQL        = (int) 0xf60501; // '16123137'
		}

		/// <summary>
		/// Maps the generic key to registry_id.
		/// </summary>
		public override int key_id 
		{
			get { return registry_id; }
			set { registry_id = value; }
		}								 


		/// <summary>
		/// Ten columns: two int ids, one nullable int (root) and seven strings that may be null.
		/// </summary>
		int m_registry_id;
		int m_application_id;
		string m_registry;
		int? m_root = null;
		string m_key;
		string m_name;
		string m_value;
		string m_component_;
		string m_expanded_target_path;
		string m_value_resolved;

		/////////////////////////////
		// Database field mappings //
		/////////////////////////////

		#region SqlFields

		[SqlField]
		public int registry_id
		{ 
			get { return m_registry_id; }
			set { m_registry_id = value; SetProp("registry_id");}
		}

		[SqlField]
		public int application_id
		{ 
			get { return m_application_id; }
			set { m_application_id = value; SetProp("application_id");}
		}

		[SqlField]
		public string registry
		{ 
			get { return m_registry; }
			set { m_registry = value; SetProp("registry");}
		}

		[SqlField]
		public int? root
		{ 
			get { return m_root; }
			set { m_root = value; SetProp("root");}
		}

		[SqlField]
		public string key
		{ 
			get { return m_key; }
			set { m_key = value; SetProp("key");}
		}

		[SqlField]
		public string name
		{ 
			get { return m_name; }
			set { m_name = value; SetProp("name");}
		}

		[SqlField]
		public string value
		{ 
			get { return m_value; }
			set { m_value = value; SetProp("value");}
		}

		[SqlField]
		public string component_
		{ 
			get { return m_component_; }
			set { m_component_ = value; SetProp("component_");}
		}

		[SqlField]
		public string expanded_target_path
		{ 
			get { return m_expanded_target_path; }
			set { m_expanded_target_path = value; SetProp("expanded_target_path");}
		}

		/// <summary>
		/// value_resolved, like value, is bound with size int.MaxValue in BindParams, while the
		/// other strings get 512 or 1024.
		/// </summary>
		[SqlField]
		public string value_resolved
		{ 
			get { return m_value_resolved; }
			set { m_value_resolved = value; SetProp("value_resolved");}
		}

		#endregion

		/// <summary>
		/// Same checksum fingerprint as msi_radiobutton.Hash, over msi_registry; an empty table
		/// gives "null".
		/// </summary>
		public static string Hash ( Transaction aTran ) 
		{
			aTran.CreateCommand();

			string sql = 
				"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
				"FROM [dbo].[msi_registry] WITH (nolock)";

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;

			object o = aTran.Cmd.ExecuteScalar();
			if ( DBNull.Value == o ) return "null";
			return (string) o;
		}

		/////////////////////////////////////////
		// ObjectFactory - Create from DataRow //
		/////////////////////////////////////////

		protected static msi_registry ObjectFactory ( object[] aValues ) 
		{
			// Ten values, index 0 to 9; only the two ids are cast without a DBNull check.
			msi_registry obj = new msi_registry();

			obj.registry_id          = (int) aValues[0]  ;
			obj.application_id       = (int) aValues[1]  ;
			obj.registry             = DBNull.Value == aValues[2] ? null : (string) aValues[2] ;
			// root is the only nullable int column in this class.
			obj.root                 = DBNull.Value == aValues[3] ? (int?) null : (int?) (int) aValues[3] ;
			obj.key                  = DBNull.Value == aValues[4] ? null : (string) aValues[4] ;
			obj.name                 = DBNull.Value == aValues[5] ? null : (string) aValues[5] ;
			obj.value                = DBNull.Value == aValues[6] ? null : (string) aValues[6] ;
			obj.component_           = DBNull.Value == aValues[7] ? null : (string) aValues[7] ;
			obj.expanded_target_path = DBNull.Value == aValues[8] ? null : (string) aValues[8] ;
			obj.value_resolved       = DBNull.Value == aValues[9] ? null : (string) aValues[9] ;

			return ( obj) ;
		}


		//////////////////////////////////////////////
		// Bind parameters to DBProvider default cmd //
		//////////////////////////////////////////////

		protected static void BindParams ( Transaction aTran )
		{
			// key and name get 1024, value and value_resolved int.MaxValue, the other strings 512,
			// and the three int columns 0.
			BindParam ( aTran, "@registry_id",                DbType.Int32            ,           0 );
			BindParam ( aTran, "@application_id",             DbType.Int32            ,           0 );
			BindParam ( aTran, "@registry",                   DbType.String           ,         512 );
			BindParam ( aTran, "@root",                       DbType.Int32            ,           0 );
			BindParam ( aTran, "@key",                        DbType.String           ,        1024 );
			BindParam ( aTran, "@name",                       DbType.String           ,        1024 );
			BindParam ( aTran, "@value",                      DbType.String           , int.MaxValue );
			BindParam ( aTran, "@component_",                 DbType.String           ,         512 );
			BindParam ( aTran, "@expanded_target_path",       DbType.String           ,         512 );
			BindParam ( aTran, "@value_resolved",             DbType.String           , int.MaxValue );
		}


		/////////////////////////
		// Persistence methods //
		/////////////////////////

        protected override void Marshal ( Transaction aTran )
        {
			// Positions 0 to 9, matching ObjectFactory, BindParams and Unmarshal.
			Marshal ( aTran,  0, registry_id);
			Marshal ( aTran,  1, application_id);
			Marshal ( aTran,  2, registry);
			Marshal ( aTran,  3, root);
			Marshal ( aTran,  4, key);
			Marshal ( aTran,  5, name);
			Marshal ( aTran,  6, value);
			Marshal ( aTran,  7, component_);
			Marshal ( aTran,  8, expanded_target_path);
			Marshal ( aTran,  9, value_resolved);
        }

		////////////////////////
		// Unmarshal Database //
		////////////////////////

		protected override void Unmarshal ( Transaction aTran )
		{
			// Writes the fields directly, so no SetProp calls are made.
			Unmarshal ( aTran, ref m_registry_id,       0);
			Unmarshal ( aTran, ref m_application_id,    1);
			Unmarshal ( aTran, ref m_registry,          2);
			Unmarshal ( aTran, ref m_root,              3);
			Unmarshal ( aTran, ref m_key,               4);
			Unmarshal ( aTran, ref m_name,              5);
			Unmarshal ( aTran, ref m_value,             6);
			Unmarshal ( aTran, ref m_component_,        7);
			Unmarshal ( aTran, ref m_expanded_target_path,  8);
			Unmarshal ( aTran, ref m_value_resolved,     9);
		}

		/////////////////////
		// Retrieval Methods //
		/////////////////////
		
		public static msi_registry[] RetrieveAll ( Transaction aTran ) 
		{
			aTran.Cmd                 = aTran.ProviderFactory.CreateCommand();
			// Namespace and RetrieveAllSQL here resolve to the statics of Entity<msi_registry>.
			aTran.Cmd.CommandText     = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType     = CommandType.Text;

			return ExecuteAndConstructArray ( aTran );
		}

	}
	/// <summary>
	/// Entity for one msi_reglocator row: seven columns, with root and type as nullable ints and
	/// signature_, key and name as strings that may be null.
	/// </summary>
	[Serializable]
	public class msi_reglocator : Entity<msi_reglocator>
	{
		/// <summary>
		/// Same setup again, with this class's own ids.
		/// </summary>
		static msi_reglocator () 
		{
			Entity<msi_reglocator>.Namespace        = SqlScripts.BriveTorNamespace;
			Entity<msi_reglocator>.CreateSQL        = (int) 0xf70101; // '16187649'
			Entity<msi_reglocator>.RetrieveSQL      = (int) 0xf70201; // '16187905'
			Entity<msi_reglocator>.RetrieveAllSQL   = (int) 0xf70301; // '16188161'
			Entity<msi_reglocator>.RetrieveByValAndSQL   = (int) 0xf70302; // '16188162'
			Entity<msi_reglocator>.RetrieveByValOrSQL   = (int) 0xf70303; // '16188163'
			Entity<msi_reglocator>.UpdateSQL        = (int) 0xf70401; // '16188417'
			Entity<msi_reglocator>.DeleteSQL        = (int) 0xf70501; // '16188673'
		}

		/// <summary>
		/// Maps the generic key to reglocator_id.
		/// </summary>
		public override int key_id 
		{
			get { return reglocator_id; }
			set { reglocator_id = value; }
		}								 


		int m_reglocator_id;
		int m_application_id;
		string m_signature_;
		int? m_root = null;
		string m_key;
		string m_name;
		int? m_type = null;

		/////////////////////////////
		// Database field mappings //
		/////////////////////////////

		#region SqlFields

		[SqlField]
		public int reglocator_id
		{ 
			get { return m_reglocator_id; }
			set { m_reglocator_id = value; SetProp("reglocator_id");}
		}

		[SqlField]
		public int application_id
		{ 
			get { return m_application_id; }
			set { m_application_id = value; SetProp("application_id");}
		}

		[SqlField]
		public string signature_
		{ 
			get { return m_signature_; }
			set { m_signature_ = value; SetProp("signature_");}
		}

		[SqlField]
		public int? root
		{ 
			get { return m_root; }
			set { m_root = value; SetProp("root");}
		}

		[SqlField]
		public string key
		{ 
			get { return m_key; }
			set { m_key = value; SetProp("key");}
		}

		[SqlField]
		public string name
		{ 
			get { return m_name; }
			set { m_name = value; SetProp("name");}
		}

		[SqlField]
		public int? type
		{ 
			get { return m_type; }
			set { m_type = value; SetProp("type");}
		}

		#endregion

		/// <summary>
		/// Checksum fingerprint over msi_reglocator, computed as in msi_radiobutton.Hash.
		/// </summary>
		public static string Hash ( Transaction aTran ) 
		{
			aTran.CreateCommand();

			string sql = 
				"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
				"FROM [dbo].[msi_reglocator] WITH (nolock)";

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;

			object o = aTran.Cmd.ExecuteScalar();
			if ( DBNull.Value == o ) return "null";
			return (string) o;
		}

		/////////////////////////////////////////
		// ObjectFactory - Create from DataRow //
		/////////////////////////////////////////

		protected static msi_reglocator ObjectFactory ( object[] aValues ) 
		{
			// Seven values, index 0 to 6; type at index 6 follows the same DBNull-to-null rule as
			// root at index 3.
			msi_reglocator obj = new msi_reglocator();

			obj.reglocator_id        = (int) aValues[0]  ;
			obj.application_id       = (int) aValues[1]  ;
			obj.signature_           = DBNull.Value == aValues[2] ? null : (string) aValues[2] ;
			obj.root                 = DBNull.Value == aValues[3] ? (int?) null : (int?) (int) aValues[3] ;
			obj.key                  = DBNull.Value == aValues[4] ? null : (string) aValues[4] ;
			obj.name                 = DBNull.Value == aValues[5] ? null : (string) aValues[5] ;
			obj.type                 = DBNull.Value == aValues[6] ? (int?) null : (int?) (int) aValues[6] ;

			return ( obj) ;
		}


		//////////////////////////////////////////////
		// Bind parameters to DBProvider default cmd //
		//////////////////////////////////////////////

		protected static void BindParams ( Transaction aTran )
		{
			// key and name get 1024, as in msi_registry; signature_ gets 512.
			BindParam ( aTran, "@reglocator_id",              DbType.Int32            ,           0 );
			BindParam ( aTran, "@application_id",             DbType.Int32            ,           0 );
			BindParam ( aTran, "@signature_",                 DbType.String           ,         512 );
			BindParam ( aTran, "@root",                       DbType.Int32            ,           0 );
			BindParam ( aTran, "@key",                        DbType.String           ,        1024 );
			BindParam ( aTran, "@name",                       DbType.String           ,        1024 );
			BindParam ( aTran, "@type",                       DbType.Int32            ,           0 );
		}


		/////////////////////////
		// Persistence methods //
		/////////////////////////

        protected override void Marshal ( Transaction aTran )
        {
			// Positions 0 to 6, matching ObjectFactory, BindParams and Unmarshal.
			Marshal ( aTran, 0, reglocator_id);
			Marshal ( aTran, 1, application_id);
			Marshal ( aTran, 2, signature_);
			Marshal ( aTran, 3, root);
			Marshal ( aTran, 4, key);
			Marshal ( aTran, 5, name);
			Marshal ( aTran, 6, type);
        }

		////////////////////////
		// Unmarshal Database //
		////////////////////////

		protected override void Unmarshal ( Transaction aTran )
		{
			// Direct field writes, so no SetProp calls.
			Unmarshal ( aTran, ref m_reglocator_id,   0);
			Unmarshal ( aTran, ref m_application_id,  1);
			Unmarshal ( aTran, ref m_signature_,      2);
			Unmarshal ( aTran, ref m_root,            3);
			Unmarshal ( aTran, ref m_key,             4);
			Unmarshal ( aTran, ref m_name,            5);
			Unmarshal ( aTran, ref m_type,            6);
		}

		/////////////////////
		// Retrieval Methods //
		/////////////////////
		
		public static msi_reglocator[] RetrieveAll ( Transaction aTran ) 
		{
			// Replaces aTran.Cmd with a new command before setting its text.
			aTran.Cmd                 = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText     = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType     = CommandType.Text;

			return ExecuteAndConstructArray ( aTran );
		}

	}
}
