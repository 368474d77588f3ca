/*
 * Defines four serializable entity classes over the tables asm_application_data,
 * asm_application_environment, asm_application_group and asm_application_group_application, each
 * derived from Entity<T> with itself as T. A static constructor stores a script namespace and
 * seven script identifiers in the Entity<T> statics for that type, and RetrieveAll passes
 * Namespace and RetrieveAllSQL to SqlScripts.Singleton.GetSqlScript to get its command text.
 * Property setters report each change through SetProp. ObjectFactory, BindParams, Marshal and
 * Unmarshal all address columns by the same positions, so adding or moving a column means changing
 * all four together. Hash returns a checksum-based fingerprint of a whole table. Warning 109,
 * about a `new` modifier that hides nothing, is turned off around each class because its static
 * members are declared `new`.
 */
#pragma warning disable 109
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	
	[global::System.Serializable()]
	public partial class asm_application_data : global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_data>
	{
		/// <summary>
		/// Runs once, before the first use of this class, and fills the
		/// Entity&lt;asm_application_data&gt; statics. Static fields of a generic type exist
		/// separately for each T, so every entity class keeps its own namespace and script
		/// identifiers. Code that reads these statics through Entity&lt;T&gt; without first
		/// touching this class does not trigger this constructor.
		/// </summary>
		static asm_application_data() {
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_data>.Namespace = global::BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
			// These values are keys that go, together with Namespace, to
			// SqlScripts.Singleton.GetSqlScript, as RetrieveAll does for RetrieveAllSQL, so
			// changing one makes that operation load a different script.
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_data>.CreateSQL = 1376513;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_data>.RetrieveSQL = 1376769;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_data>.RetrieveAllSQL = 1377025;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_data>.RetrieveByValAndSQL = 1377026;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_data>.RetrieveByValOrSQL = 1377027;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_data>.UpdateSQL = 1377281;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_data>.DeleteSQL = 1377537;
		}
		
		/// <summary>
		/// Backing field for the key column. Unmarshal writes it directly by ref, bypassing the
		/// setter.
		/// </summary>
		private int m_application_data_id;
		
		/// <summary>
		/// Exposes application_data_id as the key that the base type declares. Both accessors go
		/// through the public property, so setting key_id also calls
		/// SetProp("application_data_id").
		/// </summary>
		public override int key_id 
		{
			get
			{
				return this.application_data_id;
			}
			set
			{
				this.application_data_id = value;
			}
		}
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int application_data_id
		{
			get
			{
				return this.m_application_data_id;
			}
			set
			{
				this.m_application_data_id = value;
				// Each setter stores the value first and then passes the property's own name to
				// SetProp. Assignments made through properties, as in key_id and ObjectFactory,
				// are therefore reported, while Unmarshal's by-ref writes are not.
				this.SetProp("application_data_id");
			}
		}
		
		private int m_application_id;
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int application_id
		{
			get
			{
				return this.m_application_id;
			}
			set
			{
				this.m_application_id = value;
				this.SetProp("application_id");
			}
		}
		
		private string m_identifier;
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public string identifier
		{
			get
			{
				return this.m_identifier;
			}
			set
			{
				this.m_identifier = value;
				this.SetProp("identifier");
			}
		}
		
		private string m_context;
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public string context
		{
			get
			{
				return this.m_context;
			}
			set
			{
				this.m_context = value;
				this.SetProp("context");
			}
		}
		
		private string m_source;
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public string source
		{
			get
			{
				return this.m_source;
			}
			set
			{
				this.m_source = value;
				this.SetProp("source");
			}
		}
		
		/// <summary>
		/// The setter keeps the caller's array reference, so later changes to that array show
		/// through this property.
		/// </summary>
		private byte[] m_data;
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public byte[] data
		{
			get
			{
				return this.m_data;
			}
			set
			{
				this.m_data = value;
				this.SetProp("data");
			}
		}
		
		public asm_application_data()
		{
		}
		
		/// <summary>
		/// Returns a fingerprint of the whole table. Each row's BINARY_CHECKSUM is widened to
		/// BIGINT, scaled by 0x10000 (65536), averaged and returned as text. The scaling keeps
		/// detail that an integer AVG would truncate: checksums 1 and 2 give (65536 + 131072) / 2 =
		/// 98304 rather than 1. Equal results do not prove equal contents, because different rows
		/// can share a checksum or an average.
		/// </summary>
		public static string Hash(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			// The lines below fill in and execute aTran.Cmd, so they depend on this call having
			// prepared it.
			aTran.CreateCommand();
			// WITH (nolock) reads without taking shared locks, so rows that other transactions
			// have changed but not yet committed are included in the average.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_application_data] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = global::System.Data.CommandType.Text;
			object hash = aTran.Cmd.ExecuteScalar();
			// AVG over an empty table yields NULL, which ExecuteScalar returns as DBNull, and the
			// method reports it as the four-letter text "null".
			if (global::System.DBNull.Value == hash) {
				return "null";
			} else {
				return ((string)(hash));
			}
		}
		
		/// <summary>
		/// Builds an instance from one row's values in column order 0 to 5, the same order that
		/// BindParams, Marshal and Unmarshal use. Every assignment goes through a setter, so
		/// SetProp runs once per column. No slot is tested for DBNull, so a DBNull anywhere makes
		/// its cast throw InvalidCastException. An int slot holding a boxed long also throws,
		/// because unboxing requires the exact type.
		/// </summary>
		protected static new asm_application_data ObjectFactory(object[] aValues)
		{
			asm_application_data obj = new asm_application_data();
			obj.application_data_id = (int)(aValues[ 0]);
			obj.application_id = (int)(aValues[ 1]);
			obj.identifier = ((string)(aValues[ 2]));
			obj.context = ((string)(aValues[ 3]));
			obj.source = ((string)(aValues[ 4]));
			obj.data = ((byte[])(aValues[ 5]));
			return obj;
		}
		
		/// <summary>
		/// Declares one parameter per column, named after it. The last argument is a size: 0 for
		/// the int columns, 128, 128 and 512 for the three strings, and -1 for data, the ADO.NET
		/// size for an unbounded binary value.
		/// </summary>
		protected static new void BindParams(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@application_data_id", global::System.Data.DbType.Int32, 0);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@application_id", global::System.Data.DbType.Int32, 0);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@identifier", global::System.Data.DbType.String, 128);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@context", global::System.Data.DbType.String, 128);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@source", global::System.Data.DbType.String, 512);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@data", global::System.Data.DbType.Binary, -1);
		}
		
		/// <summary>
		/// Writes the property values by position 0 to 5. It reads through the getters, and each
		/// position must stay matched to the parameter BindParams declares in that place.
		/// </summary>
		protected override void Marshal(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			this.Marshal(aTran, 0, this.application_data_id);
			this.Marshal(aTran, 1, this.application_id);
			this.Marshal(aTran, 2, this.identifier);
			this.Marshal(aTran, 3, this.context);
			this.Marshal(aTran, 4, this.source);
			this.Marshal(aTran, 5, this.data);
		}
		
		/// <summary>
		/// Reads values back by position straight into the backing fields through ref. Unlike
		/// ObjectFactory, it never runs the setters or SetProp.
		/// </summary>
		protected override void Unmarshal(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			this.Unmarshal(aTran, ref this.m_application_data_id, 0);
			this.Unmarshal(aTran, ref this.m_application_id, 1);
			this.Unmarshal(aTran, ref this.m_identifier, 2);
			this.Unmarshal(aTran, ref this.m_context, 3);
			this.Unmarshal(aTran, ref this.m_source, 4);
			this.Unmarshal(aTran, ref this.m_data, 5);
		}
		
		/// <summary>
		/// Hides the base RetrieveAll with a version typed to this class. It replaces aTran.Cmd
		/// with a fresh command from ProviderFactory, loads the script stored under Namespace and
		/// RetrieveAllSQL, and leaves execution and array building to ExecuteAndConstructArray.
		/// </summary>
		public static new asm_application_data[] RetrieveAll(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = global::BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_data>.Namespace, global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_data>.RetrieveAllSQL);
			aTran.Cmd.CommandType = global::System.Data.CommandType.Text;
			return global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_data>.ExecuteAndConstructArray(aTran);
		}
	}
}

