/*
 * Represents one msi_msiassemblyname row, keyed by msiassemblyname_id, with an application_id and
 * the component_, name and value string columns. The static constructor provides the script keys.
 * ObjectFactory, BindParams, Marshal and Unmarshal share one column order, 0 to 4, and must be
 * kept aligned. RetrieveAll loads every row through the inherited ExecuteAndConstructArray, and
 * Hash returns an order-independent checksum average of the table as text, or "null" when it is
 * empty.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
#region Entity class
	[Serializable()]		
	public class msi_msiassemblyname : Entity<msi_msiassemblyname>
	{
		#region Private Member Variables
		private int		m_msiassemblyname_id;
		private int		m_application_id;
		private string		m_component_;
		private string		m_name;
		private string		m_value;
		#endregion
		
		#region Constructors
		public msi_msiassemblyname()
		{ }
		#endregion
		
		static msi_msiassemblyname()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x00E00101;
			RetrieveSQL = 0x00E00201;
			RetrieveAllSQL = 0x00E00301;
			RetrieveByValAndSQL = 0x00E00302;
			RetrieveByValOrSQL = 0x00E00303;
			UpdateSQL = 0x00E00401;
			DeleteSQL = 0x00E00501;
		}
		#region Public Hash Method
		/// <summary>
		/// Returns the integer average of the scaled row checksums as NVARCHAR(32). A single row
		/// with checksum 3 returns "196608".
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_msiassemblyname] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object resultval = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == resultval)
			{
				return "null";
			}
			else
			{
				return (string)resultval;
			}
		}
		#endregion

		#region Factory construction of readonly object
		/// <summary>
		/// Inside this initializer, name and value refer to the properties being set. DBNull in
		/// slots 2 to 4 becomes null, while slots 0 and 1 must hold ints.
		/// </summary>
		protected static new msi_msiassemblyname ObjectFactory(object[] aValues)
			{
				return new msi_msiassemblyname
				{
					msiassemblyname_id = (int)aValues[0],
					application_id = (int)aValues[1],
					component_ = (aValues[2] == DBNull.Value) ? null : (string)aValues[2],
					name = (aValues[3] == DBNull.Value) ? null : (string)aValues[3],
					value = (aValues[4] == DBNull.Value) ? null : (string)aValues[4],
				};
			}
		#endregion
		#region Bind parameter for SQL Query
		protected static void BindParams(Transaction aTran)
		{

					EntityBase.BindParam(aTran, "@msiassemblyname_id", DbType.Int32, 0);
					EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
					EntityBase.BindParam(aTran, "@component_", DbType.String, 512);
					// name and value are both sized 1024, twice the 512 used for component_.
					EntityBase.BindParam(aTran, "@name", DbType.String, 1024);
					EntityBase.BindParam(aTran, "@value", DbType.String, 1024);
			}
		#endregion
		#region Marshal data from the object
		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, msiassemblyname_id);
			base.Marshal(aTran, 1, application_id);
			base.Marshal(aTran, 2, component_);
			base.Marshal(aTran, 3, name);
			base.Marshal(aTran, 4, value);
		}
		#endregion
		#region Unmarshal data into the object
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, out m_msiassemblyname_id, 0);
			base.Unmarshal(aTran, out m_application_id, 1);
			base.Unmarshal(aTran, out m_component_, 2);
			base.Unmarshal(aTran, out m_name, 3);
			base.Unmarshal(aTran, out m_value, 4);
		}
		#endregion
		#region Retrieve all Method
		/// <summary>
		/// Starts from a new provider command, so the command text and type set here are the only
		/// ones on it, then returns the array built by ExecuteAndConstructArray.
		/// </summary>
		public static msi_msiassemblyname[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return (ExecuteAndConstructArray(aTran));
		}
		#endregion
		#region Properties
		/// <summary>
		/// Maps the generic key to msiassemblyname_id through its setter, so SetProp is called on
		/// assignment.
		/// </summary>
		public override int key_id { get { return msiassemblyname_id; } set { msiassemblyname_id = value; } }

		#region Column Member Variables and Properties

		#region msiassemblyname_id Property 
		[SqlField()]
		public int msiassemblyname_id
		{
			get { return m_msiassemblyname_id; }
			set 
			{
                m_msiassemblyname_id = value;
                SetProp("msiassemblyname_id");
			}
		}
		#endregion
		#region application_id Property 
		[SqlField()]
		public int application_id
		{
			get { return m_application_id; }
			set 
			{
                m_application_id = value;
                SetProp("application_id");
			}
		}
		#endregion
		#region component_ Property 
		[SqlField()]
		public string component_
		{
			get { return m_component_; }
			set 
			{
                m_component_ = value;
                SetProp("component_");
			}
		}
		#endregion
		#region name Property 
		[SqlField()]
		public string name
		{
			get { return m_name; }
			set 
			{
                m_name = value;
                SetProp("name");
			}
		}
		#endregion
		#region value Property 
		[SqlField()]
		public string value
		{
			get { return m_value; }
			set 
			{
                // Inside this setter, value is the implicit setter parameter rather than the
                // property, so this line stores the incoming value in m_value.
                m_value = value;
                SetProp("value");
			}
		}
		#endregion
		#endregion
		#endregion
	}
#endregion
}
