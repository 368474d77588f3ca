using System;
using System.Data.Common;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity-class for the {moe_computer_user} table.
	/// </summary>
	[Serializable]
	public class moe_computer_user : Entity<moe_computer_user>
	{
		#region Fields

		private long m_computer_user_id = default(long);

		private long m_computer_id = default(long);

		private long m_user_id = default(long);

		private long m_entity_id = default(long);

		#region SQL Static Initializer

		/// <summary>
		/// Script ids resolved by SqlScripts under Namespace. The static constructor has run before
		/// RetrieveAll can use RetrieveAllSQL.
		/// </summary>
		static moe_computer_user()
		{
			Namespace          = SqlScripts.BriveTorNamespace;
			CreateSQL          = 9502977;
			RetrieveSQL        = 9503233;
			RetrieveAllSQL     = 9503489;
			RetrieveByValAndSQL = 9503490;
			RetrieveByValOrSQL = 9503491;
			UpdateSQL          = 9503745;
			DeleteSQL          = 9504001;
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
				// The key is a long, so the int key is refused and long_key_id is used instead.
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
				return this.computer_user_id;				
			}

			set
			{	
				// The property is used rather than the field so that SetProp records the change.
				this.computer_user_id = value;
			}	
		}

		#region Members

		/// <summary>
		/// The dbsource:computer_user_id backing-field.
		/// 
		/// <summary>
		/// The record identifier: [PK]
		/// </summary>
		[SqlField]
		public long computer_user_id
		{
			get
			{
				return m_computer_user_id;				
			}

			set
			{
				m_computer_user_id = value;
				// This must equal the property name, so rename both together.
				SetProp("computer_user_id");	    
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
		/// The dbsource:user_id backing-field.
		/// 
		/// </summary>
		[SqlField]
		public long user_id
		{
			get
			{
				return m_user_id;				
			}

			set
			{
				m_user_id = value;
				SetProp("user_id");	    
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
	
		#endregion

		#endregion

		#region Construction and Initialization

		public moe_computer_user()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Calculates a crude hash over the table.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			// This must run before aTran.Cmd is used below.
			aTran.CreateCommand();

			// The 0x10000 scale keeps fractions that integer AVG drops. Checksums 1 and 2 give
			// 98304 rather than 1. On an empty table AVG yields NULL.
			string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[moe_computer_user] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;

			object o = aTran.Cmd.ExecuteScalar();
			// The empty-table NULL comes back as DBNull and is returned as "null".
			if( o == DBNull.Value )
				return "null";

			return (string) o;
		}

		/// <summary>
		/// Object factory/transpose.
		/// </summary>
		protected static moe_computer_user ObjectFactory(object[] aValues)
		{
			// Indexes follow the row's column order. A DBNull or a value boxed as another type
			// makes the unboxing cast throw InvalidCastException.
			return new moe_computer_user()
			{
		  		computer_user_id = (long) aValues[0],
		  		computer_id = (long) aValues[1],
		  		user_id = (long) aValues[2],
		  		entity_id = (long) aValues[3]
			};
		}

		/// <summary>
		/// Binds the SQL params to the arguments in the stored procedures.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			// The position here is the index used by Marshal and Unmarshal, so reorder them
			// together.
			BindParam(aTran, "@computer_user_id", DbType.Int64, 0);
			BindParam(aTran, "@computer_id", DbType.Int64, 0);
			BindParam(aTran, "@user_id", DbType.Int64, 0);
			BindParam(aTran, "@entity_id", DbType.Int64, 0);
		}

		/// <summary>
		/// Marshal values to the SQL parameters.
		/// </summary>
		protected override void Marshal(Transaction aTran)
		{
		  	base.Marshal(aTran, 0, this.computer_user_id);
		  	base.Marshal(aTran, 1, this.computer_id);
		  	base.Marshal(aTran, 2, this.user_id);
		  	base.Marshal(aTran, 3, this.entity_id);
		}

		/// <summary>
		/// Unmarshals OUT/INOUT values from outparameters to fields.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
		  	// This writes the fields directly, so no SetProp call happens for values read back.
		  	base.Unmarshal(aTran, ref m_computer_user_id, 0);
		  	base.Unmarshal(aTran, ref m_computer_id, 1);
		  	base.Unmarshal(aTran, ref m_user_id, 2);
		  	base.Unmarshal(aTran, ref m_entity_id, 3);
		}

		/// <summary>
		/// Retrieve all records in this table.
		/// </summary>
		public static moe_computer_user[] RetrieveAll(Transaction aTran)
		{
			// A new command replaces whatever aTran.Cmd held.
			aTran.Cmd                     = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText         = 
				SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);

			aTran.Cmd.CommandType         = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

		#endregion
	}
}
