#region Using directives

using System;

//
//	Inheritance Hierarchy:
//	BriveTor.ASM.DataLayer.BaseLayer.Entity
//	  atr_pick_list
//

using System;
using System.Data;
using System.Data.Common;

using BriveTor.ASM.DataLayer.BaseLayer;




#endregion

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity class that encapsulates the underlying database table: [atr_pick_list]
	/// </summary>
	[System.SerializableAttribute()]
	public class atr_pick_list : Entity<atr_pick_list>
	{						

		/// <summary>
		/// Unmarshal fills these fields by ref and skips SetProp, while the setters call it.
		/// </summary>
		private int m_pick_list_id;
		private string m_name;
		private string m_description;

		#region ...CTOR and Lookups...
		
		/// <summary>
		/// These are the script ids looked up in SqlScripts under Namespace, one per operation.
		/// RetrieveAll reads RetrieveAllSQL.
		/// </summary>
		static atr_pick_list() 
		{ 
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 24183041;
			RetrieveSQL = 24183297;
			RetrieveAllSQL = 24183553;
			RetrieveByValAndSQL = 24183554;
			RetrieveByValOrSQL = 24183555;
			UpdateSQL = 24183809;
			DeleteSQL = 24184065;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="atr_pick_list"/> class.
		/// </summary>
		public atr_pick_list() {}

		#endregion

		#region ...Hash Methods (public and private)...

		/// <summary>
		/// Specific utility method to calculate a hash value for the table
		/// atr_pick_list using all columns in the calculation
		/// </summary>
		/// <remarks>
		/// This method generates a hash value for the table atr_pick_list. The hash value is generated using a combination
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
			
			// Each row's checksum is widened to BIGINT before the multiply by 65536 so that it
			// cannot overflow int. An empty table makes AVG return NULL, which comes back as
			// "null". Rows are read WITH (nolock), so uncommitted changes are included.
			String sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[atr_pick_list] WITH (nolock)";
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
		/// Constructs a <em>atr_pick_list</em> object based upon the input values <em>aValues</em>
		/// </summary>
		/// <param name="aValues"></param>
		/// <returns>atr_pick_list object</returns>
		protected static atr_pick_list ObjectFactory(object[] aValues)
		{
			atr_pick_list rc;

			rc = new atr_pick_list();
			{
				// description is the only column here allowed to be DBNull, and it becomes a null
				// string. pick_list_id and name still throw InvalidCastException on DBNull.
				rc.pick_list_id = (int) aValues[0];
				rc.name = (string) aValues[1];
				rc.description = aValues[2] == System.DBNull.Value ? null : (string)aValues[2];
			}

			return rc;
		}		
		
		/// <summary>
		/// Binds the input parameters to the command of the supplied transaction <em>aTran</em>
		/// </summary>
		/// <param name="aTran"></param>
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam (aTran, "@pick_list_id", DbType.Int32, 0);
			// name is capped at 40 characters. The -1 given for description is the ADO.NET size
			// for an unbounded (max) string.
			EntityBase.BindParam (aTran, "@name", DbType.String, 40);
			EntityBase.BindParam (aTran, "@description", DbType.String, -1);
		}

		#endregion
	
		#region ..Marshal/Unmarshal..

		/// <summary>
		/// Marshals the <em>atr_pick_list</em> instance variables into the command of the transaction
		/// </summary>
		/// <param name="aTran"></param>
		protected override void Marshal(Transaction aTran)
		{		
			// These indexes must stay aligned with BindParams and ObjectFactory.
			base.Marshal (aTran, 0, pick_list_id);
			base.Marshal (aTran, 1, name);
			base.Marshal (aTran, 2, description);
		}

		/// <summary>
		/// Unmarshals the current row of the transaction into the <em>atr_pick_list</em> instance variables 
		/// </summary>
		/// <param name="aTran"></param>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal (aTran, ref m_pick_list_id, 0);	
			base.Unmarshal (aTran, ref m_name, 1);	
			base.Unmarshal (aTran, ref m_description, 2);	
		}

		#endregion
		
		#endregion				

		#region ...Inherited Virtual Methods with methodology for encapsulated connections...

		public static atr_pick_list[] RetrieveAll (Transaction aTran) 
		{					
			// This replaces any command already on the transaction, and it must be set before
			// ExecuteAndConstructArray runs aTran.Cmd.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand ();

			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript (atr_pick_list.Namespace, atr_pick_list.RetrieveAllSQL);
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
			// key_id is an alias for pick_list_id. Setting it goes through that setter and so also
			// calls SetProp.
			get { return pick_list_id; }
			set { pick_list_id = value; }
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
		/// Public property that maps onto the underlying database field: name.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.String"/>
		/// </value>
		[ SqlField ]
		public string name
		{
			get { return m_name; }
			set
			{
				m_name = value;
				SetProp("name");
			}
		}

		/// <summary>
		/// Public property that maps onto the underlying database field: description.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.String"/>
		/// </value>
		[ SqlField ]
		public string description
		{
			get { return m_description; }
			set
			{
				m_description = value;
				SetProp("description");
			}
		}

		#endregion            
	}
}
