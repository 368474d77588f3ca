using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Base Entity Layer Object BriveTor.ASM.asm_compatibility_comment
	/// </summary>
	[Serializable]
	public class asm_compatibility_comment : Entity<asm_compatibility_comment>
	{

		/// <summary>
		/// New instances default to the current time in UTC, taken at construction. Rows read back
		/// overwrite it.
		/// </summary>
		private System.DateTime m_created = System.DateTime.Now.ToUniversalTime();
		private int m_compatibility_comment_id = default(int);
		private int m_sticky_application_id = default(int);
		private int m_rule_module_id = default(int);
		private string m_login = default(string);
		private string m_comment = default(string);
		private int m_rag = default(int);
		private int m_value = default(int);
		private string m_name = default(string);
		private string m_description = default(string);
		private Nullable<int> m_source_id = default(Nullable<int>);

		/// <summary>
		/// Generic key accessor for the base class. It maps to compatibility_comment_id and goes
		/// through that setter, so SetProp still runs.
		/// </summary>
		public override int key_id
		{
			get { return compatibility_comment_id; }
			set { compatibility_comment_id = value; }
		}

		///<summary>
		///Compatibility Comment ID Column
		///compatibility_comment_id int
		///</summary>
		[SqlField]
		public int compatibility_comment_id
		{
			get { return this.m_compatibility_comment_id; }
			// The name passed to SetProp matches the property name, and the two must stay in step
			// if either is renamed.
			set { this.m_compatibility_comment_id = value; SetProp("compatibility_comment_id"); }
		}

		///<summary>
		///Sticky Application Identifier Column
		///sticky_application_id int
		///</summary>
		[SqlField]
		public int sticky_application_id
		{
			get { return this.m_sticky_application_id; }
			set { this.m_sticky_application_id = value; SetProp("sticky_application_id"); }
		}

		///<summary>
		///Rule Module Identifier Column
		///rule_module_id int
		///</summary>
		[SqlField]
		public int rule_module_id
		{
			get { return this.m_rule_module_id; }
			set { this.m_rule_module_id = value; SetProp("rule_module_id"); }
		}

		///<summary>
		///Login Column
		///login nvarchar(128)
		///</summary>
		[SqlField]
		public string login
		{
			get { return this.m_login; }
			set { this.m_login = value; SetProp("login"); }
		}

		///<summary>
		///Created Date/Time Column
		///created datetime
		///</summary>
		[SqlField]
		public DateTime created
		{
			get { return this.m_created; }
			set { this.m_created = value; SetProp("created"); }
		}

		///<summary>
		///Comment Column
		///comment ntext(1073741823)
		///</summary>
		[SqlField]
		public string comment
		{
			get { return this.m_comment; }
			set { this.m_comment = value; SetProp("comment"); }
		}

		///<summary>
		///RAG status Column
		///rag int
		///</summary>
		[SqlField]
		public int rag
		{
			get { return this.m_rag; }
			set { this.m_rag = value; SetProp("rag"); }
		}

		///<summary>
		///Raw value Column
		///value int
		///</summary>
		[SqlField]
		public int value
		{
			get { return this.m_value; }
			set { this.m_value = value; SetProp("value"); }
		}

		///<summary>
		///A label this risk value will have Column
		///name nvarchar(128)
		///</summary>
		[SqlField]
		public string name
		{
			get { return this.m_name; }
			set { this.m_name = value; SetProp("name"); }
		}

		///<summary>
		///A description that explains the risk value Column
		///description nvarchar(512)
		///</summary>
		[SqlField]
		public string description
		{
			get { return this.m_description; }
			set { this.m_description = value; SetProp("description"); }
		}

		///<summary>
		///A source ID number. Can coalesce with rule module to form a uniqueness constraint if rule module is changed every source iteration. Otherwise it will collide. Column
		///source_id int
		///</summary>
		[SqlField]
		public Nullable<int> source_id
		{
			get { return this.m_source_id; }
			set { this.m_source_id = value; SetProp("source_id"); }
		}

		/// <summary>
		/// Runs once for this type. Static members of a generic base are separate per type
		/// argument, so these script keys apply to asm_compatibility_comment alone. RetrieveAll
		/// hands them to SqlScripts together with Namespace.
		/// </summary>
		static asm_compatibility_comment()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 2162945;
			RetrieveSQL = 2163201;
			RetrieveAllSQL = 2163457;
			RetrieveByValAndSQL = 2163458;
			RetrieveByValOrSQL = 2163459;
			UpdateSQL = 2163713;
			DeleteSQL = 2163969;
		}

		#region Construction

		/// <summary>
		/// Creates new instance and manages database  BriveTor.ASM.asm_compatibility_comment Columns by name.
		/// </summary>
		public asm_compatibility_comment()
		{
		}

		#endregion Construction

		/// <summary>
		/// This is a computing intensive function that will give a non-unique SQL server
		/// checksum looking aggregate of the entire data set.
		/// 
		/// Use within tests.
		/// </summary>
		/// <param name="aTran">Transaction</param>
		/// <returns>String that should be unique among other tables</returns>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();

			// BINARY_CHECKSUM is taken per row and cast to BIGINT before the multiply, so the
			// product cannot overflow int. Scaling by 0x10000 (65536) before AVG keeps detail that
			// integer averaging would drop: checksums 1 and 2 average to 1 unscaled but to 98304
			// scaled. The average ignores row order, and different data can give the same result.
			// NOLOCK lets uncommitted rows from other transactions count.
			string	aHashableScript	= "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_compatibility_comment] WITH (nolock)";
			aTran.Cmd.CommandText	= aHashableScript;
			aTran.Cmd.CommandType	= CommandType.Text;

			Object aResult			= aTran.Cmd.ExecuteScalar();
			// AVG over no rows yields NULL, which arrives as DBNull, so the string "null" is
			// returned instead.
			if( System.DBNull.Value == aResult )
			{
				// Empty table... weird... but ok.
				return "null";
			}

			return (string)aResult;
		}

		/// <summary>
		/// Creates and populates the a new asm_compatibility_comment based on the passed-in array
		/// </summary>
		/// <param name="aValues">Value array indexed by:
		/// 	[0] : compatibility_comment_id
		/// 	[1] : sticky_application_id
		/// 	[2] : rule_module_id
		/// 	[3] : login
		/// 	[4] : created
		/// 	[5] : comment
		/// 	[6] : rag
		/// 	[7] : value
		/// 	[8] : name
		/// 	[9] : description
		/// 	[10] : source_id
		/// </param>
		/// <returns>Retrieved Value Object</returns>
		protected static asm_compatibility_comment ObjectFactory(Object[] aValues)
		{
			// Indexes follow the column order listed above, the same order Marshal and Unmarshal
			// use. Only comment and source_id accept DBNull. A DBNull in any other slot makes its
			// cast throw InvalidCastException.
			return new asm_compatibility_comment()
			{
				compatibility_comment_id = (int)aValues[0],
				sticky_application_id = (int)aValues[1],
				rule_module_id = (int)aValues[2],
				login = (string)aValues[3],
				created = (DateTime)aValues[4],
				comment = (System.DBNull.Value == aValues[5] ? null : (string)aValues[5]),
				rag = (int)aValues[6],
				value = (int)aValues[7],
				name = (string)aValues[8],
				description = (string)aValues[9],
				source_id = (System.DBNull.Value == aValues[10] ? (Nullable<int>)null : (int)aValues[10])
			};
		}

		/// <summary>
		/// Bind the fields in the SqlCommand with their respective types/value
		/// </summary>
		protected static void BindParams( Transaction aTran )
		{
			// Sizes follow the column widths: 128 and 512 for the nvarchar columns, Int32.MaxValue
			// for the ntext comment, and 0 for fixed-size types. The call order matches the
			// indexes used by Marshal.
			BindParam( aTran, "@compatibility_comment_id", DbType.Int32, 0 );
			BindParam( aTran, "@sticky_application_id", DbType.Int32, 0 );
			BindParam( aTran, "@rule_module_id", DbType.Int32, 0 );
			BindParam( aTran, "@login", DbType.String, 128 );
			BindParam( aTran, "@created", DbType.DateTime, 0 );
			BindParam( aTran, "@comment", DbType.String, Int32.MaxValue );
			BindParam( aTran, "@rag", DbType.Int32, 0 );
			BindParam( aTran, "@value", DbType.Int32, 0 );
			BindParam( aTran, "@name", DbType.String, 128 );
			BindParam( aTran, "@description", DbType.String, 512 );
			BindParam( aTran, "@source_id", DbType.Int32, 0 );
		}

		/// <summary>
		/// Coerces types within the Marshal process
		/// </summary>
		protected override void Marshal( Transaction aTran )
		{
			base.Marshal( aTran, 0, compatibility_comment_id );
			base.Marshal( aTran, 1, sticky_application_id );
			base.Marshal( aTran, 2, rule_module_id );
			base.Marshal( aTran, 3, login );
			base.Marshal( aTran, 4, created );
			base.Marshal( aTran, 5, comment );
			base.Marshal( aTran, 6, rag );
			base.Marshal( aTran, 7, value );
			base.Marshal( aTran, 8, name );
			base.Marshal( aTran, 9, description );
			base.Marshal( aTran, 10, source_id );
		}

		/// <summary>
		/// Coerces types within the Unmarshal process
		/// </summary>
		protected override void Unmarshal( Transaction aTran )
		{
			base.Unmarshal( aTran, ref this.m_compatibility_comment_id, 0 );
			base.Unmarshal( aTran, ref this.m_sticky_application_id, 1 );
			base.Unmarshal( aTran, ref this.m_rule_module_id, 2 );
			base.Unmarshal( aTran, ref this.m_login, 3 );
			base.Unmarshal( aTran, ref this.m_created, 4 );
			base.Unmarshal( aTran, ref this.m_comment, 5 );
			base.Unmarshal( aTran, ref this.m_rag, 6 );
			base.Unmarshal( aTran, ref this.m_value, 7 );
			base.Unmarshal( aTran, ref this.m_name, 8 );
			base.Unmarshal( aTran, ref this.m_description, 9 );
			base.Unmarshal( aTran, ref this.m_source_id, 10 );
		}

		#region Extended Custom Queries

		/// <summary>
		/// Retrieves all the asm_compatibility_comment rows as a strongly typed array.
		/// </summary>
		/// <param name="aTran">The transaction to execute under</param>
		/// <returns>asm_compatibility_comment[]</returns>
		public static asm_compatibility_comment[] RetrieveAll( Transaction aTran )
		{
			// Always replaces the transaction's command with a fresh one from the provider
			// factory.
			aTran.Cmd					= aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText		= SqlScripts.Singleton.GetSqlScript( asm_compatibility_comment.Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType		= CommandType.Text;

			return ExecuteAndConstructArray( aTran );
		}		

		/// <summary>
		/// Query by example that matches rows on this instance's current field values. Int fields
		/// left unset search for 0.
		/// </summary>
		public asm_compatibility_comment[] FindByStickyIDDescValueRuleModule(Transaction tr)
		{
			// description is required. A null value throws ArgumentException before any clause is
			// built.
			if (this.description == null)
				throw new ArgumentException("Please fill in the description field");

			ClauseBuilder c = new ClauseBuilder(this);
			return LookupWhere(tr,
				ClauseOperator.AND(
					c.MakeClause("sticky_application_id", "=", this.sticky_application_id),
					c.MakeClause("description", "=", this.description),
					c.MakeClause("value", "=", this.value),
					c.MakeClause("rule_module_id", "=", this.rule_module_id)));
		}

		public asm_compatibility_comment[] FindByStickyIDRuleModuleID(Transaction tr)
		{
			ClauseBuilder c = new ClauseBuilder(this);
			return LookupWhere(tr,
				ClauseOperator.AND(
					c.MakeClause("sticky_application_id", "=", this.sticky_application_id),
					c.MakeClause("rule_module_id", "=", this.rule_module_id)));
		}

		public asm_compatibility_comment[] FindByStickyIDDescRuleModuleID(Transaction tr)
		{
			if(this.description == null)
				throw new ArgumentException("Please fill in the sticky_application_id and description field");

			ClauseBuilder c = new ClauseBuilder(this);
			return LookupWhere(tr,
				ClauseOperator.AND(
					c.MakeClause("sticky_application_id", "=", this.sticky_application_id),
					c.MakeClause("description", "=", this.description),
					c.MakeClause("rule_module_id", "=", this.rule_module_id)));
		}

		/// <summary>
		/// source_id must have a value, because .Value on an empty Nullable throws
		/// InvalidOperationException.
		/// </summary>
		public asm_compatibility_comment[] FindByStickyIDRuleModuleIDSourceID(Transaction tr)
		{
			ClauseBuilder c = new ClauseBuilder(this);
			return LookupWhere(tr,
				ClauseOperator.AND(
					c.MakeClause("sticky_application_id", "=", this.sticky_application_id),
					c.MakeClause("source_id", "=", this.source_id.Value),
					c.MakeClause("rule_module_id", "=", this.rule_module_id)));
		}

		/// <summary>
		/// Same source_id precondition as above. login is matched exactly as currently set.
		/// </summary>
		public asm_compatibility_comment[] FindByStickyIDRuleModuleIDSourceIDLogin(Transaction tr)
		{
			ClauseBuilder c = new ClauseBuilder(this);
			return LookupWhere(tr,
				ClauseOperator.AND(
					c.MakeClause("sticky_application_id", "=", this.sticky_application_id),
					c.MakeClause("source_id", "=", this.source_id.Value),
					c.MakeClause("login", "=", this.login),
					c.MakeClause("rule_module_id", "=", this.rule_module_id)));
		}

		/// <summary>
		/// Passing an empty app_ids drops the application filter. source_id.ToString() gives values
		/// like "42" or "-5", and both pass KeepIdListCharacters unchanged.
		/// </summary>
		public static void CleanSystemEntries(Transaction tran, int source_id, string rule_module_identifier)
		{
			CleanSystemEntries(tran, string.Empty, source_id.ToString(), rule_module_identifier);
		}

		public static void CleanSystemEntries(Transaction tran, string app_ids, string source_ids, string rule_module_identifier)
		{
			string cleanSystemJournal = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_compatibility_comment.clean_system_journals.sql");
			// Example: "1,2;x3" becomes "1,23". A null list yields null, and string.Replace with a
			// null new value removes the placeholder.
			cleanSystemJournal = cleanSystemJournal.Replace("{SOURCE_ID}", KeepIdListCharacters(source_ids));

			if (!string.IsNullOrEmpty(app_ids))
			{
				cleanSystemJournal = cleanSystemJournal.Replace("{APP_ID}", KeepIdListCharacters(app_ids));
			}
			else
			{
				// This must match the resource text exactly, tabs included. Otherwise the {APP_ID}
				// placeholder is left in the SQL.
				cleanSystemJournal = cleanSystemJournal.Replace("sa.[application_id]\tIN ( {APP_ID} )\t\tAND ", string.Empty);
			}

			if (!string.IsNullOrEmpty(rule_module_identifier))
			{
				// Single quotes are doubled so the value stays inside its SQL string literal, so
				// a'b becomes a''b.
				cleanSystemJournal = cleanSystemJournal.Replace("{RULE_MODULE_IDENTIFIER}", rule_module_identifier.Replace("'", "''"));
			}
			else
			{
				// With no identifier, the equality test becomes LIKE '%', which matches any
				// non-NULL value. This replace also depends on the exact resource text.
				cleanSystemJournal = cleanSystemJournal.Replace("= '{RULE_MODULE_IDENTIFIER}'" , "LIKE '%'");
			}

			// An existing command on the transaction is reused and its text overwritten. A new one
			// is created only when none is set.
			if (null == tran.Cmd)
				tran.Cmd = tran.CreateCommand();

			tran.Cmd.CommandText = cleanSystemJournal;
			tran.Cmd.CommandType = System.Data.CommandType.Text;
			
			tran.Cmd.ExecuteNonQuery();

			// Runs after the clean script, on the same transaction.
			RemapChosenComment(tran);
		}

		/// <summary>
		/// Keeps only digits, commas, minus signs and whitespace, so a list like "3, -1" survives
		/// and every other character is dropped.
		/// </summary>
		private static string KeepIdListCharacters(string ids)
		{
			if (ids == null)
				return null;

			StringBuilder kept = new StringBuilder(ids.Length);
			foreach (char ch in ids)
			{
				if (char.IsDigit(ch) || ch == ',' || ch == '-' || char.IsWhiteSpace(ch))
					kept.Append(ch);
			}
			return kept.ToString();
		}

		public static void RemapChosenComment(Transaction tran)
		{
			string remapChosenComment = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_compatibility_comment.remap_chosen_comment.sql");
			
			if (null == tran.Cmd)
				tran.Cmd = tran.CreateCommand();

			tran.Cmd.CommandText = remapChosenComment;
			tran.Cmd.CommandType = System.Data.CommandType.Text;
			
			tran.Cmd.ExecuteNonQuery();
		}

		#endregion Extended Custom Queries
	}
}
