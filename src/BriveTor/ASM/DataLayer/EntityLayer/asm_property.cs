using System;
using System.Data;
using System.Data.SqlClient;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Represents the asm_property entity
	/// </summary>

	[Serializable]
	public class asm_property : Entity<asm_property>
	{
		#region Private Members

		private int m_property_id;
		private string m_name;
		private string m_type;
		#endregion
        /// <summary>
        /// The ids below are stored on the closed base type Entity&lt;asm_property&gt;, so each
        /// entity type keeps its own set. This constructor runs before the first new asm_property()
        /// or first use of a static member declared here, such as RetrieveAll. Touching
        /// Entity&lt;asm_property&gt; alone does not run it.
        /// </summary>
        static asm_property()
        {
            Entity<asm_property>.Namespace = SqlScripts.BriveTorNamespace;
                        Entity<asm_property>.CreateSQL = 0x460101;
            Entity<asm_property>.RetrieveSQL = 0x460201;
            Entity<asm_property>.RetrieveAllSQL = 0x460301;
            Entity<asm_property>.RetrieveByValAndSQL = 0x460302;
            Entity<asm_property>.RetrieveByValOrSQL = 0x460303;
            Entity<asm_property>.UpdateSQL = 0x460401;
            Entity<asm_property>.DeleteSQL = 0x460501;

                    }

        #region Class Properties

        /// <summary>
        /// The primary key member that is unique to every record in storage.
        /// </summary>
        public override int key_id
        {
            // Both accessors go through property_id, so setting key_id also calls
            // SetProp("property_id").
            get { return property_id; }
            set { property_id = value; }
        }

        /// <summary>
        /// Gets/Sets the property_id property/column.
        /// </summary>
		[SqlField]
		public int property_id
		{
			get
			{
				return m_property_id;
			}
			set
			{
				m_property_id = value;
				SetProp("property_id");
			}
		}

        /// <summary>
        /// Gets/Sets the name property/column.
        /// </summary>
		[SqlField]
		public string name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
				SetProp("name");
			}
		}

        /// <summary>
        /// Gets/Sets the type property/column.
        /// </summary>
		[SqlField]
		public string type
		{
			get
			{
				return m_type;
			}
			set
			{
				m_type = value;
				SetProp("type");
			}
		}
		#endregion

		#region Contructor
		/// <summary>
		/// Default constructor.
		/// </summary>
		public asm_property()
		{
        }
        #endregion

        #region Utility Members

        /// <summary>
        /// Gets a hash of all data in the table
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // AVG over no rows yields NULL, which is handled below. Each checksum is scaled by
            // 0x10000 before averaging because AVG of BIGINT drops the fraction: checksums 1 and 2
            // average to 1 unscaled, but to 98304 scaled. NOLOCK reads without shared locks, so
            // uncommitted rows can affect the result.
            string strSQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_property] WITH (nolock)";
            aTran.Cmd.CommandText = strSQL;
            aTran.Cmd.CommandType = CommandType.Text;
            object o = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == o)
            {
                return "null";
            }
            return (string)o;
        }

        /// <summary>
        /// A factory method to create an entity from the values passed in.
        /// </summary>
        /// <param name="aValues">The "row" of values that will be used to 
        /// initialize the entity.</param>
        protected static asm_property ObjectFactory(object[] aValues)
        {
            // Positions 0 to 2 must match the column order the RetrieveAll script returns. There
            // is no DBNull check here, so a NULL name or type throws InvalidCastException.
            return new asm_property
            {
				property_id = (int)aValues[0],
				name = (string)aValues[1],
				type = (string)aValues[2],
				};
        }

        /// <summary>
        /// A shared method to bind entity class properties to the database
        /// stored procedures.
        /// </summary>
        /// <param name="aTran">The Transaction instance which includes 
        /// the DbCommand that will be used to make the database call.
        /// </param>
        protected static void BindParams(Transaction aTran)
        {
            // Keep this order in step with the indexes used in Marshal and Unmarshal.
            BindParam(aTran, "@property_id", DbType.Int32, 0);
            BindParam(aTran, "@name", DbType.String, 512);
            BindParam(aTran, "@type", DbType.String, 512);
        }

        /// <summary>
        /// An instance method to be called before saving the entity,
        /// it marshals values in the entity into the PrepareCommand 
        /// of the Transaction instance passed in.
        /// </summary>
        /// <param name="aTran">The Transaction instance which includes 
        /// the DbCommand that will be used to make the database call.
        /// </param>
        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, property_id);
            base.Marshal(aTran, 1, name);
            base.Marshal(aTran, 2, type);
        }

        /// <summary>
        /// An instance method to be called after loading the entity,
        /// it unmarshals values out of the result records and into 
        /// the local entity variables. The values unmarshalled out of 
        /// the result stream are used to populate this instance.
        /// </summary>
        /// <param name="aTran">The Transaction instance which includes 
        /// the DbCommand that will be used to make the database call.
        /// </param>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref m_property_id, 0);
            base.Unmarshal(aTran, ref m_name, 1);
            base.Unmarshal(aTran, ref m_type, 2);
        }
        #endregion

		#region Static Retrieve Methods



		/// <summary>
		/// Retrieves a list of all the asm_property entities stored.
		/// </summary>
		/// <param name="aTran">The Transaction instance which includes 
		/// the DbCommand that will be used to make the database call.
		/// </param>
		/// <returns>An array of entities constructed by the Retrieval.
		/// </returns>
		public static asm_property[] RetrieveAll(Transaction aTran)
		{
			// A new command is assigned so that parameters or text from earlier calls on this
			// transaction do not carry over.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
		    return ExecuteAndConstructArray(aTran);
		}
		#endregion
	}

}
