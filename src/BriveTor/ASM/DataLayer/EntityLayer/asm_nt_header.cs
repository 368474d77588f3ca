/*
 * Maps one row of the asm_nt_header table onto an Entity<asm_nt_header> object. The 40 columns are
 * the table's own id, a fileinfo_id, and fields named after those of a PE (Portable Executable) NT
 * header. The static constructor registers the script ids that the base class and RetrieveAll use
 * to look up SQL under Namespace. Rows come in through ObjectFactory, which takes a positional
 * value array and goes through the setters, or through Unmarshal, which reads reader ordinals
 * straight into the fields. They go out through BindParams and Marshal, and all four use the same
 * column positions 0 to 39. Hash returns a text fingerprint of the whole table built from per-row
 * checksums.
 */
#region using

using System;
using System.Linq;
using System.Data;
using System.Data.Common;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

#endregion

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Data access object for asm_nt_header
	/// 
	/// 
	/// ------------------------------------------------------------------------------------------
	/// This data object file was automatically generated. Care must be
	/// taken if this file is to be modified.
	/// ------------------------------------------------------------------------------------------
	/// </summary>
	[Serializable]
	public class asm_nt_header : Entity<asm_nt_header>
	{
		#region Constructors
		/// <summary>
		/// Runs once, before the first asm_nt_header is created or before a static method declared
		/// here, such as RetrieveAll or Hash, is called. It fills the statics inherited from
		/// Entity&lt;asm_nt_header&gt;, and because a generic base keeps separate statics per type
		/// argument, these values belong to this entity alone. Code that touches those statics only
		/// through Entity&lt;asm_nt_header&gt; does not by itself trigger this constructor.
		/// </summary>
		static asm_nt_header() 
		{
			// Namespace and each numeric id below together form the key passed to
			// SqlScripts.Singleton.GetSqlScript, as RetrieveAll does with RetrieveAllSQL.
			Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
			// Each id selects one stored script and is an opaque key, so changing a value here
			// must be matched by the script entries held for this namespace.
			CreateSQL = 3670273;
			RetrieveSQL = 3670529;
			RetrieveAllSQL = 3670785;
			RetrieveByValAndSQL = 3670786;
			RetrieveByValOrSQL = 3670787;
			UpdateSQL = 3671041;
			DeleteSQL = 3671297;

		}
		#endregion
		
		#region Class Overrides
		//------------------------------------------------------------------------------------------
		/// <summary>
		/// Convenience property to get or set the ID value of this entity object
		/// </summary>
		/// <returns>(int) object ID</returns>
		//------------------------------------------------------------------------------------------
		public override int key_id
		{
			// key_id is the base class's generic handle on the primary key; reading or writing it
			// goes straight to nt_header_id, so setting key_id also triggers that setter's SetProp
			// call.
			get { return (int) nt_header_id; }
			set { nt_header_id = (int) value; }
		}
		#endregion

		#region Private Property Vars

		/// <summary>
		/// One backing field per column, in the same order as positions 0 to 39 in ObjectFactory,
		/// BindParams, Marshal and Unmarshal. Each CLR type matches the DbType bound for its
		/// parameter: int for Int32, short for Int16, byte for Byte and long for Int64. A new
		/// object starts with zero in every column except base_of_data.
		/// </summary>
		private int m_nt_header_id = (int)0;
		private int m_fileinfo_id = (int)0;
		private int m_signature = (int)0;
		/// <summary>
		/// 16-bit header values are held as signed short, so a value with its top bit set, such as
		/// 0x8000, reads back as -32768; compare such flag fields by bit pattern, not by sign.
		/// </summary>
		private short m_machine = (short)0;
		private short m_number_of_sections = (short)0;
		private int m_time_date_stamp = (int)0;
		private int m_pointer_to_symbol_table = (int)0;
		private int m_number_of_symbols = (int)0;
		private short m_size_of_optional_header = (short)0;
		private short m_characteristics = (short)0;
		private short m_magic = (short)0;
		private byte m_major_linker_version = (byte)0;
		private byte m_minor_linker_version = (byte)0;
		private int m_size_of_code = (int)0;
		private int m_size_of_initialized_data = (int)0;
		private int m_size_of_uninitialized_data = (int)0;
		private int m_address_of_entry_point = (int)0;
		private int m_base_of_code = (int)0;
		/// <summary>
		/// The only nullable column: it starts as null rather than 0, ObjectFactory maps DBNull to
		/// null for it, and Unmarshal fills it through the int? overload.
		/// </summary>
		private int? m_base_of_data = null;
		/// <summary>
		/// image_base and the four stack and heap sizes are long, so values wider than 32 bits fit;
		/// they bind as DbType.Int64.
		/// </summary>
		private long m_image_base = (long)0;
		private int m_section_alignment = (int)0;
		private int m_file_alignment = (int)0;
		private short m_major_operating_system_version = (short)0;
		private short m_minor_operating_system_version = (short)0;
		private short m_major_image_version = (short)0;
		private short m_minor_image_version = (short)0;
		private short m_major_subsystem_version = (short)0;
		private short m_minor_subsystem_version = (short)0;
		private int m_win32_version_value = (int)0;
		private int m_size_of_image = (int)0;
		private int m_size_of_headers = (int)0;
		private int m_checksum = (int)0;
		private short m_subsystem = (short)0;
		private short m_dll_characteristics = (short)0;
		private long m_size_of_stack_reserve = (long)0;
		private long m_size_of_stack_commit = (long)0;
		private long m_size_of_heap_reserve = (long)0;
		private long m_size_of_heap_commit = (long)0;
		private int m_loader_flags = (int)0;
		private int m_number_of_rva_and_sizes = (int)0;

		#endregion

		#region Public Properties
		/// <summary>
		/// Each setter stores the value and then calls SetProp with the property's own name as a
		/// string; when renaming a property, keep that string equal to the new name.
		/// </summary>
		[SqlField]
		public int nt_header_id
		{
			get { return m_nt_header_id; }
			set { m_nt_header_id = value; SetProp("nt_header_id"); }
		}

		[SqlField]
		public int fileinfo_id
		{
			get { return m_fileinfo_id; }
			set { m_fileinfo_id = value; SetProp("fileinfo_id"); }
		}

		[SqlField]
		public int signature
		{
			get { return m_signature; }
			set { m_signature = value; SetProp("signature"); }
		}

		[SqlField]
		public short machine
		{
			get { return m_machine; }
			set { m_machine = value; SetProp("machine"); }
		}

		[SqlField]
		public short number_of_sections
		{
			get { return m_number_of_sections; }
			set { m_number_of_sections = value; SetProp("number_of_sections"); }
		}

		[SqlField]
		public int time_date_stamp
		{
			get { return m_time_date_stamp; }
			set { m_time_date_stamp = value; SetProp("time_date_stamp"); }
		}

		[SqlField]
		public int pointer_to_symbol_table
		{
			get { return m_pointer_to_symbol_table; }
			set { m_pointer_to_symbol_table = value; SetProp("pointer_to_symbol_table"); }
		}

		[SqlField]
		public int number_of_symbols
		{
			get { return m_number_of_symbols; }
			set { m_number_of_symbols = value; SetProp("number_of_symbols"); }
		}

		[SqlField]
		public short size_of_optional_header
		{
			get { return m_size_of_optional_header; }
			set { m_size_of_optional_header = value; SetProp("size_of_optional_header"); }
		}

		[SqlField]
		public short characteristics
		{
			get { return m_characteristics; }
			set { m_characteristics = value; SetProp("characteristics"); }
		}

		[SqlField]
		public short magic
		{
			get { return m_magic; }
			set { m_magic = value; SetProp("magic"); }
		}

		[SqlField]
		public byte major_linker_version
		{
			get { return m_major_linker_version; }
			set { m_major_linker_version = value; SetProp("major_linker_version"); }
		}

		[SqlField]
		public byte minor_linker_version
		{
			get { return m_minor_linker_version; }
			set { m_minor_linker_version = value; SetProp("minor_linker_version"); }
		}

		[SqlField]
		public int size_of_code
		{
			get { return m_size_of_code; }
			set { m_size_of_code = value; SetProp("size_of_code"); }
		}

		[SqlField]
		public int size_of_initialized_data
		{
			get { return m_size_of_initialized_data; }
			set { m_size_of_initialized_data = value; SetProp("size_of_initialized_data"); }
		}

		[SqlField]
		public int size_of_uninitialized_data
		{
			get { return m_size_of_uninitialized_data; }
			set { m_size_of_uninitialized_data = value; SetProp("size_of_uninitialized_data"); }
		}

		[SqlField]
		public int address_of_entry_point
		{
			get { return m_address_of_entry_point; }
			set { m_address_of_entry_point = value; SetProp("address_of_entry_point"); }
		}

		[SqlField]
		public int base_of_code
		{
			get { return m_base_of_code; }
			set { m_base_of_code = value; SetProp("base_of_code"); }
		}

		[SqlField]
		public int? base_of_data
		{
			get { return m_base_of_data; }
			// Null is accepted here, unlike every other column, and passes on to SetProp the same
			// way as a value.
			set { m_base_of_data = value; SetProp("base_of_data"); }
		}

		[SqlField]
		public long image_base
		{
			get { return m_image_base; }
			set { m_image_base = value; SetProp("image_base"); }
		}

		[SqlField]
		public int section_alignment
		{
			get { return m_section_alignment; }
			set { m_section_alignment = value; SetProp("section_alignment"); }
		}

		[SqlField]
		public int file_alignment
		{
			get { return m_file_alignment; }
			set { m_file_alignment = value; SetProp("file_alignment"); }
		}

		[SqlField]
		public short major_operating_system_version
		{
			get { return m_major_operating_system_version; }
			set { m_major_operating_system_version = value; SetProp("major_operating_system_version"); }
		}

		[SqlField]
		public short minor_operating_system_version
		{
			get { return m_minor_operating_system_version; }
			set { m_minor_operating_system_version = value; SetProp("minor_operating_system_version"); }
		}

		[SqlField]
		public short major_image_version
		{
			get { return m_major_image_version; }
			set { m_major_image_version = value; SetProp("major_image_version"); }
		}

		[SqlField]
		public short minor_image_version
		{
			get { return m_minor_image_version; }
			set { m_minor_image_version = value; SetProp("minor_image_version"); }
		}

		[SqlField]
		public short major_subsystem_version
		{
			get { return m_major_subsystem_version; }
			set { m_major_subsystem_version = value; SetProp("major_subsystem_version"); }
		}

		[SqlField]
		public short minor_subsystem_version
		{
			get { return m_minor_subsystem_version; }
			set { m_minor_subsystem_version = value; SetProp("minor_subsystem_version"); }
		}

		[SqlField]
		public int win32_version_value
		{
			get { return m_win32_version_value; }
			set { m_win32_version_value = value; SetProp("win32_version_value"); }
		}

		[SqlField]
		public int size_of_image
		{
			get { return m_size_of_image; }
			set { m_size_of_image = value; SetProp("size_of_image"); }
		}

		[SqlField]
		public int size_of_headers
		{
			get { return m_size_of_headers; }
			set { m_size_of_headers = value; SetProp("size_of_headers"); }
		}

		[SqlField]
		public int checksum
		{
			get { return m_checksum; }
			set { m_checksum = value; SetProp("checksum"); }
		}

		[SqlField]
		public short subsystem
		{
			get { return m_subsystem; }
			set { m_subsystem = value; SetProp("subsystem"); }
		}

		[SqlField]
		public short dll_characteristics
		{
			get { return m_dll_characteristics; }
			set { m_dll_characteristics = value; SetProp("dll_characteristics"); }
		}

		[SqlField]
		public long size_of_stack_reserve
		{
			get { return m_size_of_stack_reserve; }
			set { m_size_of_stack_reserve = value; SetProp("size_of_stack_reserve"); }
		}

		[SqlField]
		public long size_of_stack_commit
		{
			get { return m_size_of_stack_commit; }
			set { m_size_of_stack_commit = value; SetProp("size_of_stack_commit"); }
		}

		[SqlField]
		public long size_of_heap_reserve
		{
			get { return m_size_of_heap_reserve; }
			set { m_size_of_heap_reserve = value; SetProp("size_of_heap_reserve"); }
		}

		[SqlField]
		public long size_of_heap_commit
		{
			get { return m_size_of_heap_commit; }
			set { m_size_of_heap_commit = value; SetProp("size_of_heap_commit"); }
		}

		[SqlField]
		public int loader_flags
		{
			get { return m_loader_flags; }
			set { m_loader_flags = value; SetProp("loader_flags"); }
		}

		[SqlField]
		public int number_of_rva_and_sizes
		{
			get { return m_number_of_rva_and_sizes; }
			set { m_number_of_rva_and_sizes = value; SetProp("number_of_rva_and_sizes"); }
		}

		#endregion

	#region public static methods
		//--------------------------------------------------------------------------------------
		/// <summary>
		/// Used to get the build hash for this table
		/// </summary>
		//--------------------------------------------------------------------------------------
		public static string Hash(Transaction aTran)
		{
			// Prepares the command on the transaction, and the next lines set text and type on
			// aTran.Cmd; RetrieveAll instead assigns a fresh command from ProviderFactory itself.
			aTran.CreateCommand();
			// BINARY_CHECKSUM(*) yields one int per row, which is widened to BIGINT and scaled by
			// 0x10000 (65536) before AVG, so the integer average keeps a fraction. Rows with
			// checksums 1 and 2 give (65536 + 131072) / 2 = 98304, which is 1.5 x 65536, where
			// averaging the raw values would give 1. WITH (nolock) reads without shared locks, so
			// rows from uncommitted work can be counted.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_nt_header] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			// The scalar is one NVARCHAR value, or NULL when the table has no rows, because AVG
			// over an empty set is NULL.
			object val = aTran.Cmd.ExecuteScalar();
			// An empty table yields DBNull, which is reported as the text "null" so callers
			// receive a string rather than DBNull.
			if (DBNull.Value == val)
			{
				return("null");
			}
			// The cast succeeds because the query casts its result to NVARCHAR(32), which comes
			// back as a string.
			return((string)val);
		}
	#endregion

	#region Protected Methods
		//--------------------------------------------------------------------------------------
		/// <summary>
		/// A factory method to produce an asm_nt_header entity object
		/// </summary>
		/// <param name="aValues">an array of value objects</param>
		/// <returns>(asm_nt_header) entity object</returns>
		//--------------------------------------------------------------------------------------
		protected static asm_nt_header ObjectFactory(object[] aValues)
		{
			// Builds the entity from a positional array whose slots 0 to 39 follow the column
			// order. Each cast unboxes, so the boxed value must be exactly the CLR type named: an
			// Int64 in a slot cast to (int) throws InvalidCastException rather than converting.
			// Values go through the public setters, so SetProp runs once per column, 40 times per
			// object.
			asm_nt_header result = new asm_nt_header();
			// A DBNull in any slot other than 18 makes its cast throw, since none of those casts
			// accepts a database null.
			result.nt_header_id = (int)aValues[0];
			result.fileinfo_id = (int)aValues[1];
			result.signature = (int)aValues[2];
			result.machine = (short)aValues[3];
			result.number_of_sections = (short)aValues[4];
			result.time_date_stamp = (int)aValues[5];
			result.pointer_to_symbol_table = (int)aValues[6];
			result.number_of_symbols = (int)aValues[7];
			result.size_of_optional_header = (short)aValues[8];
			result.characteristics = (short)aValues[9];
			result.magic = (short)aValues[10];
			result.major_linker_version = (byte)aValues[11];
			result.minor_linker_version = (byte)aValues[12];
			result.size_of_code = (int)aValues[13];
			result.size_of_initialized_data = (int)aValues[14];
			result.size_of_uninitialized_data = (int)aValues[15];
			result.address_of_entry_point = (int)aValues[16];
			result.base_of_code = (int)aValues[17];
			// Slot 18 is the one slot checked for DBNull: a database NULL becomes a null int?, and
			// any other value is unboxed as int.
			result.base_of_data = (aValues[18] != DBNull.Value) ? (int?)aValues[18] : null;
			result.image_base = (long)aValues[19];
			result.section_alignment = (int)aValues[20];
			result.file_alignment = (int)aValues[21];
			result.major_operating_system_version = (short)aValues[22];
			result.minor_operating_system_version = (short)aValues[23];
			result.major_image_version = (short)aValues[24];
			result.minor_image_version = (short)aValues[25];
			result.major_subsystem_version = (short)aValues[26];
			result.minor_subsystem_version = (short)aValues[27];
			result.win32_version_value = (int)aValues[28];
			result.size_of_image = (int)aValues[29];
			result.size_of_headers = (int)aValues[30];
			result.checksum = (int)aValues[31];
			result.subsystem = (short)aValues[32];
			result.dll_characteristics = (short)aValues[33];
			result.size_of_stack_reserve = (long)aValues[34];
			result.size_of_stack_commit = (long)aValues[35];
			result.size_of_heap_reserve = (long)aValues[36];
			result.size_of_heap_commit = (long)aValues[37];
			result.loader_flags = (int)aValues[38];
			result.number_of_rva_and_sizes = (int)aValues[39];
			return(result);
		}
		//--------------------------------------------------------------------------------------
		/// <summary>
		/// Binds parameter values in the sql script
		/// </summary>
		/// <param name="aTran">a transaction holding the command</param>
		//--------------------------------------------------------------------------------------
		protected static void BindParams(Transaction aTran)
		{
			// Declares the 40 named parameters with their DbType, and the third argument is 0 on
			// every call. The order lines up with positions 0 to 39 used by Marshal, so adding or
			// moving a column means changing this list, Marshal, ObjectFactory and Unmarshal
			// together.
			BindParam(aTran, "@nt_header_id", DbType.Int32, 0);
			BindParam(aTran, "@fileinfo_id", DbType.Int32, 0);
			BindParam(aTran, "@signature", DbType.Int32, 0);
			BindParam(aTran, "@machine", DbType.Int16, 0);
			BindParam(aTran, "@number_of_sections", DbType.Int16, 0);
			BindParam(aTran, "@time_date_stamp", DbType.Int32, 0);
			BindParam(aTran, "@pointer_to_symbol_table", DbType.Int32, 0);
			BindParam(aTran, "@number_of_symbols", DbType.Int32, 0);
			BindParam(aTran, "@size_of_optional_header", DbType.Int16, 0);
			BindParam(aTran, "@characteristics", DbType.Int16, 0);
			BindParam(aTran, "@magic", DbType.Int16, 0);
			BindParam(aTran, "@major_linker_version", DbType.Byte, 0);
			BindParam(aTran, "@minor_linker_version", DbType.Byte, 0);
			BindParam(aTran, "@size_of_code", DbType.Int32, 0);
			BindParam(aTran, "@size_of_initialized_data", DbType.Int32, 0);
			BindParam(aTran, "@size_of_uninitialized_data", DbType.Int32, 0);
			BindParam(aTran, "@address_of_entry_point", DbType.Int32, 0);
			BindParam(aTran, "@base_of_code", DbType.Int32, 0);
			// Declared as Int32 like the other int columns; its nullable value reaches the command
			// through the int? overload in Marshal.
			BindParam(aTran, "@base_of_data", DbType.Int32, 0);
			BindParam(aTran, "@image_base", DbType.Int64, 0);
			BindParam(aTran, "@section_alignment", DbType.Int32, 0);
			BindParam(aTran, "@file_alignment", DbType.Int32, 0);
			BindParam(aTran, "@major_operating_system_version", DbType.Int16, 0);
			BindParam(aTran, "@minor_operating_system_version", DbType.Int16, 0);
			BindParam(aTran, "@major_image_version", DbType.Int16, 0);
			BindParam(aTran, "@minor_image_version", DbType.Int16, 0);
			BindParam(aTran, "@major_subsystem_version", DbType.Int16, 0);
			BindParam(aTran, "@minor_subsystem_version", DbType.Int16, 0);
			BindParam(aTran, "@win32_version_value", DbType.Int32, 0);
			BindParam(aTran, "@size_of_image", DbType.Int32, 0);
			BindParam(aTran, "@size_of_headers", DbType.Int32, 0);
			BindParam(aTran, "@checksum", DbType.Int32, 0);
			BindParam(aTran, "@subsystem", DbType.Int16, 0);
			BindParam(aTran, "@dll_characteristics", DbType.Int16, 0);
			BindParam(aTran, "@size_of_stack_reserve", DbType.Int64, 0);
			BindParam(aTran, "@size_of_stack_commit", DbType.Int64, 0);
			BindParam(aTran, "@size_of_heap_reserve", DbType.Int64, 0);
			BindParam(aTran, "@size_of_heap_commit", DbType.Int64, 0);
			BindParam(aTran, "@loader_flags", DbType.Int32, 0);
			BindParam(aTran, "@number_of_rva_and_sizes", DbType.Int32, 0);
		}

		//--------------------------------------------------------------------------------------
		/// <summary>
		/// Marshals data from the object into the respective parameters of the supplied command object
		/// </summary>
		/// <param name="aTran">a transaction holding the command</param>
		//--------------------------------------------------------------------------------------
		protected override void Marshal(Transaction aTran)
		{
			// Copies each property into the command by position, using the same slot numbers as
			// ObjectFactory and Unmarshal, so index 18 receives base_of_data and the rest follow
			// field order. Values are read through the getters, so nothing here calls SetProp.
			base.Marshal(aTran, 0, nt_header_id);
			base.Marshal(aTran, 1, fileinfo_id);
			base.Marshal(aTran, 2, signature);
			base.Marshal(aTran, 3, machine);
			base.Marshal(aTran, 4, number_of_sections);
			base.Marshal(aTran, 5, time_date_stamp);
			base.Marshal(aTran, 6, pointer_to_symbol_table);
			base.Marshal(aTran, 7, number_of_symbols);
			base.Marshal(aTran, 8, size_of_optional_header);
			base.Marshal(aTran, 9, characteristics);
			base.Marshal(aTran, 10, magic);
			base.Marshal(aTran, 11, major_linker_version);
			base.Marshal(aTran, 12, minor_linker_version);
			base.Marshal(aTran, 13, size_of_code);
			base.Marshal(aTran, 14, size_of_initialized_data);
			base.Marshal(aTran, 15, size_of_uninitialized_data);
			base.Marshal(aTran, 16, address_of_entry_point);
			base.Marshal(aTran, 17, base_of_code);
			// The int? overload is chosen here, for the only nullable value passed.
			base.Marshal(aTran, 18, base_of_data);
			base.Marshal(aTran, 19, image_base);
			base.Marshal(aTran, 20, section_alignment);
			base.Marshal(aTran, 21, file_alignment);
			base.Marshal(aTran, 22, major_operating_system_version);
			base.Marshal(aTran, 23, minor_operating_system_version);
			base.Marshal(aTran, 24, major_image_version);
			base.Marshal(aTran, 25, minor_image_version);
			base.Marshal(aTran, 26, major_subsystem_version);
			base.Marshal(aTran, 27, minor_subsystem_version);
			base.Marshal(aTran, 28, win32_version_value);
			base.Marshal(aTran, 29, size_of_image);
			base.Marshal(aTran, 30, size_of_headers);
			base.Marshal(aTran, 31, checksum);
			base.Marshal(aTran, 32, subsystem);
			base.Marshal(aTran, 33, dll_characteristics);
			base.Marshal(aTran, 34, size_of_stack_reserve);
			base.Marshal(aTran, 35, size_of_stack_commit);
			base.Marshal(aTran, 36, size_of_heap_reserve);
			base.Marshal(aTran, 37, size_of_heap_commit);
			base.Marshal(aTran, 38, loader_flags);
			base.Marshal(aTran, 39, number_of_rva_and_sizes);
		}

		//--------------------------------------------------------------------------------------
		/// <summary>
		/// Unmarshals data from the database into the properties of the entity object
		/// </summary>
		/// <param name="aTran">a transaction holding the command</param>
		//--------------------------------------------------------------------------------------
		protected override void Unmarshal(Transaction aTran)
		{
			// Reads columns by ordinal into the backing fields through ref, bypassing the setters,
			// so unlike ObjectFactory no SetProp call is made for a row loaded this way. Each
			// field's type picks the base overload, so a change to a column's type needs the
			// matching field type changed too.
			base.Unmarshal(aTran, ref this.m_nt_header_id, 0);
			base.Unmarshal(aTran, ref this.m_fileinfo_id, 1);
			base.Unmarshal(aTran, ref this.m_signature, 2);
			base.Unmarshal(aTran, ref this.m_machine, 3);
			base.Unmarshal(aTran, ref this.m_number_of_sections, 4);
			base.Unmarshal(aTran, ref this.m_time_date_stamp, 5);
			base.Unmarshal(aTran, ref this.m_pointer_to_symbol_table, 6);
			base.Unmarshal(aTran, ref this.m_number_of_symbols, 7);
			base.Unmarshal(aTran, ref this.m_size_of_optional_header, 8);
			base.Unmarshal(aTran, ref this.m_characteristics, 9);
			base.Unmarshal(aTran, ref this.m_magic, 10);
			base.Unmarshal(aTran, ref this.m_major_linker_version, 11);
			base.Unmarshal(aTran, ref this.m_minor_linker_version, 12);
			base.Unmarshal(aTran, ref this.m_size_of_code, 13);
			base.Unmarshal(aTran, ref this.m_size_of_initialized_data, 14);
			base.Unmarshal(aTran, ref this.m_size_of_uninitialized_data, 15);
			base.Unmarshal(aTran, ref this.m_address_of_entry_point, 16);
			base.Unmarshal(aTran, ref this.m_base_of_code, 17);
			// The int? field takes the nullable overload, the one place here where a database NULL
			// can be stored as null.
			base.Unmarshal(aTran, ref this.m_base_of_data, 18);
			base.Unmarshal(aTran, ref this.m_image_base, 19);
			base.Unmarshal(aTran, ref this.m_section_alignment, 20);
			base.Unmarshal(aTran, ref this.m_file_alignment, 21);
			base.Unmarshal(aTran, ref this.m_major_operating_system_version, 22);
			base.Unmarshal(aTran, ref this.m_minor_operating_system_version, 23);
			base.Unmarshal(aTran, ref this.m_major_image_version, 24);
			base.Unmarshal(aTran, ref this.m_minor_image_version, 25);
			base.Unmarshal(aTran, ref this.m_major_subsystem_version, 26);
			base.Unmarshal(aTran, ref this.m_minor_subsystem_version, 27);
			base.Unmarshal(aTran, ref this.m_win32_version_value, 28);
			base.Unmarshal(aTran, ref this.m_size_of_image, 29);
			base.Unmarshal(aTran, ref this.m_size_of_headers, 30);
			base.Unmarshal(aTran, ref this.m_checksum, 31);
			base.Unmarshal(aTran, ref this.m_subsystem, 32);
			base.Unmarshal(aTran, ref this.m_dll_characteristics, 33);
			base.Unmarshal(aTran, ref this.m_size_of_stack_reserve, 34);
			base.Unmarshal(aTran, ref this.m_size_of_stack_commit, 35);
			base.Unmarshal(aTran, ref this.m_size_of_heap_reserve, 36);
			base.Unmarshal(aTran, ref this.m_size_of_heap_commit, 37);
			base.Unmarshal(aTran, ref this.m_loader_flags, 38);
			base.Unmarshal(aTran, ref this.m_number_of_rva_and_sizes, 39);
		}
	#endregion

	#region public static methods
		//----------------------------------------------------------------------------------
		/// <summary>
		///  Retrieve all asm_nt_header[s]
		/// </summary>
		///
		/// <returns>
		///  all asm_nt_header object[s]
		/// </returns>
		//----------------------------------------------------------------------------------
		public static asm_nt_header[] RetrieveAll(Transaction aTran)
		{
			// Starts from a new command from the transaction's provider factory rather than
			// reusing whatever aTran.Cmd held.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			// The SQL text is looked up at run time from the Namespace and RetrieveAllSQL values
			// set in the static constructor; calling this static method runs that constructor
			// first, so both are set by now.
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			// ExecuteAndConstructArray runs the prepared command and returns the result as an
			// asm_nt_header array; how each row is mapped onto the 40 positions is handled in the
			// base class.
			return(asm_nt_header.ExecuteAndConstructArray(aTran));
		}
	#endregion
		
	} //End of class

} //End of namespace
