/*
 * Maps rows of the dbo.msi_feature table to objects with ten columns: the integer feature_id used
 * as key_id, application_id, five strings that may be null, and three nullable integers (display,
 * level, attributes). Every column keeps the same position, 0 to 9, in ObjectFactory, BindParams,
 * Marshal and Unmarshal, so the four must change together. The static constructor fills the
 * Entity<msi_feature> script slots that RetrieveAll reads to fetch every row. Hash reduces the
 * table to a single text fingerprint.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_feature : Entity<msi_feature> 
	{
		/** member variables **/
		private int m_feature_id;
		private int m_application_id;
		private string m_feature;
		private string m_feature_parent;
		private string m_title;
		private string m_description;
		/// <summary>
		/// The three int? fields start as null, so an instance that was never filled reports no
		/// value rather than 0.
		/// </summary>
		private int? m_display = null;
		private int? m_level = null;
		private string m_directory_;
		private int? m_attributes = null;

		/** primary key wrapper **/
		public override int key_id { get { return feature_id; } set { feature_id = value; } }

		/** public properites **/
		[SqlField]
		public int feature_id { get { return m_feature_id; } set { m_feature_id = value; SetProp("feature_id"); } }
		[SqlField]
		public int application_id { get { return m_application_id; } set { m_application_id = value; SetProp("application_id"); } }
		[SqlField]
		public string feature { get { return m_feature; } set { m_feature = value; SetProp("feature"); } }
		[SqlField]
		public string feature_parent { get { return m_feature_parent; } set { m_feature_parent = value; SetProp("feature_parent"); } }
		[SqlField]
		public string title { get { return m_title; } set { m_title = value; SetProp("title"); } }
		[SqlField]
		public string description { get { return m_description; } set { m_description = value; SetProp("description"); } }
		[SqlField]
		public int? display { get { return m_display; } set { m_display = value; SetProp("display"); } }
		[SqlField]
		public int? level { get { return m_level; } set { m_level = value; SetProp("level"); } }
		[SqlField]
		public string directory_ { get { return m_directory_; } set { m_directory_ = value; SetProp("directory_"); } }
		[SqlField]
		public int? attributes { get { return m_attributes; } set { m_attributes = value; SetProp("attributes"); } }

		/** public methods **/
		public msi_feature() : base() { }
		/// <summary>
		/// The SQL computes AVG(CAST(BINARY_CHECKSUM(*) AS BIGINT) * 65536) over all rows. A single
		/// row with checksum -2 yields -131072, and the result is cast to NVARCHAR(32) so it reads
		/// back as a string. The nolock hint lets the read proceed without shared locks, so it may
		/// see uncommitted changes.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand() ;
			string		lSQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_feature] WITH (nolock)" ;
			aTran.Cmd.CommandText	= lSQL;
			aTran.Cmd.CommandType	= CommandType.Text ;
			object        lObj = aTran.Cmd.ExecuteScalar() ;
			// An empty table makes AVG return NULL, seen as DBNull, and the method answers with
			// the text "null".
			if (DBNull.Value == lObj) 
			{
				return "null" ;
			}
			return (string) lObj ;
		}

		/** helper methods **/
		protected static msi_feature ObjectFactory(object[] aValues)
		{
			// Positions 0 and 1 are unboxed directly to int and must hold values. Every other
			// position maps DBNull to null.
			msi_feature lmsi_feature = new msi_feature();
			lmsi_feature.feature_id = (int)aValues[0];
			lmsi_feature.application_id = (int)aValues[1];
			lmsi_feature.feature = (aValues[2] == DBNull.Value) ? null : (string)aValues[2];
			lmsi_feature.feature_parent = (aValues[3] == DBNull.Value) ? null : (string)aValues[3];
			lmsi_feature.title = (aValues[4] == DBNull.Value) ? null : (string)aValues[4];
			lmsi_feature.description = (aValues[5] == DBNull.Value) ? null : (string)aValues[5];
			// The (int?) cast gives both branches of the conditional a common type. Without it,
			// null and int have no common type and the line would not compile.
			lmsi_feature.display = (aValues[6] == DBNull.Value) ? (int?) null : (int)aValues[6];
			lmsi_feature.level = (aValues[7] == DBNull.Value) ? (int?) null : (int)aValues[7];
			lmsi_feature.directory_ = (aValues[8] == DBNull.Value) ? null : (string)aValues[8];
			lmsi_feature.attributes = (aValues[9] == DBNull.Value) ? (int?) null : (int)aValues[9];
			return lmsi_feature;
		}

		protected static void BindParams(Transaction aTran)
		{
			// The parameter order mirrors the column positions used below. Int32 entries carry
			// size 0, and string sizes are 512 except description at 1024.
			BindParam(aTran, "@feature_id", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			BindParam(aTran, "@feature", DbType.String, 512);
			BindParam(aTran, "@feature_parent", DbType.String, 512);
			BindParam(aTran, "@title", DbType.String, 512);
			BindParam(aTran, "@description", DbType.String, 1024);
			BindParam(aTran, "@display", DbType.Int32, 0);
			BindParam(aTran, "@level", DbType.Int32, 0);
			BindParam(aTran, "@directory_", DbType.String, 512);
			BindParam(aTran, "@attributes", DbType.Int32, 0);
		}

		protected override void Marshal(Transaction aTran)
		{
			// display, level and attributes are passed as int?, so a missing value travels as null
			// instead of 0.
			Marshal(aTran, 0, feature_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, feature);
			Marshal(aTran, 3, feature_parent);
			Marshal(aTran, 4, title);
			Marshal(aTran, 5, description);
			Marshal(aTran, 6, display);
			Marshal(aTran, 7, level);
			Marshal(aTran, 8, directory_);
			Marshal(aTran, 9, attributes);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			// Each ref writes directly into a backing field and so bypasses SetProp, unlike
			// ObjectFactory, which assigns through the properties.
			Unmarshal(aTran, ref m_feature_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_feature, 2);
			Unmarshal(aTran, ref m_feature_parent, 3);
			Unmarshal(aTran, ref m_title, 4);
			Unmarshal(aTran, ref m_description, 5);
			Unmarshal(aTran, ref m_display, 6);
			Unmarshal(aTran, ref m_level, 7);
			Unmarshal(aTran, ref m_directory_, 8);
			Unmarshal(aTran, ref m_attributes, 9);
		}

		public static msi_feature[] RetrieveAll(Transaction aTran)
		{
			// The script text is looked up by Namespace and the RetrieveAllSQL id, and the command
			// comes from the provider factory. ExecuteAndConstructArray then runs the command and
			// builds the result array.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<msi_feature>.Namespace, Entity<msi_feature>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

		static msi_feature()
		{
			// These ids land in static slots belonging only to the closed type
			// Entity<msi_feature>. The runtime sets them once, before the type is first used.
			Entity<msi_feature>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<msi_feature>.CreateSQL = 12976385;
			Entity<msi_feature>.RetrieveSQL = 12976641;
			Entity<msi_feature>.RetrieveAllSQL = 12976897;
			Entity<msi_feature>.RetrieveByValAndSQL = 12976898;
			Entity<msi_feature>.RetrieveByValOrSQL = 12976899;
			Entity<msi_feature>.UpdateSQL = 12977153;
			Entity<msi_feature>.DeleteSQL = 12977409;
		}

	}
}