#pragma warning restore 109

#pragma warning disable 109
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	
	[global::System.Serializable()]
	public partial class asm_application_environment : global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_environment>
	{
		/// <summary>
		/// Same setup as for asm_application_data, but these identifiers belong to
		/// Entity&lt;asm_application_environment&gt; only.
		/// </summary>
		static asm_application_environment() {
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_environment>.Namespace = global::BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_environment>.CreateSQL = 1442049;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_environment>.RetrieveSQL = 1442305;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_environment>.RetrieveAllSQL = 1442561;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_environment>.RetrieveByValAndSQL = 1442562;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_environment>.RetrieveByValOrSQL = 1442563;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_environment>.UpdateSQL = 1442817;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_environment>.DeleteSQL = 1443073;
		}
		
		private int m_application_environment_id;
		
		/// <summary>
		/// Maps the base key to application_environment_id. Setting it goes through that property's
		/// setter and SetProp.
		/// </summary>
		public override int key_id 
		{
			get
			{
				return this.application_environment_id;
			}
			set
			{
				this.application_environment_id = value;
			}
		}
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int application_environment_id
		{
			get
			{
				return this.m_application_environment_id;
			}
			set
			{
				this.m_application_environment_id = value;
				this.SetProp("application_environment_id");
			}
		}
		
		private int m_application_id;
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int application_id
		{
			get
			{
				return this.m_application_id;
			}
			set
			{
				this.m_application_id = value;
				this.SetProp("application_id");
			}
		}
		
		private int m_environment_id;
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int environment_id
		{
			get
			{
				return this.m_environment_id;
			}
			set
			{
				this.m_environment_id = value;
				this.SetProp("environment_id");
			}
		}
		
		/// <summary>
		/// Starts as the current time converted to UTC when an instance is constructed.
		/// ObjectFactory and Unmarshal replace it with the stored value.
		/// </summary>
		private global::System.DateTime m_evaluated = global::System.DateTime.Now.ToUniversalTime();
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public global::System.DateTime evaluated
		{
			get
			{
				return this.m_evaluated;
			}
			set
			{
				this.m_evaluated = value;
				this.SetProp("evaluated");
			}
		}
		
		public asm_application_environment()
		{
		}
		
		/// <summary>
		/// Same table fingerprint as asm_application_data.Hash, computed over
		/// asm_application_environment. An empty table gives "null".
		/// </summary>
		public static string Hash(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_application_environment] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = global::System.Data.CommandType.Text;
			object hash = aTran.Cmd.ExecuteScalar();
			if (global::System.DBNull.Value == hash) {
				return "null";
			} else {
				return ((string)(hash));
			}
		}
		
		/// <summary>
		/// Fills four columns in order. Like the int casts, the DateTime unbox in slot 3 throws
		/// when the value is DBNull.
		/// </summary>
		protected static new asm_application_environment ObjectFactory(object[] aValues)
		{
			asm_application_environment obj = new asm_application_environment();
			obj.application_environment_id = (int)(aValues[ 0]);
			obj.application_id = (int)(aValues[ 1]);
			obj.environment_id = (int)(aValues[ 2]);
			obj.evaluated = ((global::System.DateTime)(aValues[ 3]));
			return obj;
		}
		
		protected static new void BindParams(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@application_environment_id", global::System.Data.DbType.Int32, 0);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@application_id", global::System.Data.DbType.Int32, 0);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@environment_id", global::System.Data.DbType.Int32, 0);
			// All four parameters use size 0. None of them is a string or binary column.
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@evaluated", global::System.Data.DbType.DateTime, 0);
		}
		
		/// <summary>
		/// Positions 0 to 3 follow the column order of BindParams and ObjectFactory.
		/// </summary>
		protected override void Marshal(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			this.Marshal(aTran, 0, this.application_environment_id);
			this.Marshal(aTran, 1, this.application_id);
			this.Marshal(aTran, 2, this.environment_id);
			this.Marshal(aTran, 3, this.evaluated);
		}
		
		/// <summary>
		/// Writes the fields by ref, including m_evaluated, which replaces its construction-time
		/// default.
		/// </summary>
		protected override void Unmarshal(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			this.Unmarshal(aTran, ref this.m_application_environment_id, 0);
			this.Unmarshal(aTran, ref this.m_application_id, 1);
			this.Unmarshal(aTran, ref this.m_environment_id, 2);
			this.Unmarshal(aTran, ref this.m_evaluated, 3);
		}
		
		/// <summary>
		/// Same steps as asm_application_data.RetrieveAll, using this type's Namespace and
		/// RetrieveAllSQL.
		/// </summary>
		public static new asm_application_environment[] RetrieveAll(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = global::BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_environment>.Namespace, global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_environment>.RetrieveAllSQL);
			aTran.Cmd.CommandType = global::System.Data.CommandType.Text;
			return global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_environment>.ExecuteAndConstructArray(aTran);
		}
	}
}

