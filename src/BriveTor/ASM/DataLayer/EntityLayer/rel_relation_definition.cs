/*
 * Maps rows of the rel_relation_definition table to objects and back, and caches the ids of two
 * relation definitions found by identifier, one cache entry per database configuration.
 * ObjectFactory, Marshal, Unmarshal and BindParams all use one eight-column order, so adding or
 * moving a column means changing all four together. GetConstants calls RetrieveAll only when its
 * configuration has no cache entry yet. DependsOn and Sibling read from that cache, so the table
 * is read again only when an entry has to be built.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class rel_relation_definition : Entity<rel_relation_definition>
	{
		/// <summary>
		/// Holds the relation definition ids matched by identifier in GetConstants; a field stays 0
		/// when no row matches, so callers get 0 rather than an error.
		/// </summary>
		internal class Constants
		{
			public int _sibling;
			public int _depends_on;
		}
		private int m_relation_definition_id;
		private string m_identifier;
		private string m_name;
		private string m_description;
		private bool m_left_to_right;
		private bool m_sibling;
		private bool m_sticky;
		private bool m_user_defined;

		#region Cache
		/// <summary>
		/// Holds one Constants instance per database configuration, keyed by
		/// Transaction.DBConfiguration and shared by every thread and instance of this type.
		/// </summary>
		private static PerDBCacheData<Constants> _constants  = new PerDBCacheData<Constants>();
		#endregion



		//-----------------------------------------------------------------
		static rel_relation_definition()
		{
			// Registers the SQL ids for this entity; RetrieveAll passes Namespace and
			// RetrieveAllSQL to SqlScripts.Singleton.GetSqlScript to get its statement text.
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x013B0001;
			RetrieveSQL = 0x013B0101;
			RetrieveAllSQL = 0x013B0201;
			RetrieveByValAndSQL = 0x013B0202;
			RetrieveByValOrSQL = 0x013B0203;
			UpdateSQL = 0x013B0301;
			DeleteSQL = 0x013B0401;
		}
		/// <summary>
		/// Exposes relation_definition_id as the generic integer key; setting key_id goes through
		/// that property's setter, so the change is also recorded by SetProp.
		/// </summary>
		public override int key_id
		{
			get
			{
				return relation_definition_id;
			}
			set
			{
				relation_definition_id = value;
			}
		}

		#region Constructors

		public rel_relation_definition () 
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Each setter stores the value and then calls SetProp with the property name, which is how
		/// the base class learns the field was assigned; the other SqlField properties follow the
		/// same pattern.
		/// </summary>
		[SqlField]
		public Int32 relation_definition_id
		{
			get
			{
				return this.m_relation_definition_id;
			}
			set
			{
				this.m_relation_definition_id = value;
				this.SetProp("relation_definition_id");
			}
		}

		[SqlField]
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

		[SqlField]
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

		[SqlField]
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

		[SqlField]
		public bool left_to_right
		{
			get
			{
				return this.m_left_to_right;
			}
			set
			{
				this.m_left_to_right = value;
				this.SetProp("left_to_right");
			}
		}

		[SqlField]
		public bool sibling
		{
			get
			{
				return this.m_sibling;
			}
			set
			{
				this.m_sibling = value;
				this.SetProp("sibling");
			}
		}

		[SqlField]
		public bool sticky
		{
			get
			{
				return this.m_sticky;
			}
			set
			{
				this.m_sticky = value;
				this.SetProp("sticky");
			}
		}

		[SqlField]
		public bool user_defined
		{
			get
			{
				return this.m_user_defined;
			}
			set
			{
				this.m_user_defined = value;
				this.SetProp("user_defined");
			}
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Reduces the whole table to one string: each row's BINARY_CHECKSUM is widened to BIGINT,
		/// scaled by 0x10000, averaged, and cast to NVARCHAR(32). On an empty table AVG yields
		/// NULL, which arrives as DBNull and comes back as the text "null". WITH (nolock) lets the
		/// read include uncommitted rows.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string SQL = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rel_relation_definition] WITH (nolock)";
			aTran.Cmd.CommandText = SQL;
			aTran.Cmd.CommandType = CommandType.Text;
			object Res = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == Res) return "null";
			return (string) Res;
		}// static  Hash

		/// <summary>
		/// Builds an entity from one row's values by position 0 to 7. Every cast is direct, so a
		/// DBNull in any column, description included, throws InvalidCastException. Because the
		/// properties are assigned through their setters, every field is also marked through
		/// SetProp.
		/// </summary>
		protected static rel_relation_definition ObjectFactory(object[] aValues)
		{
			return new rel_relation_definition()
			{
				relation_definition_id = (Int32) aValues[0],
				identifier = (string) aValues[1],
				name = (string) aValues[2],
				description = (string) aValues[3],
				left_to_right = (bool) aValues[4],
				sibling = (bool) aValues[5],
				sticky = (bool) aValues[6],
				user_defined = (bool) aValues[7],
			};
		}// ObjectFactory

		/// <summary>
		/// Declares the eight parameters in the same order as the Marshal indices; the last
		/// argument is the size, 0 for fixed-width types and 128, 512 or 1024 for the strings.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@relation_definition_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@identifier", DbType.String, 128);
			EntityBase.BindParam(aTran, "@name", DbType.String, 512);
			EntityBase.BindParam(aTran, "@description", DbType.String, 1024);
			EntityBase.BindParam(aTran, "@left_to_right", DbType.Boolean, 0);
			EntityBase.BindParam(aTran, "@sibling", DbType.Boolean, 0);
			EntityBase.BindParam(aTran, "@sticky", DbType.Boolean, 0);
			EntityBase.BindParam(aTran, "@user_defined", DbType.Boolean, 0);
		}// BindParams

		#endregion

		#region Marshalling methods

		/// <summary>
		/// Writes each property to the same position ObjectFactory reads it from, so the two
		/// methods must change together.
		/// </summary>
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, this.relation_definition_id);
			Marshal(aTran, 1, this.identifier);
			Marshal(aTran, 2, this.name);
			Marshal(aTran, 3, this.description);
			Marshal(aTran, 4, this.left_to_right);
			Marshal(aTran, 5, this.sibling);
			Marshal(aTran, 6, this.sticky);
			Marshal(aTran, 7, this.user_defined);
		}// Marshal

		/// <summary>
		/// Reads by ref straight into the backing fields, so unlike the property setters it does
		/// not call SetProp.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref this.m_relation_definition_id, 0);
			Unmarshal(aTran, ref this.m_identifier, 1);
			Unmarshal(aTran, ref this.m_name, 2);
			Unmarshal(aTran, ref this.m_description, 3);
			Unmarshal(aTran, ref this.m_left_to_right, 4);
			Unmarshal(aTran, ref this.m_sibling, 5);
			Unmarshal(aTran, ref this.m_sticky, 6);
			Unmarshal(aTran, ref this.m_user_defined, 7);
		}// Unmarshal

		#endregion

		#region Retrieve operations

		/// <summary>
		/// Replaces the transaction's current command with a new one from the provider factory,
		/// loads the registered script text, and leaves execution and row-to-object building to
		/// ExecuteAndConstructArray.
		/// </summary>
		public static rel_relation_definition [] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand ();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript (rel_relation_definition.Namespace, rel_relation_definition.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray (aTran);
		}// RetrieveAll

		#endregion

		#region Private extensions

		// Distinct constants cached in memory for convenience
		internal static rel_relation_definition.Constants GetConstants(Transaction t)
		{
			rel_relation_definition.Constants dc;
			// This first check takes no lock, so the usual case of a configuration that is already
			// cached stays cheap.
			if (!_constants.TryGetData(t.DBConfiguration, out dc))
			{
				// We only want one thread constructing the constants cache object
				// as they will all be identical
				lock (typeof(asm_manifest_type))
				{
					// Checked again inside the lock because another thread may have built and
					// stored the entry while this one waited; without this check the table would
					// be read and the entry built twice.
					if (!_constants.TryGetData(t.DBConfiguration, out dc))
					{
						dc = new Constants();
						// Every row is scanned; if two rows match the same identifier, the later
						// row's id wins.
						rel_relation_definition[] rels = RetrieveAll(t);
						foreach (rel_relation_definition rel in rels)
						{
							// we need to change the CASE here if not 'Kosher' dev db
							// so I changed the test to a case insensitive comparison
							if (string.Compare(rel.identifier, "sibling", /*ignore case*/true) == 0)
							{
								// have to jump through hoops because of the way the entities were
								// implemented -- explicit conversion
								dc._sibling = (int)rel.relation_definition_id;
							}
							else if (string.Compare(rel.identifier, "depend_on", true) == 0)
							{
								dc._depends_on = (int)rel.relation_definition_id;
							}
						}
						// Stored only after the loop finishes, so readers of the cache get a fully
						// filled object; dc is also the instance returned below.
						_constants.SetData(t.DBConfiguration, dc, /*no clone on set*/false);
					}
				}
			}
			return dc;
		}// GetConstants






		/// <summary>
		/// Encapsulation for calls to get constant values 
		/// for relation driver handlers
		/// </summary>
		/// <param name="aTran"></param>
		/// <returns></returns>
		public static int DependsOn(Transaction aTran)
		{
			// Returns 0 when no row's identifier equals "depend_on", ignoring case.
			return GetConstants(aTran)._depends_on;
		}// DependsOn
		
		/// <summary>
		/// Encapsulation for calls to get constant values 
		/// for relation driver handlers
		/// </summary>
		/// <param name="aTran"></param>
		/// <returns></returns>
		public static int Sibling(Transaction aTran)
		{
			// Returns 0 when no row's identifier equals "sibling", ignoring case.
			return GetConstants(aTran)._sibling;
		}// Sibling

		#endregion

	}// rel_relation_definition
}// BriveTor.ASM.DataLayer.EntityLayer
