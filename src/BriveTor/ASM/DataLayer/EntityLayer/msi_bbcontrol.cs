/*
 * Maps rows of the msi_bbcontrol table, eleven columns of ids, names, type, geometry and text, to
 * objects, and adds a table fingerprint and a full read. The static constructor registers script
 * ids resolved through SqlScripts.Singleton. ObjectFactory, BindParams, Marshal and Unmarshal each
 * walk the same column order 0 to 10. A column change must keep all four in step, or values land
 * in the wrong parameter or field.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using DbType = System.Data.DbType;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_bbcontrol : Entity<msi_bbcontrol>
	{
		/// <summary>
		/// Each id selects a script under Namespace; only RetrieveAllSQL is read in this file, by
		/// RetrieveAll.
		/// </summary>
		static msi_bbcontrol()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 11337985;
			RetrieveSQL = 11338241;
			RetrieveAllSQL = 11338497;
			RetrieveByValAndSQL = 11338498;
			RetrieveByValOrSQL = 11338499;
			UpdateSQL = 11338753;
			DeleteSQL = 11339009;
		}
        /// <summary>
        /// Aliases bbcontrol_id as the generic key; setting key_id goes through the property and so
        /// also calls SetProp.
        /// </summary>
        public override int key_id
        {
            get { return bbcontrol_id; }
            set { bbcontrol_id = value; }
        }
		// contructors
		public msi_bbcontrol() { }

		private int m_bbcontrol_id;
		private int m_application_id;
		private string m_billboard_;
		private string m_bbcontrol;
		private string m_type;
		/// <summary>
		/// The five geometry and attribute fields start as null rather than 0, so an object from
		/// the parameterless constructor has no position or size until one is assigned.
		/// </summary>
		private int? m_x = default(int?);
		private int? m_y = default(int?);
		private int? m_width = default(int?);
		private int? m_height = default(int?);
		private int? m_attributes = default(int?);
		private string m_text;
		[SqlField]
		public int bbcontrol_id { get { return m_bbcontrol_id; } set { m_bbcontrol_id = value; SetProp("bbcontrol_id");} }
		[SqlField]
		public int application_id { get { return m_application_id; } set { m_application_id = value; SetProp("application_id");} }
		[SqlField]
		public string billboard_ { get { return m_billboard_; } set { m_billboard_ = value; SetProp("billboard_");} }
		[SqlField]
		public string bbcontrol { get { return m_bbcontrol; } set { m_bbcontrol = value; SetProp("bbcontrol");} }
		[SqlField]
		public string type { get { return m_type; } set { m_type = value; SetProp("type");} }
		[SqlField]
		public int? x { get { return m_x; } set { m_x = value; SetProp("x");} }
		[SqlField]
		public int? y { get { return m_y; } set { m_y = value; SetProp("y");} }
		[SqlField]
		public int? width { get { return m_width; } set { m_width = value; SetProp("width");} }
		[SqlField]
		public int? height { get { return m_height; } set { m_height = value; SetProp("height");} }
		[SqlField]
		public int? attributes { get { return m_attributes; } set { m_attributes = value; SetProp("attributes");} }
		[SqlField]
		public string text { get { return m_text; } set { m_text = value; SetProp("text");} }
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// The per-row checksum is widened, scaled by 65536 and averaged across rows; when
			// there are no rows, AVG yields NULL and the method returns the string "null".
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_bbcontrol] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == result) { return "null"; }
			return (string)result;
		}
		/// <summary>
		/// Reads eleven positional values and assigns them through the properties, so each
		/// assignment also calls SetProp. For example, {7, 1, DBNull, "Ok", "PushButton", 10,
		/// DBNull, ...} yields billboard_ null, x 10 and y null.
		/// </summary>
		protected static msi_bbcontrol ObjectFactory(object[] aValues)
		{
            msi_bbcontrol obj = new msi_bbcontrol();
            // Positions 0 and 1 are unboxed to int without a DBNull check, so a null key or
            // application id throws InvalidCastException.
            obj.bbcontrol_id = (int)aValues[0];
            obj.application_id = (int)aValues[1];
            obj.billboard_ =(DBNull.Value == aValues[2])?default(string):(string)aValues[2];
            obj.bbcontrol =(DBNull.Value == aValues[3])?default(string):(string)aValues[3];
            obj.type =(DBNull.Value == aValues[4])?default(string):(string)aValues[4];
            // A DBNull coordinate stays null, while a present value must be a boxed int exactly,
            // because unboxing a long or short to int throws.
            obj.x =(DBNull.Value == aValues[5])?default(int?):(int)aValues[5];
            obj.y =(DBNull.Value == aValues[6])?default(int?):(int)aValues[6];
            obj.width =(DBNull.Value == aValues[7])?default(int?):(int)aValues[7];
            obj.height =(DBNull.Value == aValues[8])?default(int?):(int)aValues[8];
            obj.attributes =(DBNull.Value == aValues[9])?default(int?):(int)aValues[9];
            obj.text =(DBNull.Value == aValues[10])?default(string):(string)aValues[10];
			return obj;
		}
		protected static void BindParams(Transaction aTran)
		{
			// Declares eleven parameters in the order Marshal fills them by index; string
			// parameters are sized 512 and integer ones 0.
			EntityBase.BindParam(aTran, "@bbcontrol_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@billboard_", DbType.String, 512);
			EntityBase.BindParam(aTran, "@bbcontrol", DbType.String, 512);
			EntityBase.BindParam(aTran, "@type", DbType.String, 512);
			EntityBase.BindParam(aTran, "@x", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@y", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@width", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@height", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@attributes", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@text", DbType.String, 512);
		}
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, bbcontrol_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, billboard_);
			Marshal(aTran, 3, bbcontrol);
			Marshal(aTran, 4, type);
			// Positions 5 to 9 line up with @x through @attributes in BindParams, so their order
			// here must not drift from that list.
			Marshal(aTran, 5, x);
			Marshal(aTran, 6, y);
			Marshal(aTran, 7, width);
			Marshal(aTran, 8, height);
			Marshal(aTran, 9, attributes);
			Marshal(aTran, 10, text);
		}
		protected override void Unmarshal(Transaction aTran)
		{
			// Fills the backing fields directly, bypassing the property setters and their SetProp
			// calls.
			Unmarshal(aTran, ref m_bbcontrol_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_billboard_, 2);
			Unmarshal(aTran, ref m_bbcontrol, 3);
			Unmarshal(aTran, ref m_type, 4);
			Unmarshal(aTran, ref m_x, 5);
			Unmarshal(aTran, ref m_y, 6);
			Unmarshal(aTran, ref m_width, 7);
			Unmarshal(aTran, ref m_height, 8);
			Unmarshal(aTran, ref m_attributes, 9);
			Unmarshal(aTran, ref m_text, 10);
		}
		public static msi_bbcontrol[] RetrieveAll(Transaction aTran)
		{
			// Replaces aTran.Cmd with a fresh command from the provider factory before setting the
			// script text, then hands it to ExecuteAndConstructArray for all rows.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
	} // public class msi_bbcontrol
} // namespace BriveTor.ASM.DataLayer.EntityLayer
