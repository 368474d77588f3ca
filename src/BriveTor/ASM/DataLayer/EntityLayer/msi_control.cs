/*
 * Maps rows of the msi_control table to objects with two integer ids, six string columns and five
 * optional integers for x, y, width, height and attributes. Its pattern is the same as the other
 * entity classes here. The static constructor gives Entity<msi_control> its namespace and script
 * ids. RetrieveAll fetches a script by those ids and hands the command to
 * ExecuteAndConstructArray. ObjectFactory, Unmarshal, Marshal and BindParams each walk the same
 * fourteen positions, 0 to 13, in one order. Any column change has to be made in all four, or the
 * values will land in the wrong fields.
 */
using System;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using BriveTor.ASM.DataLayer.BaseLayer;

	[Serializable()]
	public class msi_control : Entity<msi_control>
	{
		/// <summary>
		/// These ids are passed to SqlScripts.Singleton.GetSqlScript together with Namespace to
		/// look up query text. Only RetrieveAllSQL is used in this class; the others are read
		/// through the base class.
		/// </summary>
		static msi_control()
		{
			Entity<msi_control>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<msi_control>.CreateSQL = 12124417;
			Entity<msi_control>.RetrieveSQL = 12124673;
			Entity<msi_control>.RetrieveAllSQL = 12124929;
			Entity<msi_control>.RetrieveByValAndSQL = 12124930;
			Entity<msi_control>.RetrieveByValOrSQL = 12124931;
			Entity<msi_control>.UpdateSQL = 12125185;
			Entity<msi_control>.DeleteSQL = 12125441;
		}

		/// <summary>
		/// This exposes control_id as the generic key the base class works with. Setting it also
		/// calls SetProp("control_id").
		/// </summary>
		public override int key_id { get { return control_id; } set { control_id = value; } }

		#region Entity Properties
		private int m_control_id;
		[SqlField] public int control_id { get { return m_control_id; } set { m_control_id = value; SetProp("control_id"); } }

		private int m_application_id;
		[SqlField] public int application_id { get { return m_application_id; } set { m_application_id = value; SetProp("application_id"); } }

		private string m_dialog_;
		[SqlField] public string dialog_ { get { return m_dialog_; } set { m_dialog_ = value; SetProp("dialog_"); } }

		private string m_control;
		[SqlField] public string control { get { return m_control; } set { m_control = value; SetProp("control"); } }

		private string m_type;
		[SqlField] public string type { get { return m_type; } set { m_type = value; SetProp("type"); } }

		private Nullable<int> m_x = null;
		[SqlField] public Nullable<int> x { get { return m_x; } set { m_x = value; SetProp("x"); } }

		private Nullable<int> m_y = null;
		[SqlField] public Nullable<int> y { get { return m_y; } set { m_y = value; SetProp("y"); } }

		private Nullable<int> m_width = null;
		[SqlField] public Nullable<int> width { get { return m_width; } set { m_width = value; SetProp("width"); } }

		private Nullable<int> m_height = null;
		[SqlField] public Nullable<int> height { get { return m_height; } set { m_height = value; SetProp("height"); } }

		private Nullable<int> m_attributes = null;
		[SqlField] public Nullable<int> attributes { get { return m_attributes; } set { m_attributes = value; SetProp("attributes"); } }

		private string m_property;
		[SqlField] public string property { get { return m_property; } set { m_property = value; SetProp("property"); } }

		private string m_text;
		[SqlField] public string text { get { return m_text; } set { m_text = value; SetProp("text"); } }

		private string m_control_next;
		[SqlField] public string control_next { get { return m_control_next; } set { m_control_next = value; SetProp("control_next"); } }

		private string m_help;
		[SqlField] public string help { get { return m_help; } set { m_help = value; SetProp("help"); } }
		#endregion
		
		#region Construction
		public msi_control()
		{
		}
		#endregion
	
		#region Table Hash
		/// <summary>
		/// The result depends on every column of every row through BINARY_CHECKSUM(*), so it
		/// changes whenever the table's contents change in a way the checksum detects. The nolock
		/// hint reads uncommitted rows, and a table with no rows gives "null".
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			// The lines below use aTran.Cmd directly, so they rely on CreateCommand leaving a
			// usable command there.
			aTran.CreateCommand();
			string cmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_control] WITH (nolock)";
			aTran.Cmd.CommandText = cmd;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			Object ret = aTran.Cmd.ExecuteScalar();
			if (System.DBNull.Value == ret)
				return "null";
			return (string) ret;
		}
		#endregion
	
		#region Construct Object from data row
		/// <summary>
		/// aValues[i] must hold column i in the order shown; every assignment goes through a setter
		/// and calls SetProp.
		/// </summary>
		protected static new msi_control ObjectFactory(object[] aValues)
		{
			msi_control rec = new msi_control();
			rec.control_id = (int) aValues[0];
			rec.application_id = (int) aValues[1];
			rec.dialog_ = (aValues[2] == System.DBNull.Value) ? null : (string) aValues[2];
			rec.control = (aValues[3] == System.DBNull.Value) ? null : (string) aValues[3];
			rec.type = (aValues[4] == System.DBNull.Value) ? null : (string) aValues[4];
			// Unboxing a boxed int to int? succeeds, while DBNull becomes an empty Nullable<int>,
			// so x is null rather than 0 for a missing value.
			rec.x = (aValues[5] != System.DBNull.Value) ? (int?) aValues[5] : new Nullable<int>();
			rec.y = (aValues[6] != System.DBNull.Value) ? (int?) aValues[6] : new Nullable<int>();
			rec.width = (aValues[7] != System.DBNull.Value) ? (int?) aValues[7] : new Nullable<int>();
			rec.height = (aValues[8] != System.DBNull.Value) ? (int?) aValues[8] : new Nullable<int>();
			rec.attributes = (aValues[9] != System.DBNull.Value) ? (int?) aValues[9] : new Nullable<int>();
			rec.property = (aValues[10] == System.DBNull.Value) ? null : (string) aValues[10];
			rec.text = (aValues[11] == System.DBNull.Value) ? null : (string) aValues[11];
			rec.control_next = (aValues[12] == System.DBNull.Value) ? null : (string) aValues[12];
			rec.help = (aValues[13] == System.DBNull.Value) ? null : (string) aValues[13];
			return rec;
		}
		#endregion
	
		#region Parameter Binding
		/// <summary>
		/// Integer parameters are given size 0 and most strings 512. The order here follows the
		/// positions used by Marshal.
		/// </summary>
		protected static void BindParams( Transaction aTran )
		{
			BindParam(aTran, "@control_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@application_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@dialog_", System.Data.DbType.String, 512);
			BindParam(aTran, "@control", System.Data.DbType.String, 512);
			BindParam(aTran, "@type", System.Data.DbType.String, 512);
			BindParam(aTran, "@x", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@y", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@width", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@height", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@attributes", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@property", System.Data.DbType.String, 512);
			// text is the only parameter given Int32.MaxValue as its size, where the other strings
			// in this class use 512.
			BindParam(aTran, "@text", System.Data.DbType.String, System.Int32.MaxValue);
			BindParam(aTran, "@control_next", System.Data.DbType.String, 512);
			BindParam(aTran, "@help", System.Data.DbType.String, 512);
		}
		#endregion
	
		#region Data Marshaling
		/// <summary>
		/// Nullable values such as x and strings such as help may be null here, and the base
		/// Marshal receives them as they are.
		/// </summary>
		protected override void Marshal(Transaction aTran)
		{
			base.Marshal( aTran, 0, control_id);
			base.Marshal( aTran, 1, application_id);
			base.Marshal( aTran, 2, dialog_);
			base.Marshal( aTran, 3, control);
			base.Marshal( aTran, 4, type);
			base.Marshal( aTran, 5, x);
			base.Marshal( aTran, 6, y);
			base.Marshal( aTran, 7, width);
			base.Marshal( aTran, 8, height);
			base.Marshal( aTran, 9, attributes);
			base.Marshal( aTran, 10, property);
			base.Marshal( aTran, 11, text);
			base.Marshal( aTran, 12, control_next);
			base.Marshal( aTran, 13, help);
		}
		#endregion
	
		#region Data UnMarshaling
		/// <summary>
		/// Positions must match ObjectFactory, for example 11 for text and 13 for help. Fields are
		/// set without SetProp, unlike in ObjectFactory.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal( aTran, out m_control_id, 0);
			base.Unmarshal( aTran, out m_application_id, 1);
			base.Unmarshal( aTran, out m_dialog_, 2);
			base.Unmarshal( aTran, out m_control, 3);
			base.Unmarshal( aTran, out m_type, 4);
			base.Unmarshal( aTran, out m_x, 5);
			base.Unmarshal( aTran, out m_y, 6);
			base.Unmarshal( aTran, out m_width, 7);
			base.Unmarshal( aTran, out m_height, 8);
			base.Unmarshal( aTran, out m_attributes, 9);
			base.Unmarshal( aTran, out m_property, 10);
			base.Unmarshal( aTran, out m_text, 11);
			base.Unmarshal( aTran, out m_control_next, 12);
			base.Unmarshal( aTran, out m_help, 13);
		}
		#endregion
	
		#region Application dependent methods
		/// <summary>
		/// A fresh command from the provider factory replaces aTran.Cmd before the script text is
		/// set, so no earlier command text carries over.
		/// </summary>
		public static msi_control[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace,RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			
			return ExecuteAndConstructArray(aTran);
		}
		
		#endregion // Application dependent methods
	
	}
}