#pragma warning restore 109

#pragma warning disable 109
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	
	[global::System.Serializable()]
	public partial class asm_application_group : global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group>
	{
		/// <summary>
		/// Same setup as the other classes, with identifiers kept in
		/// Entity&lt;asm_application_group&gt;.
		/// </summary>
		static asm_application_group() {
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group>.Namespace = global::BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group>.CreateSQL = 1507585;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group>.RetrieveSQL = 1507841;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group>.RetrieveAllSQL = 1508097;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group>.RetrieveByValAndSQL = 1508098;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group>.RetrieveByValOrSQL = 1508099;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group>.UpdateSQL = 1508353;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group>.DeleteSQL = 1508609;
		}
		
		private int m_application_group_id;
		
		/// <summary>
		/// Maps the base key to application_group_id.
		/// </summary>
		public override int key_id 
		{
			get
			{
				return this.application_group_id;
			}
			set
			{
				this.application_group_id = value;
			}
		}
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int application_group_id
		{
			get
			{
				return this.m_application_group_id;
			}
			set
			{
				this.m_application_group_id = value;
				this.SetProp("application_group_id");
			}
		}
		
		private string m_name;
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public string name
		{
			get
			{
				return this.m_name;
			}
			set
			{
				this.m_name = value;
				this.SetProp("name");
			}
		}
		
		private string m_description;
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public string description
		{
			get
			{
				return this.m_description;
			}
			set
			{
				this.m_description = value;
				this.SetProp("description");
			}
		}
		
		/// <summary>
		/// Starts as an empty int?, and ObjectFactory sets it to empty when the column is DBNull.
		/// ReadChildGroups in the partial part of this class filters on ag.parent_id is null to
		/// find groups without a parent.
		/// </summary>
		private global::System.Nullable<int> m_parent_id = default(global::System.Nullable<int>);
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public global::System.Nullable<int> parent_id
		{
			get
			{
				return this.m_parent_id;
			}
			set
			{
				this.m_parent_id = value;
				this.SetProp("parent_id");
			}
		}
		
		private int m_application_group_type_id;
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int application_group_type_id
		{
			get
			{
				return this.m_application_group_type_id;
			}
			set
			{
				this.m_application_group_type_id = value;
				this.SetProp("application_group_type_id");
			}
		}
		
		/// <summary>
		/// Empty unless the row holds a value, using the same DBNull handling as parent_id.
		/// </summary>
		private global::System.Nullable<int> m_primary_application_id = default(global::System.Nullable<int>);
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public global::System.Nullable<int> primary_application_id
		{
			get
			{
				return this.m_primary_application_id;
			}
			set
			{
				this.m_primary_application_id = value;
				this.SetProp("primary_application_id");
			}
		}
		
		private string m_product_name;
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public string product_name
		{
			get
			{
				return this.m_product_name;
			}
			set
			{
				this.m_product_name = value;
				this.SetProp("product_name");
			}
		}
		
		private string m_manufacturer;
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public string manufacturer
		{
			get
			{
				return this.m_manufacturer;
			}
			set
			{
				this.m_manufacturer = value;
				this.SetProp("manufacturer");
			}
		}
		
		private string m_version;
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public string version
		{
			get
			{
				return this.m_version;
			}
			set
			{
				this.m_version = value;
				this.SetProp("version");
			}
		}
		
		public asm_application_group()
		{
		}
		
		/// <summary>
		/// Same fingerprint query as the other Hash methods, computed over asm_application_group.
		/// </summary>
		public static string Hash(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_application_group] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = global::System.Data.CommandType.Text;
			object hash = aTran.Cmd.ExecuteScalar();
			if (global::System.DBNull.Value == hash) {
				return "null";
			} else {
				return ((string)(hash));
			}
		}
		
		/// <summary>
		/// Unlike the other factories, this one tests slots 3, 5, 6, 7 and 8 for DBNull. The two
		/// ints become empty int? values and the three strings become null. Slots 0, 1, 2 and 4 are
		/// cast directly and still throw on DBNull.
		/// </summary>
		protected static new asm_application_group ObjectFactory(object[] aValues)
		{
			asm_application_group obj = new asm_application_group();
			obj.application_group_id = (int)(aValues[ 0]);
			obj.name = ((string)(aValues[ 1]));
			obj.description = ((string)(aValues[ 2]));
			// For example, a DBNull in slot 3 leaves parent_id.HasValue false, while a boxed 7
			// gives parent_id 7.
			obj.parent_id = ((aValues[ 3] == global::System.DBNull.Value) ? new global::System.Nullable<int>() : new global::System.Nullable<int>(((int)(aValues[ 3]))));
			obj.application_group_type_id = (int)(aValues[ 4]);
			obj.primary_application_id = ((aValues[ 5] == global::System.DBNull.Value) ? new global::System.Nullable<int>() : new global::System.Nullable<int>(((int)(aValues[ 5]))));
			// The null check happens before the string cast, so a DBNull reaches the setter as a
			// null string and the cast does not throw.
			obj.product_name = ((string)((aValues[ 6] == global::System.DBNull.Value) ? null : aValues[ 6]));
			obj.manufacturer = ((string)((aValues[ 7] == global::System.DBNull.Value) ? null : aValues[ 7]));
			obj.version = ((string)((aValues[ 8] == global::System.DBNull.Value) ? null : aValues[ 8]));
			return obj;
		}
		
		/// <summary>
		/// The nullable ids are declared as Int32 with size 0, like the required ones. The strings
		/// have sizes 128 and 512 for name and description and 1024 for the three product fields.
		/// </summary>
		protected static new void BindParams(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@application_group_id", global::System.Data.DbType.Int32, 0);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@name", global::System.Data.DbType.String, 128);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@description", global::System.Data.DbType.String, 512);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@parent_id", global::System.Data.DbType.Int32, 0);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@application_group_type_id", global::System.Data.DbType.Int32, 0);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@primary_application_id", global::System.Data.DbType.Int32, 0);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@product_name", global::System.Data.DbType.String, 1024);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@manufacturer", global::System.Data.DbType.String, 1024);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@version", global::System.Data.DbType.String, 1024);
		}
		
		/// <summary>
		/// Positions 0 to 8 follow the order of BindParams. Slots 3 and 5 pass int? values.
		/// </summary>
		protected override void Marshal(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			this.Marshal(aTran, 0, this.application_group_id);
			this.Marshal(aTran, 1, this.name);
			this.Marshal(aTran, 2, this.description);
			this.Marshal(aTran, 3, this.parent_id);
			this.Marshal(aTran, 4, this.application_group_type_id);
			this.Marshal(aTran, 5, this.primary_application_id);
			this.Marshal(aTran, 6, this.product_name);
			this.Marshal(aTran, 7, this.manufacturer);
			this.Marshal(aTran, 8, this.version);
		}
		
		/// <summary>
		/// Reads nullable and string values by ref into the backing fields, without calling
		/// SetProp.
		/// </summary>
		protected override void Unmarshal(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			this.Unmarshal(aTran, ref this.m_application_group_id, 0);
			this.Unmarshal(aTran, ref this.m_name, 1);
			this.Unmarshal(aTran, ref this.m_description, 2);
			this.Unmarshal(aTran, ref this.m_parent_id, 3);
			this.Unmarshal(aTran, ref this.m_application_group_type_id, 4);
			this.Unmarshal(aTran, ref this.m_primary_application_id, 5);
			this.Unmarshal(aTran, ref this.m_product_name, 6);
			this.Unmarshal(aTran, ref this.m_manufacturer, 7);
			this.Unmarshal(aTran, ref this.m_version, 8);
		}
		
		/// <summary>
		/// Same steps as asm_application_data.RetrieveAll, for asm_application_group.
		/// </summary>
		public static new asm_application_group[] RetrieveAll(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = global::BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group>.Namespace, global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group>.RetrieveAllSQL);
			aTran.Cmd.CommandType = global::System.Data.CommandType.Text;
			return global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group>.ExecuteAndConstructArray(aTran);
		}
	}
}

