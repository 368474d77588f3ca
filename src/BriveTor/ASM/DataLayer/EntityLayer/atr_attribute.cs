#region Using directives

using System;

//
//	Inheritance Hierarchy:
//	BriveTor.ASM.DataLayer.BaseLayer.Entity
//	  atr_attribute
//

using System;
using System.Data;
using System.Data.Common;

using BriveTor.ASM.DataLayer.BaseLayer;




#endregion

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity class that encapsulates the underlying database table: [atr_attribute]
	/// </summary>
	[System.SerializableAttribute()]
	public partial class atr_attribute : Entity<atr_attribute>
	{						

		/// <summary>
		/// Unmarshal writes these fields directly by ref, so it bypasses the property setters and
		/// their SetProp calls. ObjectFactory and callers go through the setters instead.
		/// </summary>
		private int m_attribute_id;
		private string m_unique_identifier;
		private string m_name;
		private string m_data_type;
		private bool m_module_dependant;
		private bool m_locked;
		private bool m_show_in_applist;
		private bool m_show_in_overview;
		private bool m_show_in_issues_action;
		private bool m_show_in_remediation;
		private int m_order;
		private bool m_is_system;

		#region ...CTOR and Lookups...
		
		/// <summary>
		/// These are ids of the scripts looked up in SqlScripts under Namespace, one per operation.
		/// For example, RetrieveAll fetches its text with GetSqlScript(Namespace, RetrieveAllSQL),
		/// so each id must exist in the script store for its operation to run.
		/// </summary>
		static atr_attribute() 
		{ 
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 23789825;
			RetrieveSQL = 23790081;
			RetrieveAllSQL = 23790337;
			RetrieveByValAndSQL = 23790338;
			RetrieveByValOrSQL = 23790339;
			UpdateSQL = 23790593;
			DeleteSQL = 23790849;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="atr_attribute"/> class.
		/// </summary>
		public atr_attribute() {}

		#endregion

		#region ...Hash Methods (public and private)...

		/// <summary>
		/// Specific utility method to calculate a hash value for the table
		/// atr_attribute using all columns in the calculation
		/// </summary>
		/// <remarks>
		/// This method generates a hash value for the table atr_attribute. The hash value is generated using a combination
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
			
			// BINARY_CHECKSUM returns int, so it is widened to BIGINT before the multiply by
			// 0x10000 (65536). A checksum of 40000 would otherwise give 2,621,440,000, past the
			// int maximum of 2,147,483,647. Rows read WITH (nolock) include uncommitted changes,
			// so the result can shift between calls.
			String sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[atr_attribute] WITH (nolock)";
			aTran.Cmd.CommandText = sql; 

			aTran.Cmd.CommandType = CommandType.Text;				
			
			object o = aTran.Cmd.ExecuteScalar ();

			// AVG over an empty table yields NULL. That arrives here as DBNull and is reported as
			// the literal string "null".
			if (DBNull.Value == o)
				return "null";				
			else
				return (string) o;
		}
		
		#endregion

		#region ...Inherited Virtual Methods...
		
		#region ..ObjectFactory + BindParams..
		
		/// <summary>
		/// Constructs a <em>atr_attribute</em> object based upon the input values <em>aValues</em>
		/// </summary>
		/// <param name="aValues"></param>
		/// <returns>atr_attribute object</returns>
		protected static atr_attribute ObjectFactory(object[] aValues)
		{
			atr_attribute rc;

			rc = new atr_attribute();
			{
				// Indexes 0 to 11 must match the column order of the retrieve scripts and the
				// indexes used in Marshal and Unmarshal. These casts throw InvalidCastException on
				// a DBNull column, so every column read here must be non-null.
				rc.attribute_id = (int) aValues[0];
				rc.unique_identifier = (string) aValues[1];
				rc.name = (string) aValues[2];
				rc.data_type = (string) aValues[3];
				rc.module_dependant = (bool) aValues[4];
				rc.locked = (bool) aValues[5];
				rc.show_in_applist = (bool) aValues[6];
				rc.show_in_overview = (bool) aValues[7];
				rc.show_in_issues_action = (bool) aValues[8];
				rc.show_in_remediation = (bool) aValues[9];
				rc.order = (int) aValues[10];
				rc.is_system = (bool) aValues[11];
			}

			return rc;
		}		
		
		/// <summary>
		/// Binds the input parameters to the command of the supplied transaction <em>aTran</em>
		/// </summary>
		/// <param name="aTran"></param>
		protected static void BindParams(Transaction aTran)
		{
			// Parameters are bound in the same 0 to 11 order as Marshal. The text columns are
			// capped at 50 characters, and 0 is passed as the size for fixed-size types.
			EntityBase.BindParam (aTran, "@attribute_id", DbType.Int32, 0);
			EntityBase.BindParam (aTran, "@unique_identifier", DbType.String, 50);
			EntityBase.BindParam (aTran, "@name", DbType.String, 50);
			EntityBase.BindParam (aTran, "@data_type", DbType.String, 50);
			EntityBase.BindParam (aTran, "@module_dependant", DbType.Boolean, 0);
			EntityBase.BindParam (aTran, "@locked", DbType.Boolean, 0);
			EntityBase.BindParam (aTran, "@show_in_applist", DbType.Boolean, 0);
			EntityBase.BindParam (aTran, "@show_in_overview", DbType.Boolean, 0);
			EntityBase.BindParam (aTran, "@show_in_issues_action", DbType.Boolean, 0);
			EntityBase.BindParam (aTran, "@show_in_remediation", DbType.Boolean, 0);
			EntityBase.BindParam (aTran, "@order", DbType.Int32, 0);
			EntityBase.BindParam (aTran, "@is_system", DbType.Boolean, 0);
		}

		#endregion
	
		#region ..Marshal/Unmarshal..

		/// <summary>
		/// Marshals the <em>atr_attribute</em> instance variables into the command of the transaction
		/// </summary>
		/// <param name="aTran"></param>
		protected override void Marshal(Transaction aTran)
		{		
			// The index positions must stay in step with BindParams and ObjectFactory. Reordering
			// one without the others puts values into the wrong parameter.
			base.Marshal (aTran, 0, attribute_id);
			base.Marshal (aTran, 1, unique_identifier);
			base.Marshal (aTran, 2, name);
			base.Marshal (aTran, 3, data_type);
			base.Marshal (aTran, 4, module_dependant);
			base.Marshal (aTran, 5, locked);
			base.Marshal (aTran, 6, show_in_applist);
			base.Marshal (aTran, 7, show_in_overview);
			base.Marshal (aTran, 8, show_in_issues_action);
			base.Marshal (aTran, 9, show_in_remediation);
			base.Marshal (aTran, 10, order);
			base.Marshal (aTran, 11, is_system);
		}

		/// <summary>
		/// Unmarshals the current row of the transaction into the <em>atr_attribute</em> instance variables 
		/// </summary>
		/// <param name="aTran"></param>
		protected override void Unmarshal(Transaction aTran)
		{
			// This writes the backing fields by ref, so SetProp is not called for values loaded
			// this way.
			base.Unmarshal (aTran, ref m_attribute_id, 0);	
			base.Unmarshal (aTran, ref m_unique_identifier, 1);	
			base.Unmarshal (aTran, ref m_name, 2);	
			base.Unmarshal (aTran, ref m_data_type, 3);	
			base.Unmarshal (aTran, ref m_module_dependant, 4);	
			base.Unmarshal (aTran, ref m_locked, 5);	
			base.Unmarshal (aTran, ref m_show_in_applist, 6);	
			base.Unmarshal (aTran, ref m_show_in_overview, 7);	
			base.Unmarshal (aTran, ref m_show_in_issues_action, 8);	
			base.Unmarshal (aTran, ref m_show_in_remediation, 9);	
			base.Unmarshal (aTran, ref m_order, 10);	
			base.Unmarshal (aTran, ref m_is_system, 11);	
		}

		#endregion
		
		#endregion				

		#region ...Inherited Virtual Methods with methodology for encapsulated connections...

		public static atr_attribute[] RetrieveAll (Transaction aTran) 
		{					
			// This replaces whatever command the transaction held. ExecuteAndConstructArray runs
			// aTran.Cmd, so its text and type must be set before that call.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand ();

			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript (atr_attribute.Namespace, atr_attribute.RetrieveAllSQL);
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
			// key_id is an alias for attribute_id. Setting it goes through the attribute_id setter
			// and so also calls SetProp.
			get { return attribute_id; }
			set { attribute_id = value; }
		}

		/// <summary>
		/// Public property that maps onto the underlying database field: attribute_id.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.Int32"/>
		/// </value>
		[ SqlField ]
		public int attribute_id
		{
			get { return m_attribute_id; }
			set
			{
				m_attribute_id = value;
				// The string passed is the property's own name, so renaming the property means
				// renaming it here too.
				SetProp("attribute_id");
			}
		}

		/// <summary>
		/// Public property that maps onto the underlying database field: unique_identifier.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.String"/>
		/// </value>
		[ SqlField ]
		public string unique_identifier
		{
			get { return m_unique_identifier; }
			set
			{
				m_unique_identifier = value;
				SetProp("unique_identifier");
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
		/// Public property that maps onto the underlying database field: data_type.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.String"/>
		/// </value>
		[ SqlField ]
		public string data_type
		{
			get { return m_data_type; }
			set
			{
				m_data_type = value;
				SetProp("data_type");
			}
		}

		/// <summary>
		/// Public property that maps onto the underlying database field: module_dependant.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.Boolean"/>
		/// </value>
		[ SqlField ]
		public bool module_dependant
		{
			get { return m_module_dependant; }
			set
			{
				m_module_dependant = value;
				SetProp("module_dependant");
			}
		}

		/// <summary>
		/// Public property that maps onto the underlying database field: locked.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.Boolean"/>
		/// </value>
		[ SqlField ]
		public bool locked
		{
			get { return m_locked; }
			set
			{
				m_locked = value;
				SetProp("locked");
			}
		}

		/// <summary>
		/// Public property that maps onto the underlying database field: show_in_applist.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.Boolean"/>
		/// </value>
		[ SqlField ]
		public bool show_in_applist
		{
			get { return m_show_in_applist; }
			set
			{
				m_show_in_applist = value;
				SetProp("show_in_applist");
			}
		}

		/// <summary>
		/// Public property that maps onto the underlying database field: show_in_overview.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.Boolean"/>
		/// </value>
		[ SqlField ]
		public bool show_in_overview
		{
			get { return m_show_in_overview; }
			set
			{
				m_show_in_overview = value;
				SetProp("show_in_overview");
			}
		}

		/// <summary>
		/// Public property that maps onto the underlying database field: show_in_issues_action.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.Boolean"/>
		/// </value>
		[ SqlField ]
		public bool show_in_issues_action
		{
			get { return m_show_in_issues_action; }
			set
			{
				m_show_in_issues_action = value;
				SetProp("show_in_issues_action");
			}
		}

		/// <summary>
		/// Public property that maps onto the underlying database field: show_in_remediation.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.Boolean"/>
		/// </value>
		[ SqlField ]
		public bool show_in_remediation
		{
			get { return m_show_in_remediation; }
			set
			{
				m_show_in_remediation = value;
				SetProp("show_in_remediation");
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

		/// <summary>
		/// Public property that maps onto the underlying database field: is_system.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.Boolean"/>
		/// </value>
		[ SqlField ]
		public bool is_system
		{
			get { return m_is_system; }
			set
			{
				m_is_system = value;
				SetProp("is_system");
			}
		}

		#endregion            
	}
}
