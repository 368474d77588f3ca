/*
 * Maps one row of the moe_computer_installation table to an object with seven typed columns, of
 * which only status_id may be null. ObjectFactory builds instances from positional row values,
 * BindParams declares the matching parameters, and Marshal and Unmarshal copy the fields to and
 * from them by the same positions 0 to 6, so all four must keep one column order. RetrieveAll gets
 * its query text through SqlScripts, using the script numbers set in the static constructor, and
 * hands execution and array construction to the base class. Hash runs its own inline query to give
 * a rough fingerprint of the whole table.
 */
using System;
using System.Data.Common;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity-class for the {moe_computer_installation} table.
	/// </summary>
	[Serializable]
	public partial class moe_computer_installation : Entity<moe_computer_installation>
	{
		#region Fields

		/// <summary>
		/// Unmarshal writes these backing fields directly by ref, so values read back from output
		/// parameters skip the setters and do not call SetProp.
		/// </summary>
		private long m_computer_installation_id = default(long);

		private long m_computer_id = default(long);

		private bool m_denied = default(bool);

		private bool m_direct = default(bool);

		private long m_entity_id = default(long);

		/// <summary>
		/// Nullable because status_id is the one column that may hold database NULL; ObjectFactory
		/// turns DBNull into null here.
		/// </summary>
		private long? m_status_id = default(long?);

		private long m_installation_id = default(long);

		#region SQL Static Initializer

		/// <summary>
		/// These numbers are keys into SqlScripts under Namespace; RetrieveAll passes Namespace and
		/// RetrieveAllSQL to GetSqlScript to fetch its query text.
		/// </summary>
		static moe_computer_installation()
		{
			Namespace          = SqlScripts.BriveTorNamespace;
			CreateSQL          = 9437441;
			RetrieveSQL        = 9437697;
			RetrieveAllSQL     = 9437953;
			RetrieveByValAndSQL = 9437954;
			RetrieveByValOrSQL = 9437955;
			UpdateSQL          = 9438209;
			DeleteSQL          = 9438465;
		}
		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// [Property-of: AutoKeyCount]
		/// </summary>
		public override int key_id
		{
			get
			{
				// This entity's key is 64-bit, so the int key is refused and callers must use
				// long_key_id instead.
				throw new System.NotSupportedException();
			}

			set
			{	
				throw new System.NotSupportedException();
			}	
		}

		/// <summary>
		/// [Property-of: AutoKeyCount]
		/// </summary>
		public override long long_key_id
		{
			get
			{
				return this.computer_installation_id;				
			}

			set
			{	
				// Goes through the property rather than the field so that SetProp runs, as it does
				// for any other column change.
				this.computer_installation_id = value;
			}	
		}

		#region Members

		/// <summary>
		/// The dbsource:computer_installation_id backing-field.
		/// 
		/// <summary>
		/// The record identifier: [PK]
		/// </summary>
		[SqlField]
		public long computer_installation_id
		{
			get
			{
				return m_computer_installation_id;				
			}

			set
			{
				m_computer_installation_id = value;
				SetProp("computer_installation_id");	    
			}
		}

		/// <summary>
		/// The dbsource:computer_id backing-field.
		/// 
		/// <summary>
		/// The num identifier: [FK: dbo.moe_computer.computer_id]
		/// </summary>
		[SqlField]
		public long computer_id
		{
			get
			{
				return m_computer_id;				
			}

			set
			{
				m_computer_id = value;
				SetProp("computer_id");	    
			}
		}
	
		/// <summary>
		/// The dbsource:denied backing-field.
		/// 
		/// </summary>
		[SqlField]
		public bool denied
		{
			get
			{
				return m_denied;				
			}

			set
			{
				m_denied = value;
				SetProp("denied");	    
			}
		}

		/// <summary>
		/// The dbsource:direct backing-field.
		/// 
		/// </summary>
		[SqlField]
		public bool direct
		{
			get
			{
				return m_direct;				
			}

			set
			{
				m_direct = value;
				SetProp("direct");	    
			}
		}
	
		/// <summary>
		/// The dbsource:entity_id backing-field.
		/// 
		/// </summary>
		[SqlField]
		public long entity_id
		{
			get
			{
				return m_entity_id;				
			}

			set
			{
				m_entity_id = value;
				SetProp("entity_id");	    
			}
		}
	
		/// <summary>
		/// The dbsource:status_id backing-field.
		/// 
		/// </summary>
		[SqlField]
		public long? status_id
		{
			get
			{
				return m_status_id;				
			}

			set
			{
				m_status_id = value;
				SetProp("status_id");	    
			}
		}
	
		/// <summary>
		/// The dbsource:installation_id backing-field.
		/// 
		/// <summary>
		/// The num identifier: [FK: dbo.moe_installation.installation_id]
		/// </summary>
		[SqlField]
		public long installation_id
		{
			get
			{
				return m_installation_id;				
			}

			set
			{
				m_installation_id = value;
				SetProp("installation_id");	    
			}
		}
	
		#endregion

		#endregion

		#region Construction and Initialization

		public moe_computer_installation()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Calculates a crude hash over the table.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			// BINARY_CHECKSUM is taken per row, widened to BIGINT and scaled by 0x10000 before
			// AVG, because AVG on BIGINT drops the fraction: checksums 1 and 2 average to 1
			// unscaled but to 98304 scaled. NOLOCK lets the read see uncommitted rows without
			// waiting on locks.
			string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[moe_computer_installation] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;

			object o = aTran.Cmd.ExecuteScalar();
			// AVG over an empty table yields NULL, which arrives as DBNull and is reported as the
			// literal string null.
			if( o == DBNull.Value )
				return "null";

			return (string) o;
		}

		/// <summary>
		/// Object factory/transpose.
		/// </summary>
		protected static moe_computer_installation ObjectFactory(object[] aValues)
		{
			// Each cast unboxes and so needs the exact CLR type: a column arriving as int, or as
			// DBNull in any slot but 5, throws InvalidCastException.
			return new moe_computer_installation()
			{
		  		computer_installation_id = (long) aValues[0],
		  		computer_id = (long) aValues[1],
		  		denied = (bool) aValues[2],
		  		direct = (bool) aValues[3],
		  		entity_id = (long) aValues[4],
		  		status_id = (aValues[5] == DBNull.Value) ? null : (long?)aValues[5],
		  		installation_id = (long) aValues[6]
			};
		}

		/// <summary>
		/// Binds the SQL params to the arguments in the stored procedures.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@computer_installation_id", DbType.Int64, 0);
			BindParam(aTran, "@computer_id", DbType.Int64, 0);
			BindParam(aTran, "@denied", DbType.Boolean, 0);
			BindParam(aTran, "@direct", DbType.Boolean, 0);
			BindParam(aTran, "@entity_id", DbType.Int64, 0);
			BindParam(aTran, "@status_id", DbType.Int64, 0);
			BindParam(aTran, "@installation_id", DbType.Int64, 0);
		}

		/// <summary>
		/// Marshal values to the SQL parameters.
		/// </summary>
		protected override void Marshal(Transaction aTran)
		{
		  	base.Marshal(aTran, 0, this.computer_installation_id);
		  	base.Marshal(aTran, 1, this.computer_id);
		  	base.Marshal(aTran, 2, this.denied);
		  	base.Marshal(aTran, 3, this.direct);
		  	base.Marshal(aTran, 4, this.entity_id);
		  	base.Marshal(aTran, 5, this.status_id);
		  	base.Marshal(aTran, 6, this.installation_id);
		}

		/// <summary>
		/// Unmarshals OUT/INOUT values from outparameters to fields.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
		  	base.Unmarshal(aTran, ref m_computer_installation_id, 0);
		  	base.Unmarshal(aTran, ref m_computer_id, 1);
		  	base.Unmarshal(aTran, ref m_denied, 2);
		  	base.Unmarshal(aTran, ref m_direct, 3);
		  	base.Unmarshal(aTran, ref m_entity_id, 4);
		  	base.Unmarshal(aTran, ref m_status_id, 5);
		  	base.Unmarshal(aTran, ref m_installation_id, 6);
		}

		/// <summary>
		/// Retrieve all records in this table.
		/// </summary>
		public static moe_computer_installation[] RetrieveAll(Transaction aTran)
		{
			// A fresh command is created from the transaction's provider factory and stored in
			// aTran.Cmd, replacing whatever command was there before.
			aTran.Cmd                     = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText         = 
				SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);

			aTran.Cmd.CommandType         = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

		#endregion
	}
}
