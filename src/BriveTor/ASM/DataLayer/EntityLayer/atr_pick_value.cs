#region Using directives

using System;

//
//	Inheritance Hierarchy:
//	BriveTor.ASM.DataLayer.BaseLayer.Entity
//	  atr_pick_value
//

using System;
using System.Data;
using System.Data.Common;

using BriveTor.ASM.DataLayer.BaseLayer;




#endregion

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity class that encapsulates the underlying database table: [atr_pick_value]
	/// </summary>
	[System.SerializableAttribute()]
	public class atr_pick_value : Entity<atr_pick_value>
	{						

		/// <summary>
		/// Unmarshal writes these fields by ref, bypassing SetProp. ObjectFactory and callers use
		/// the setters.
		/// </summary>
		private int m_pick_value_id;
		private int m_pick_list_id;
		private string m_value;
		private int m_order;

		#region ...CTOR and Lookups...
		
		/// <summary>
		/// These are the script ids resolved through SqlScripts under Namespace. Each operation
		/// fetches its text by one of them, and RetrieveAll uses RetrieveAllSQL.
		/// </summary>
		static atr_pick_value() 
		{ 
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 24248577;
			RetrieveSQL = 24248833;
			RetrieveAllSQL = 24249089;
			RetrieveByValAndSQL = 24249090;
			RetrieveByValOrSQL = 24249091;
			UpdateSQL = 24249345;
			DeleteSQL = 24249601;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="atr_pick_value"/> class.
		/// </summary>
		public atr_pick_value() {}

		#endregion

		#region ...Hash Methods (public and private)...

		/// <summary>
		/// Specific utility method to calculate a hash value for the table
		/// atr_pick_value using all columns in the calculation
		/// </summary>
		/// <remarks>
		/// This method generates a hash value for the table atr_pick_value. The hash value is generated using a combination
		/// of all columns in the calculation
		///
		/// <para>
		/// IMPORTANT: This method uses an unreliable hashing mechanism that is based upon the build in generated checksum features provided
		/// by Microsoft SQL Server.
		/// </para>
		/// <para>
		/// THE HASH VALUE IS NOT GUARANTEED TO BE UNIQUE AND THUS LIMITS THE USE OF THIS HASH METHOD!!!
		/// </para>
		/// </remarks>
		/// <param name="aTran"></param>
		/// <returns>string value that represents the numeric hash value for the table</returns>
		public static string Hash (Transaction aTran)
		{
			aTran.CreateCommand ();
			
			// BINARY_CHECKSUM is cast to BIGINT before scaling by 65536, because a checksum of
			// 40000 times 65536 would exceed the int range. With no rows AVG is NULL and "null" is
			// returned. Reads under nolock include uncommitted rows.
			String sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[atr_pick_value] WITH (nolock)";
			aTran.Cmd.CommandText = sql; 

			aTran.Cmd.CommandType = CommandType.Text;				
			
			object o = aTran.Cmd.ExecuteScalar ();

			if (DBNull.Value == o)
				return "null";				
			else
				return (string) o;
		}
		
		#endregion

		#region ...Inherited Virtual Methods...
		
		#region ..ObjectFactory + BindParams..
		
		/// <summary>
		/// Constructs a <em>atr_pick_value</em> object based upon the input values <em>aValues</em>
		/// </summary>
		/// <param name="aValues"></param>
		/// <returns>atr_pick_value object</returns>
		protected static atr_pick_value ObjectFactory(object[] aValues)
		{
			atr_pick_value rc;

			rc = new atr_pick_value();
			{
				// Indexes 0 to 3 must follow the retrieve scripts' column order. Unlike
				// atr_pick_list.description, value is cast directly here, so a DBNull in any
				// column throws InvalidCastException.
				rc.pick_value_id = (int) aValues[0];
				rc.pick_list_id = (int) aValues[1];
				rc.value = (string) aValues[2];
				rc.order = (int) aValues[3];
			}

			return rc;
		}		
		
		/// <summary>
		/// Binds the input parameters to the command of the supplied transaction <em>aTran</em>
		/// </summary>
		/// <param name="aTran"></param>
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam (aTran, "@pick_value_id", DbType.Int32, 0);
			EntityBase.BindParam (aTran, "@pick_list_id", DbType.Int32, 0);
			// value is capped at 40 characters, the same limit as atr_pick_list.name.
			EntityBase.BindParam (aTran, "@value", DbType.String, 40);
			EntityBase.BindParam (aTran, "@order", DbType.Int32, 0);
		}

		#endregion
	
		#region ..Marshal/Unmarshal..

		/// <summary>
		/// Marshals the <em>atr_pick_value</em> instance variables into the command of the transaction
		/// </summary>
		/// <param name="aTran"></param>
		protected override void Marshal(Transaction aTran)
		{		
			// These indexes must match BindParams and ObjectFactory, or values land in the wrong
			// parameter.
			base.Marshal (aTran, 0, pick_value_id);
			base.Marshal (aTran, 1, pick_list_id);
			base.Marshal (aTran, 2, value);
			base.Marshal (aTran, 3, order);
		}

		/// <summary>
		/// Unmarshals the current row of the transaction into the <em>atr_pick_value</em> instance variables 
		/// </summary>
		/// <param name="aTran"></param>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal (aTran, ref m_pick_value_id, 0);	
			base.Unmarshal (aTran, ref m_pick_list_id, 1);	
			base.Unmarshal (aTran, ref m_value, 2);	
			base.Unmarshal (aTran, ref m_order, 3);	
		}

		#endregion
		
		#endregion				

		#region ...Inherited Virtual Methods with methodology for encapsulated connections...

		public static atr_pick_value[] RetrieveAll (Transaction aTran) 
		{					
			// A fresh command replaces the transaction's current one, and its text and type must
			// be set before ExecuteAndConstructArray runs it.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand ();

			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript (atr_pick_value.Namespace, atr_pick_value.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray (aTran);	
		}

		#endregion
		
		#region ...Properties...

		/// <summary>
		/// Store the 'primary key' id for this entity
		/// </summary>
		public override int key_id 
		{
			// key_id is an alias for pick_value_id, not pick_list_id. Setting it calls SetProp
			// through the pick_value_id setter.
			get { return pick_value_id; }
			set { pick_value_id = value; }
		}

		/// <summary>
		/// Public property that maps onto the underlying database field: pick_value_id.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.Int32"/>
		/// </value>
		[ SqlField ]
		public int pick_value_id
		{
			get { return m_pick_value_id; }
			set
			{
				m_pick_value_id = value;
				SetProp("pick_value_id");
			}
		}

		/// <summary>
		/// Public property that maps onto the underlying database field: pick_list_id.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.Int32"/>
		/// </value>
		[ SqlField ]
		public int pick_list_id
		{
			get { return m_pick_list_id; }
			set
			{
				m_pick_list_id = value;
				SetProp("pick_list_id");
			}
		}

		/// <summary>
		/// Public property that maps onto the underlying database field: value.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.String"/>
		/// </value>
		[ SqlField ]
		public string value
		{
			get { return m_value; }
			set
			{
				m_value = value;
				SetProp("value");
			}
		}

		/// <summary>
		/// Public property that maps onto the underlying database field: order.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.Int32"/>
		/// </value>
		[ SqlField ]
		public int order
		{
			get { return m_order; }
			set
			{
				m_order = value;
				SetProp("order");
			}
		}

		#endregion            
	}
}
