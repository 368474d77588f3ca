using System;
using System.Data.Common;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity-class for the {moe_computer_group} table.
	/// </summary>
	[Serializable]
	public class moe_computer_group : Entity<moe_computer_group>
	{
		#region Fields

		private long m_computer_group_id = default(long);

		private long m_computer_id = default(long);

		private long m_group_id = default(long);

		private bool m_direct = default(bool);

		private long m_entity_id = default(long);

		#region SQL Static Initializer

		/// <summary>
		/// Script ids that SqlScripts resolves under Namespace. The static constructor runs before
		/// any static member here is used, so RetrieveAll always sees RetrieveAllSQL already set.
		/// </summary>
		static moe_computer_group()
		{
			Namespace          = SqlScripts.BriveTorNamespace;
			CreateSQL          = 9371905;
			RetrieveSQL        = 9372161;
			RetrieveAllSQL     = 9372417;
			RetrieveByValAndSQL = 9372418;
			RetrieveByValOrSQL = 9372419;
			UpdateSQL          = 9372673;
			DeleteSQL          = 9372929;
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
				// The key is a long, so the int key is refused. Callers use long_key_id instead.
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
				return this.computer_group_id;				
			}

			set
			{	
				// This goes through the property rather than the field, so SetProp still records
				// the change.
				this.computer_group_id = value;
			}	
		}

		#region Members

		/// <summary>
		/// The dbsource:computer_group_id backing-field.
		/// 
		/// <summary>
		/// The record identifier: [PK]
		/// </summary>
		[SqlField]
		public long computer_group_id
		{
			get
			{
				return m_computer_group_id;				
			}

			set
			{
				m_computer_group_id = value;
				// The name passed to SetProp must match the property name, so rename both
				// together.
				SetProp("computer_group_id");	    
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
		/// The dbsource:group_id backing-field.
		/// 
		/// </summary>
		[SqlField]
		public long group_id
		{
			get
			{
				return m_group_id;				
			}

			set
			{
				m_group_id = value;
				SetProp("group_id");	    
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
	
		#endregion

		#endregion

		#region Construction and Initialization

		public moe_computer_group()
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

			// Scaling by 0x10000 before AVG keeps fractions that integer averaging would drop.
			// Checksums 1 and 2 give (65536 + 131072) / 2 = 98304, while AVG(1, 2) on BIGINT gives
			// 1. On an empty table AVG returns NULL.
			string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[moe_computer_group] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;

			object o = aTran.Cmd.ExecuteScalar();
			// The empty-table NULL arrives as DBNull and becomes the text "null".
			if( o == DBNull.Value )
				return "null";

			return (string) o;
		}

		/// <summary>
		/// Object factory/transpose.
		/// </summary>
		protected static moe_computer_group ObjectFactory(object[] aValues)
		{
			// The indexes follow the column order of the retrieved row. An unboxing cast throws
			// InvalidCastException on DBNull or on a value boxed as another type, such as int.
			return new moe_computer_group()
			{
		  		computer_group_id = (long) aValues[0],
		  		computer_id = (long) aValues[1],
		  		group_id = (long) aValues[2],
		  		direct = (bool) aValues[3],
		  		entity_id = (long) aValues[4]
			};
		}

		/// <summary>
		/// Binds the SQL params to the arguments in the stored procedures.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			// The position here is the index Marshal and Unmarshal use, so reorder all three
			// together.
			BindParam(aTran, "@computer_group_id", DbType.Int64, 0);
			BindParam(aTran, "@computer_id", DbType.Int64, 0);
			BindParam(aTran, "@group_id", DbType.Int64, 0);
			BindParam(aTran, "@direct", DbType.Boolean, 0);
			BindParam(aTran, "@entity_id", DbType.Int64, 0);
		}

		/// <summary>
		/// Marshal values to the SQL parameters.
		/// </summary>
		protected override void Marshal(Transaction aTran)
		{
		  	base.Marshal(aTran, 0, this.computer_group_id);
		  	base.Marshal(aTran, 1, this.computer_id);
		  	base.Marshal(aTran, 2, this.group_id);
		  	base.Marshal(aTran, 3, this.direct);
		  	base.Marshal(aTran, 4, this.entity_id);
		}

		/// <summary>
		/// Unmarshals OUT/INOUT values from outparameters to fields.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
		  	// This writes the fields directly, so SetProp is not called for values read back.
		  	base.Unmarshal(aTran, ref m_computer_group_id, 0);
		  	base.Unmarshal(aTran, ref m_computer_id, 1);
		  	base.Unmarshal(aTran, ref m_group_id, 2);
		  	base.Unmarshal(aTran, ref m_direct, 3);
		  	base.Unmarshal(aTran, ref m_entity_id, 4);
		}

		/// <summary>
		/// Retrieve all records in this table.
		/// </summary>
		public static moe_computer_group[] RetrieveAll(Transaction aTran)
		{
			// A fresh command replaces whatever aTran.Cmd held before.
			aTran.Cmd                     = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText         = 
				SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);

			aTran.Cmd.CommandType         = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

		#endregion
	}
}
