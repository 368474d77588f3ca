/*
 * Maps rows of dbo.fin_fingerprint (product_id, files and regkeys counts, and two optional
 * application ids) to an entity with the same static script ids, positional binding and checksum
 * Hash as fin_file. RetrieveSimilar and GetPossibleFingerprints search for fingerprints whose
 * files and regkeys counts fall within about ten percent of given counts. Other methods look
 * fingerprints up by application, sticky application or product id. The rest run embedded SQL
 * scripts loaded as string resources. Their {PLACEHOLDER} tokens are replaced by integers or
 * quote-escaped text before the script runs on the caller's transaction Cmd.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity whose key_id reads and writes fingerprint_id.
	/// </summary>
	[Serializable]
	public class fin_fingerprint : Entity<fin_fingerprint>
	{

		// static constructors
		static fin_fingerprint ()
		{
			// Registers this entity's script ids in the shared BriveTor namespace, in the same
			// layout as fin_file but with its own numbers.
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 7995649;
			RetrieveSQL = 7995905;
			RetrieveAllSQL = 7996161;
			RetrieveByValAndSQL = 7996162;
			RetrieveByValOrSQL = 7996163;
			UpdateSQL = 7996417;
			DeleteSQL = 7996673;
		}

		// key_id property
		public override int key_id { get { return fingerprint_id; } set { fingerprint_id = value; } }

		// field fingerprint_id
		private int m_fingerprint_id;

		[SqlField]
		public int fingerprint_id
		{
			get { return m_fingerprint_id;  }
			set { m_fingerprint_id = value; SetProp("fingerprint_id"); }
		}

		// field product_id
		private int m_product_id;

		[SqlField]
		public int product_id
		{
			get { return m_product_id;  }
			set { m_product_id = value; SetProp("product_id"); }
		}

		// field files
		private int m_files;

		[SqlField]
		public int files
		{
			get { return m_files;  }
			set { m_files = value; SetProp("files"); }
		}

		// field regkeys
		private int m_regkeys;

		[SqlField]
		public int regkeys
		{
			get { return m_regkeys;  }
			set { m_regkeys = value; SetProp("regkeys"); }
		}

		// field application_id
		private int? m_application_id = null;

		/// <summary>
		/// application_id and sticky_application_id are the only nullable columns;
		/// FindByApplicationID treats both null and 0 as missing.
		/// </summary>
		[SqlField]
		public int? application_id
		{
			get { return m_application_id;  }
			set { m_application_id = value; SetProp("application_id"); }
		}

		// field sticky_application_id
		private int? m_sticky_application_id = null;

		[SqlField]
		public int? sticky_application_id
		{
			get { return m_sticky_application_id;  }
			set { m_sticky_application_id = value; SetProp("sticky_application_id"); }
		}

		// construction

		public fin_fingerprint () : base() {}

		// extended methods

		// call SQL and get a hash of records back

		static public string Hash (Transaction aTran)
		{
			aTran.CreateCommand();
			// Same checksum summary as fin_file.Hash but over dbo.fin_fingerprint; an empty table
			// reports "null".
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM "
			+ "[dbo].[fin_fingerprint] WITH (nolock)"
			;
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object hash = aTran.Cmd.ExecuteScalar();
			if ( System.DBNull.Value == hash )
			{
				return "null";
			}
			else
			{
				return ((string)hash);
			}
		}

		// object factory

		protected static fin_fingerprint ObjectFactory (object[] aValues)
		{
			// Columns 0 to 3 (fingerprint_id, product_id, files, regkeys) are cast straight to int
			// and throw InvalidCastException on DBNull. Only columns 4 and 5 map DBNull to a null
			// int?.
			fin_fingerprint obj = new fin_fingerprint();
			obj.fingerprint_id = (int)aValues[0];
			obj.product_id = (int)aValues[1];
			obj.files = (int)aValues[2];
			obj.regkeys = (int)aValues[3];
			obj.application_id = aValues[4] != System.DBNull.Value ? (int?)(int)aValues[4] : null;
			obj.sticky_application_id = aValues[5] != System.DBNull.Value ? (int?)(int)aValues[5] : null;
			return obj;
		}

		// data access helpers

		protected static void BindParams ( Transaction aTran )
		{
			// CreateSQL
			// RetrieveSQL
			BindParam(aTran, "@fingerprint_id", DbType.Int32, 0);
			// RetrieveAllSQL
			// RetrieveByValAndSQL
			// RetrieveByValOrSQL
			// UpdateSQL
			BindParam(aTran, "@product_id", DbType.Int32, 0);
			BindParam(aTran, "@files", DbType.Int32, 0);
			BindParam(aTran, "@regkeys", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			BindParam(aTran, "@sticky_application_id", DbType.Int32, 0);
			// DeleteSQL
		}

		/// <summary>
		/// Indexes 0 to 5 must keep the order in which BindParams adds the parameters.
		/// </summary>
		protected override void Marshal ( Transaction aTran )
		{
			// CreateSQL
			// RetrieveSQL
			Marshal(aTran, 0, fingerprint_id);
			// RetrieveAllSQL
			// RetrieveByValAndSQL
			// RetrieveByValOrSQL
			// UpdateSQL
			Marshal(aTran, 1, product_id);
			Marshal(aTran, 2, files);
			Marshal(aTran, 3, regkeys);
			Marshal(aTran, 4, application_id);
			Marshal(aTran, 5, sticky_application_id);
			// DeleteSQL
		}

		/// <summary>
		/// Writes the backing fields through ref by the same indexes, bypassing SetProp.
		/// </summary>
		protected override void Unmarshal ( Transaction aTran )
		{
			// CreateSQL
			// RetrieveSQL
			Unmarshal(aTran, ref m_fingerprint_id, 0);
			// RetrieveAllSQL
			// RetrieveByValAndSQL
			// RetrieveByValOrSQL
			// UpdateSQL
			Unmarshal(aTran, ref m_product_id, 1);
			Unmarshal(aTran, ref m_files, 2);
			Unmarshal(aTran, ref m_regkeys, 3);
			Unmarshal(aTran, ref m_application_id, 4);
			Unmarshal(aTran, ref m_sticky_application_id, 5);
			// DeleteSQL
		}

		public static fin_fingerprint[] RetrieveAll(Transaction aTran)
		{
			// Replaces Cmd with a new command from the provider factory before loading the
			// RetrieveAllSQL script.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;		
			return ExecuteAndConstructArray ( aTran );
		}

		/// <summary>
		/// The window is count ± count/10 in integer division. For files = 25 the margin is 2, so
		/// MIN_FILES is 23 and MAX_FILES is 27. Any count below 10 gives a zero margin, so min and
		/// max equal the count.
		/// </summary>
		public static fin_fingerprint[] RetrieveSimilar(Transaction aTran, int files, int regkeys)
		{
			aTran.CreateCommand();

			// add +/- 10% padding from the file and regkey counts to retrieve a "similar" set of fingerprints

			int filesMin = Math.Max(0, files - (files/10));
			// Math.Max only changes a negative bound: for files = -15 the margin is -1, giving -14
			// and -16, and both are clamped to 0.
			int filesMax = Math.Max(0, files + (files/10));
			int regkeysMin = Math.Max(0, regkeys - (regkeys/10));
			int regkeysMax = Math.Max(0, regkeys + (regkeys/10));

			// All values are ints formatted into the script text rather than bound as parameters,
			// and the exact counts also fill {FILES} and {REGKEYS}.
			string sTemplate = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.fin_fingerprint.similar.sql");
			sTemplate = sTemplate.Replace("{MIN_FILES}", filesMin.ToString());
			sTemplate = sTemplate.Replace("{MAX_FILES}", filesMax.ToString());
			sTemplate = sTemplate.Replace("{MIN_REGKEYS}", regkeysMin.ToString());
			sTemplate = sTemplate.Replace("{MAX_REGKEYS}", regkeysMax.ToString());
			sTemplate = sTemplate.Replace("{FILES}", files.ToString());
			sTemplate = sTemplate.Replace("{REGKEYS}", regkeys.ToString());
			aTran.Cmd.CommandText = sTemplate;
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

		/// <summary>
		/// Builds a search entity whose only assigned property is application_id, runs Lookup with
		/// it and copies all six fields of the first result into this instance. When nothing comes
		/// back, this instance keeps its previous values and no exception is raised, unlike
		/// RetrieveByStickyAppID.
		/// </summary>
		public void RetrieveByAppID(Transaction tran, int application_id)
		{
			fin_fingerprint search_fp = new fin_fingerprint();
			search_fp.application_id = application_id;

			fin_fingerprint[] retrieved_fp = search_fp.Lookup(tran);
			if (retrieved_fp.Length > 0)
			{
				this.fingerprint_id = retrieved_fp[0].fingerprint_id;
				this.product_id = retrieved_fp[0].product_id;
				this.application_id = retrieved_fp[0].application_id;
				this.sticky_application_id = retrieved_fp[0].sticky_application_id;
				this.files = retrieved_fp[0].files;
				this.regkeys = retrieved_fp[0].regkeys;
			}
		}

		public fin_fingerprint[] FindByApplicationID(Transaction tr)
		{
			// Zero is treated the same as null, so a default-constructed entity throws here
			// instead of querying.
			if (this.application_id == null || this.application_id == 0)
				throw new ArgumentException ("Please fill in the application_id");

			ClauseBuilder cb = new ClauseBuilder(this);
			// application_id.Value is read only after the null check above has passed.
			return this.LookupWhere(tr, cb.MakeClause("application_id", "=", this.application_id.Value));
		}

		/// <summary>
		/// A product_id of 0 counts as unset and throws ArgumentException before any query.
		/// </summary>
		public fin_fingerprint[] FindByProductID(Transaction tr)
		{
			if (this.product_id == 0)
				throw new ArgumentException ("Please fill in the product_id");

			ClauseBuilder cb = new ClauseBuilder(this);
			// Both clauses must hold, so fingerprints of this product with a NULL application_id
			// are left out.
			return this.LookupWhere(tr, ClauseOperator.AND(
				cb.MakeClause("product_id", "=", this.product_id),
				cb.MakeClause("application_id", "is not", "null")));
		}

		/// <summary>
		/// Same copy as RetrieveByAppID but keyed on sticky_application_id. An empty result raises
		/// EntityNotFound with the id in its message instead of leaving this instance unchanged.
		/// </summary>
		public void RetrieveByStickyAppID(Transaction tran, int sticky_application_id)
		{
			fin_fingerprint search_fp = new fin_fingerprint();
			search_fp.sticky_application_id = sticky_application_id;

			fin_fingerprint[] retrieved_fp = search_fp.Lookup(tran);
			if (retrieved_fp.Length > 0)
			{
				this.fingerprint_id = retrieved_fp[0].fingerprint_id;
				this.product_id = retrieved_fp[0].product_id;
				this.application_id = retrieved_fp[0].application_id;
				this.sticky_application_id = retrieved_fp[0].sticky_application_id;
				this.files = retrieved_fp[0].files;
				this.regkeys = retrieved_fp[0].regkeys;
			}
			else
			{
				throw new BriveTor.ASM.Common.Exceptions.EntityNotFound("Could not find fingerprint entity from sticky_application_id: " + sticky_application_id);

			}
		}

		// get all fingerprints
		public static DataTable GetAllFingerprints(Transaction tran)
		{
			// Returns an untyped DataTable whose columns are whatever the getall script selects,
			// not entity objects.
			string resource = BriveTor.ASM.Common.Resource.GetStringResource(
				"BriveTor.ASM.DataLayer.EntityLayer.extended.fin_fingerprint.getall.sql");
			return Entity<fin_fingerprint>.QueryTable(tran, resource);
		}


		/// <summary>
		/// Same DataTable query using the getunresolved script, which takes no values.
		/// </summary>
		public static DataTable GetUnresolvedFingerprints(Transaction tran)
		{
			string resource = BriveTor.ASM.Common.Resource.GetStringResource(
				"BriveTor.ASM.DataLayer.EntityLayer.extended.fin_fingerprint.getunresolved.sql");
			return Entity<fin_fingerprint>.QueryTable(tran, resource);
		}

		/// <summary>
		/// Computes the same ±10% files and regkeys window as RetrieveSimilar from the given
		/// fingerprint, but fills the getpossible script and returns a DataTable. A null
		/// unresolved_fingerprint throws NullReferenceException at the first read.
		/// </summary>
		public static DataTable GetPossibleFingerprints(Transaction tran, fin_fingerprint unresolved_fingerprint)
		{
			int filesMin = Math.Max(0, unresolved_fingerprint.files - (unresolved_fingerprint.files/10));
			int filesMax = Math.Max(0, unresolved_fingerprint.files + (unresolved_fingerprint.files/10));
			int regkeysMin = Math.Max(0, unresolved_fingerprint.regkeys - (unresolved_fingerprint.regkeys/10));
			int regkeysMax = Math.Max(0, unresolved_fingerprint.regkeys + (unresolved_fingerprint.regkeys/10));

			string sTemplate = BriveTor.ASM.Common.Resource.GetStringResource(
				"BriveTor.ASM.DataLayer.EntityLayer.extended.fin_fingerprint.getpossible.sql");
			sTemplate = sTemplate.Replace("{MIN_FILES}", filesMin.ToString());
			sTemplate = sTemplate.Replace("{MAX_FILES}", filesMax.ToString());
			sTemplate = sTemplate.Replace("{MIN_REGKEYS}", regkeysMin.ToString());
			sTemplate = sTemplate.Replace("{MAX_REGKEYS}", regkeysMax.ToString());
			sTemplate = sTemplate.Replace("{FILES}", unresolved_fingerprint.files.ToString());
			sTemplate = sTemplate.Replace("{REGKEYS}", unresolved_fingerprint.regkeys.ToString());
			return Entity<fin_fingerprint>.QueryTable(tran, sTemplate);
		}

		public static bool DeleteFingerprints(Transaction tran, System.Collections.Generic.List<int> ids)
		{
			// An empty list skips the query entirely but still returns true; a null list throws on
			// Count.
			if (ids.Count > 0)
			{
				// create the id string:
				System.Text.StringBuilder strIDs = new System.Text.StringBuilder();
				foreach (int id in ids)
					strIDs.AppendFormat("{0}, ", id.ToString());
				// Each id is appended followed by ", " and the last two characters are cut off:
				// ids 4, 9, 12 give "4, 9, 12" for {FINGERPRINT_IDS}.
				string sIDs = strIDs.ToString(0, strIDs.Length - 2);

				// replace in resource
				string resource = BriveTor.ASM.Common.Resource.GetStringResource(
					"BriveTor.ASM.DataLayer.EntityLayer.extended.fin_fingerprint.delete.sql");
				resource = resource.Replace("{FINGERPRINT_IDS}", sIDs);

				// setup the transaction:
				tran.Cmd = tran.CreateCommand();
				tran.Cmd.CommandText = resource;
				tran.Cmd.CommandType = CommandType.Text;
				tran.Cmd.ExecuteNonQuery();
			}
			// True is returned on every path that completes; a failing ExecuteNonQuery surfaces as
			// an exception instead.
			return true;
		}

		public static void ResolveFingerprint(Transaction tran, int unresolved_id, int existing_id)
		{

			// Fills {UNRESOLVED_ID} and {EXISTING_ID} with the two ids as plain integers, then
			// runs the map script as a non-query on a new Cmd.
			string resource = BriveTor.ASM.Common.Resource.GetStringResource(
				"BriveTor.ASM.DataLayer.EntityLayer.extended.fin_fingerprint.map.sql");
			resource = resource.Replace("{UNRESOLVED_ID}", unresolved_id.ToString());
			resource = resource.Replace("{EXISTING_ID}", existing_id.ToString());

			// setup the transaction:
			tran.Cmd = tran.CreateCommand();
			tran.Cmd.CommandText = resource;
			tran.Cmd.CommandType = CommandType.Text;
			tran.Cmd.ExecuteNonQuery();
		}

		public static void NewApplication(Transaction tran, int fingerprint_id)
		{
			// Runs the new script with {FINGERPRINT_ID} set to the given id, replacing the
			// transaction's Cmd with a fresh command.
			string resource = BriveTor.ASM.Common.Resource.GetStringResource(
				"BriveTor.ASM.DataLayer.EntityLayer.extended.fin_fingerprint.new.sql");
			resource = resource.Replace("{FINGERPRINT_ID}", fingerprint_id.ToString());
			tran.Cmd = tran.CreateCommand();
			tran.Cmd.CommandText = resource;
			tran.Cmd.CommandType = CommandType.Text;
			tran.Cmd.ExecuteNonQuery();
		}

		public static void SetFingerprintAlias(Transaction tran, int fingerprint_id,
			string product_name, string manufacturer, string version_string)
		{
			tran.CreateCommand();

			string sql = BriveTor.ASM.Common.Resource.GetStringResource(
				"BriveTor.ASM.DataLayer.EntityLayer.extended.fin_fingerprint.set_fingerprint_alias.sql");
			// Text values pass through EscapeSqlText so any single quote is doubled; a null value
			// makes String.Replace remove the placeholder.
			sql = sql.Replace("{PRODUCT_NAME}", EscapeSqlText(product_name));
			sql = sql.Replace("{MANUFACTURER}", EscapeSqlText(manufacturer));
			sql = sql.Replace("{VERSION_STRING}", EscapeSqlText(version_string));
			// {VERSION_NUMBER} is derived from version_string by Version.ParseVersion and inserted
			// in its ToString form, while {FP_ID} is the raw id.
			sql = sql.Replace("{VERSION_NUMBER}", BriveTor.ASM.Common.Version.ParseVersion(version_string).ToString());
			sql = sql.Replace("{FP_ID}", fingerprint_id.ToString());

			tran.Cmd.CommandText = sql;
			tran.Cmd.CommandType = CommandType.Text;
			tran.Cmd.ExecuteNonQuery();
		}

		// double single quotes so a value cannot leave its SQL string literal
		private static string EscapeSqlText(string value)
		{
			// For it's the result is it''s; null is passed through as null.
			return value == null ? null : value.Replace("'", "''");
		}

		public static void ClearFingerprintAlias(Transaction tran, int fingerprint_id)
		{
			tran.CreateCommand();

			string sql = BriveTor.ASM.Common.Resource.GetStringResource(
				"BriveTor.ASM.DataLayer.EntityLayer.extended.fin_fingerprint.clear_fingerprint_alias.sql");
			// Only {FP_ID} is filled before the clear script runs as a non-query.
			sql = sql.Replace("{FP_ID}", fingerprint_id.ToString());

			tran.Cmd.CommandText = sql;
			tran.Cmd.CommandType = CommandType.Text;
			tran.Cmd.ExecuteNonQuery();
		}

	}
}