#pragma warning restore 109

#pragma warning disable 109
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	
	[global::System.Serializable()]
	public partial class asm_application_group_application : global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group_application>
	{
		/// <summary>
		/// Same setup as the other classes, with identifiers kept in
		/// Entity&lt;asm_application_group_application&gt;.
		/// </summary>
		static asm_application_group_application() {
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group_application>.Namespace = global::BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group_application>.CreateSQL = 1573121;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group_application>.RetrieveSQL = 1573377;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group_application>.RetrieveAllSQL = 1573633;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group_application>.RetrieveByValAndSQL = 1573634;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group_application>.RetrieveByValOrSQL = 1573635;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group_application>.UpdateSQL = 1573889;
			global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group_application>.DeleteSQL = 1574145;
		}
		
		private int m_application_group_application_id;
		
		/// <summary>
		/// Maps the base key to application_group_application_id.
		/// </summary>
		public override int key_id 
		{
			get
			{
				return this.application_group_application_id;
			}
			set
			{
				this.application_group_application_id = value;
			}
		}
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int application_group_application_id
		{
			get
			{
				return this.m_application_group_application_id;
			}
			set
			{
				this.m_application_group_application_id = value;
				this.SetProp("application_group_application_id");
			}
		}
		
		private int m_application_group_id;
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int application_group_id
		{
			get
			{
				return this.m_application_group_id;
			}
			set
			{
				this.m_application_group_id = value;
				this.SetProp("application_group_id");
			}
		}
		
		private int m_sticky_application_id;
		
		[global::BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int sticky_application_id
		{
			get
			{
				return this.m_sticky_application_id;
			}
			set
			{
				this.m_sticky_application_id = value;
				this.SetProp("sticky_application_id");
			}
		}
		
		public asm_application_group_application()
		{
		}
		
		/// <summary>
		/// Same fingerprint query as the other Hash methods, computed over
		/// asm_application_group_application. An empty table gives "null".
		/// </summary>
		public static string Hash(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_application_group_application] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = global::System.Data.CommandType.Text;
			object hash = aTran.Cmd.ExecuteScalar();
			if (global::System.DBNull.Value == hash) {
				return "null";
			} else {
				return ((string)(hash));
			}
		}
		
		/// <summary>
		/// All three slots are unboxed as int, so a DBNull or another numeric type in any slot
		/// throws.
		/// </summary>
		protected static new asm_application_group_application ObjectFactory(object[] aValues)
		{
			asm_application_group_application obj = new asm_application_group_application();
			obj.application_group_application_id = (int)(aValues[ 0]);
			obj.application_group_id = (int)(aValues[ 1]);
			obj.sticky_application_id = (int)(aValues[ 2]);
			return obj;
		}
		
		/// <summary>
		/// Three Int32 parameters of size 0, in the column order used below.
		/// </summary>
		protected static new void BindParams(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@application_group_application_id", global::System.Data.DbType.Int32, 0);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@application_group_id", global::System.Data.DbType.Int32, 0);
			global::BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@sticky_application_id", global::System.Data.DbType.Int32, 0);
		}
		
		/// <summary>
		/// Positions 0 to 2 match BindParams and ObjectFactory.
		/// </summary>
		protected override void Marshal(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			this.Marshal(aTran, 0, this.application_group_application_id);
			this.Marshal(aTran, 1, this.application_group_id);
			this.Marshal(aTran, 2, this.sticky_application_id);
		}
		
		/// <summary>
		/// Writes the three fields by ref, bypassing the setters.
		/// </summary>
		protected override void Unmarshal(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			this.Unmarshal(aTran, ref this.m_application_group_application_id, 0);
			this.Unmarshal(aTran, ref this.m_application_group_id, 1);
			this.Unmarshal(aTran, ref this.m_sticky_application_id, 2);
		}
		
		/// <summary>
		/// Same steps as asm_application_data.RetrieveAll, for asm_application_group_application.
		/// </summary>
		public static new asm_application_group_application[] RetrieveAll(global::BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = global::BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group_application>.Namespace, global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group_application>.RetrieveAllSQL);
			aTran.Cmd.CommandType = global::System.Data.CommandType.Text;
			return global::BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group_application>.ExecuteAndConstructArray(aTran);
		}
	}
}

#pragma warning restore 109
