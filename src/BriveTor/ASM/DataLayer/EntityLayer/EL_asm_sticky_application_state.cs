/*
 * Maps rows of the asm_sticky_application_state table to entity objects and turns its state names
 * into numeric ids. The static constructor registers the script id that Entity uses for each
 * operation. RetrieveAll loads every row through ObjectFactory. GetConstants then caches, once per
 * database configuration, the id found for each of six fixed names. Analysed, Importing and the
 * other accessors read that cache, and StateToString maps an id back to its name through them.
 */
using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	#region asm_sticky_application_state Entity Layer

	[Serializable()]
	public class asm_sticky_application_state : Entity<asm_sticky_application_state>
	{

		#region Fields

		private int m_sticky_application_state_id;
		private string m_sticky_application_state;

		#endregion

		#region STATIC constructor

		/// <summary>
		/// Each operation id is paired with Namespace; RetrieveAll, for one, fetches its SQL text
		/// with GetSqlScript(Namespace, RetrieveAllSQL).
		/// </summary>
		static asm_sticky_application_state()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 5308673;
			RetrieveSQL = 5308929;
			RetrieveAllSQL = 5309185;
			RetrieveByValAndSQL = 5309186;
			RetrieveByValOrSQL = 5309187;
			UpdateSQL = 5309441;
			DeleteSQL = 5309697;
		}

		#endregion

		#region Properties

		public override int key_id
		{get { return sticky_application_state_id; }	set { sticky_application_state_id = value; }}
		[SqlField]
		public int sticky_application_state_id {
			get { return m_sticky_application_state_id; }
			set { m_sticky_application_state_id = value; SetProp("sticky_application_state_id"); }
		}

		[SqlField]
		public string sticky_application_state {
			get { return m_sticky_application_state; }
			set { m_sticky_application_state = value; SetProp("sticky_application_state"); }
		}

		#endregion

		public asm_sticky_application_state() {}
		/// <summary>
		/// Returns a fingerprint of the whole table as text: the SQL Server average of per-row
		/// BINARY_CHECKSUM values, scaled by 0x10000 and read WITH (nolock).
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string sSQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_sticky_application_state] WITH (nolock)";
			aTran.Cmd.CommandText = sSQL;
			aTran.Cmd.CommandType = CommandType.Text;
			object oResult = aTran.Cmd.ExecuteScalar();
			// AVG over no rows yields SQL NULL, so an empty table gives the literal string "null"
			// instead of a failed cast.
			if ( DBNull.Value == oResult )
				return "null";
			return (string)oResult;
		}

		#region OBJECT FACTORY

		#region ObjectFactory Methods

		/// <summary>
		/// Builds an entity from one row's values by position, with index 0 the id and index 1 the
		/// name. Assigning through the properties means SetProp runs for both columns.
		/// </summary>
		protected static asm_sticky_application_state ObjectFactory(object[] aValues)
		{
			asm_sticky_application_state retVal = new asm_sticky_application_state();
			retVal.sticky_application_state_id = (int) aValues[0];
			retVal.sticky_application_state = (string) aValues[1];

			return retVal;
		}

		#endregion

		#endregion

		#region BUSINESS METHODS

		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@sticky_application_state_id", DbType.Int32, 0);
			BindParam(aTran, "@sticky_application_state", DbType.String, 128);
		}

		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, sticky_application_state_id);
			Marshal(aTran, 1, sticky_application_state);
		}

		/// <summary>
		/// Writes the backing fields directly, so unlike ObjectFactory it skips SetProp. Ordinals 0
		/// and 1 match the ones Marshal uses.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, out m_sticky_application_state_id, 0);
			Unmarshal(aTran, out m_sticky_application_state, 1);
		}

		#endregion

		#region Retrieve All 

		/// <summary>
		///		static method which returns an array over which a foreach can iterate
		/// </summary>
		/// <param name="aTran">
		/// Transaction object this method executes in
		/// </param>
		/// <returns>
		///		Array of asm_sticky_application_state entity objects
		/// </returns>
		public static asm_sticky_application_state[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

		#endregion

		internal class Constants
		{
			public int mAnalysed = 0;
			public int mDeleted = 0;
			public int mImporting = 0;
			public int mProcessing = 0;
			public int mReady = 0;
			public int mStale = 0;
		}

		/// <summary>
		/// Holds one Constants object per aTran.DBConfiguration, so each configuration gets its own
		/// lookup of ids.
		/// </summary>
		static PerDBCacheData<Constants> _constants = new PerDBCacheData<Constants>();
		
		internal static Constants GetConstants(Transaction aTran)
		{
			Constants constants;

			// The unlocked lookup serves the common case. The second lookup inside the lock stops
			// two threads that both missed from each loading the table.
			if( !_constants.TryGetData(aTran.DBConfiguration, out constants) )
			{
				lock(typeof(asm_manifest_type))
				{
					if( !_constants.TryGetData(aTran.DBConfiguration, out constants) )
					{
						constants = new Constants();

						asm_sticky_application_state[] states = asm_sticky_application_state.RetrieveAll(aTran);
						foreach (asm_sticky_application_state state in states)
						{
							// Names are matched exactly with CompareTo. Rows with any other name
							// are ignored, a name appearing twice leaves the last row's id, and a
							// name with no row keeps 0.
							if (state.sticky_application_state.CompareTo("Analysed") == 0)
								constants.mAnalysed = state.sticky_application_state_id;
							else if (state.sticky_application_state.CompareTo("Importing") == 0)
								constants.mImporting = state.sticky_application_state_id;
							else if (state.sticky_application_state.CompareTo("Ready") == 0)
								constants.mReady = state.sticky_application_state_id;
							else if (state.sticky_application_state.CompareTo("Processing") == 0)
								constants.mProcessing = state.sticky_application_state_id;
							else if (state.sticky_application_state.CompareTo("Stale") == 0)
								constants.mStale = state.sticky_application_state_id;
							else if (state.sticky_application_state.CompareTo("Deleted") == 0)
								constants.mDeleted = state.sticky_application_state_id;
						}

						_constants.SetData(aTran.DBConfiguration, constants, false);
					}
				}
			}

			return constants;
		}

		public static int Analysed(Transaction aTran)
		{
			return GetConstants(aTran).mAnalysed;
		}

		public static int Importing(Transaction aTran)
		{
			return GetConstants(aTran).mImporting;
		}

		public static int Processing(Transaction aTran)
		{
			return GetConstants(aTran).mProcessing;
		}

		public static int Ready(Transaction aTran)
		{
			return GetConstants(aTran).mReady;
		}

		public static int Stale(Transaction aTran)
		{
			return GetConstants(aTran).mStale;
		}

		public static int Deleted(Transaction aTran)
		{
			return GetConstants(aTran).mDeleted;
		}

		/// <summary>
		/// Tests ids in the order Analysed, Deleted, Importing, Processing, Ready, Stale, and 0
		/// also maps to Ready. Because a missing name leaves its id at 0, this order decides such
		/// cases: with no Analysed row, mAnalysed is 0 and StateToString(tran, 0) returns
		/// "Analysed".
		/// </summary>
		public static String StateToString(Transaction tran, int value)
		{
			if (value == asm_sticky_application_state.Analysed(tran))
				return "Analysed";
			else if (value == asm_sticky_application_state.Deleted(tran))
				return "Deleted";
			else if (value == asm_sticky_application_state.Importing(tran))
				return "Importing";
			else if (value == asm_sticky_application_state.Processing(tran))
				return "Processing";
			else if (value == asm_sticky_application_state.Ready(tran) ||
					value == 0)
				return "Ready";
			else if (value == asm_sticky_application_state.Stale(tran))
				return "Stale";

			// Reached by any nonzero id matching none of the six cached values, e.g. 42 when no
			// row has id 42.
			throw new EntityNotFound("No asm_sticky_application state with id: " + value.ToString ()  + " was found.");
		}
	}
	#endregion
}
