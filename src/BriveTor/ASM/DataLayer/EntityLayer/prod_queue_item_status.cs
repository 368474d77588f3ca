/*
 * Maps rows of [dbo].[prod_queue_item_status], where each status carries a queue_id, a name and a
 * description. prod_queue_item stores the id in queue_item_status_id. The queue queries in
 * prod_queue_item resolve status ids by name, for example 'processing' and 'completed'.
 * ObjectFactory, BindParams, Marshal and Unmarshal handle the four columns in positions 0 to 3,
 * and setters record changes through SetProp.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
  using System;
  using System.Data;
  using System.Data.SqlTypes;
  using BriveTor.ASM.DataLayer.BaseLayer;

  [Serializable]
  public class prod_queue_item_status : Entity<prod_queue_item_status>
  {
    /// <summary>
    /// Sets this type's script identifiers once; they are paired with Namespace when the base layer
    /// fetches SQL text.
    /// </summary>
    static prod_queue_item_status()
    {
      Namespace = SqlScripts.BriveTorNamespace;
      CreateSQL = 19661057;
      RetrieveSQL = 19661313;
      RetrieveAllSQL = 19661569;
      RetrieveByValAndSQL = 19661570;
      RetrieveByValOrSQL = 19661571;
      UpdateSQL = 19661825;
      DeleteSQL = 19662081;
    }

    // Default Constructor
    public prod_queue_item_status()
    {
    }

    private int m_queue_item_status_id;
    
    /// <summary>
    /// Maps the generic key onto queue_item_status_id in both directions.
    /// </summary>
    public override int key_id
    {
      get { return queue_item_status_id; }
      set { queue_item_status_id = value; }
    }
    
    [SqlField]
    public int queue_item_status_id
    {
      // fields
			get { return m_queue_item_status_id; }
			set { m_queue_item_status_id = value; SetProp("queue_item_status_id"); }
		}
		private int m_queue_id;
		[SqlField]
		public int queue_id
		{
			// fields
			get { return m_queue_id; }
			set { m_queue_id = value; SetProp("queue_id"); }
		}
		/// <summary>
		/// name is the value matched as text by the queue queries; for example,
		/// RetrieveProcessingQueue compares it with item_status.
		/// </summary>
		private string m_name;
		[SqlField]
		public string name
		{
			// fields
			get { return m_name; }
			set { m_name = value; SetProp("name"); }
		}
		private string m_description;
		[SqlField]
		public string description
		{
			// fields
			get { return m_description; }
			set { m_description = value; SetProp("description"); }
		}

    /// <summary>
    /// Creates a hash signature for the table enumerated on the transaction ([dbo].[prod_queue_item_status])
    /// </summary>
    public static string Hash(Transaction aTran)
    {
      // Returns the average of BINARY_CHECKSUM(*) times 65536 as text. For checksums 2 and 4 that
      // is (131072 + 262144) / 2 = 196608.
      aTran.CreateCommand();
      string sql =
      "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
      "FROM [dbo].[prod_queue_item_status] WITH (nolock)";
      
      aTran.Cmd.CommandText = sql;
      aTran.Cmd.CommandType = CommandType.Text;
      object result = aTran.Cmd.ExecuteScalar();
      
      if ( System.DBNull.Value == result )
        return "null";
      else
        return (string)result;
    }

    
    // Object Factory
    protected static prod_queue_item_status ObjectFactory( object[] aValues )
    {
		prod_queue_item_status aBObj = new prod_queue_item_status();
		// name and description are cast without a DBNull check, unlike the nullable columns of
		// prod_queue_item.
		aBObj.queue_item_status_id = (int)aValues[0];
		aBObj.queue_id = (int)aValues[1];
		aBObj.name = (string)aValues[2];
		aBObj.description = (string)aValues[3];
      return aBObj;
    }

    // Bind Params for Insert and Update
    protected static void BindParams( Transaction aTran )
    {
		EntityBase.BindParam( aTran, "@queue_item_status_id", DbType.Int32, 0);
		EntityBase.BindParam( aTran, "@queue_id", DbType.Int32, 0);
		// Sizes 128 and 512 match those used for the same columns of prod_queue_item_group.
		EntityBase.BindParam( aTran, "@name", DbType.String, 128);
		EntityBase.BindParam( aTran, "@description", DbType.String, 512);
    }

    // Marshaller
    protected override void Marshal( Transaction aTran )
    {
		base.Marshal( aTran, 0, queue_item_status_id );
		base.Marshal( aTran, 1, queue_id );
		base.Marshal( aTran, 2, name );
		base.Marshal( aTran, 3, description );
	}

    // Unmarshal
    protected override void Unmarshal( Transaction aTran )
    {
		base.Unmarshal( aTran, ref m_queue_item_status_id,0 );
		base.Unmarshal( aTran, ref m_queue_id,1 );
		base.Unmarshal( aTran, ref m_name,2 );
		base.Unmarshal( aTran, ref m_description,3 );
	}
    // RetrieveAll
    public static prod_queue_item_status[] RetrieveAll(Transaction aTran)
    {
		// A new command replaces aTran.Cmd before the script text is loaded and executed.
		aTran.Cmd = aTran.ProviderFactory.CreateCommand();
        aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
        aTran.Cmd.CommandType = CommandType.Text;
        
        return ExecuteAndConstructArray(aTran);
    }
  }
}
