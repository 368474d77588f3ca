/*
 * Maps rows of [dbo].[prod_queue_item_group_relationship], each joining one queue_item_id to one
 * queue_item_group_id under its own relationship id. The static constructor supplies the base
 * class's script identifiers. ObjectFactory, BindParams, Marshal and Unmarshal carry the three
 * integer columns by positions 0 to 2. Setters record each changed column through SetProp, and
 * RetrieveAll and Hash run on the caller's Transaction.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
  using System;
  using System.Data;
  using System.Data.SqlTypes;
  using BriveTor.ASM.DataLayer.BaseLayer;

  [Serializable]
  public class prod_queue_item_group_relationship : Entity<prod_queue_item_group_relationship>
  {
    /// <summary>
    /// RetrieveAll passes RetrieveAllSQL and Namespace to SqlScripts.Singleton.GetSqlScript to
    /// obtain its SQL.
    /// </summary>
    static prod_queue_item_group_relationship()
    {
      Namespace = SqlScripts.BriveTorNamespace;
      CreateSQL = 19595521;
      RetrieveSQL = 19595777;
      RetrieveAllSQL = 19596033;
      RetrieveByValAndSQL = 19596034;
      RetrieveByValOrSQL = 19596035;
      UpdateSQL = 19596289;
      DeleteSQL = 19596545;
    }

    // Default Constructor
    public prod_queue_item_group_relationship()
    {
    }

    private int m_queue_item_group_relationship_id;
    
    /// <summary>
    /// key_id is the relationship row's own id, not queue_item_id or queue_item_group_id.
    /// </summary>
    public override int key_id
    {
      get { return queue_item_group_relationship_id; }
      set { queue_item_group_relationship_id = value; }
    }
    
    [SqlField]
    public int queue_item_group_relationship_id
    {
      // fields
			get { return m_queue_item_group_relationship_id; }
			set { m_queue_item_group_relationship_id = value; SetProp("queue_item_group_relationship_id"); }
		}
		/// <summary>
		/// Holds a prod_queue_item key, and together with m_queue_item_group_id forms the link this
		/// row records.
		/// </summary>
		private int m_queue_item_id;
		[SqlField]
		public int queue_item_id
		{
			// fields
			get { return m_queue_item_id; }
			set { m_queue_item_id = value; SetProp("queue_item_id"); }
		}
		private int m_queue_item_group_id;
		[SqlField]
		public int queue_item_group_id
		{
			// fields
			get { return m_queue_item_group_id; }
			set { m_queue_item_group_id = value; SetProp("queue_item_group_id"); }
		}

    /// <summary>
    /// Creates a hash signature for the table enumerated on the transaction ([dbo].[prod_queue_item_group_relationship])
    /// </summary>
    public static string Hash(Transaction aTran)
    {
      // A single row with checksum 5 gives 5 × 65536 = 327680, returned as "327680". An empty
      // table returns "null".
      aTran.CreateCommand();
      string sql =
      "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
      "FROM [dbo].[prod_queue_item_group_relationship] WITH (nolock)";
      
      aTran.Cmd.CommandText = sql;
      aTran.Cmd.CommandType = CommandType.Text;
      object result = aTran.Cmd.ExecuteScalar();
      
      if ( System.DBNull.Value == result )
        return "null";
      else
        return (string)result;
    }

    
    // Object Factory
    protected static prod_queue_item_group_relationship ObjectFactory( object[] aValues )
    {
		prod_queue_item_group_relationship aBObj = new prod_queue_item_group_relationship();
		// All three values are unboxed as int with no DBNull check, so each column is expected to
		// be non-null.
		aBObj.queue_item_group_relationship_id = (int)aValues[0];
		aBObj.queue_item_id = (int)aValues[1];
		aBObj.queue_item_group_id = (int)aValues[2];
      return aBObj;
    }

    // Bind Params for Insert and Update
    protected static void BindParams( Transaction aTran )
    {
		EntityBase.BindParam( aTran, "@queue_item_group_relationship_id", DbType.Int32, 0);
		EntityBase.BindParam( aTran, "@queue_item_id", DbType.Int32, 0);
		EntityBase.BindParam( aTran, "@queue_item_group_id", DbType.Int32, 0);
    }

    // Marshaller
    protected override void Marshal( Transaction aTran )
    {
		// Indices must match the column order used by ObjectFactory and Unmarshal.
		base.Marshal( aTran, 0, queue_item_group_relationship_id );
		base.Marshal( aTran, 1, queue_item_id );
		base.Marshal( aTran, 2, queue_item_group_id );
	}

    // Unmarshal
    protected override void Unmarshal( Transaction aTran )
    {
		base.Unmarshal( aTran, ref m_queue_item_group_relationship_id,0 );
		base.Unmarshal( aTran, ref m_queue_item_id,1 );
		base.Unmarshal( aTran, ref m_queue_item_group_id,2 );
	}
    // RetrieveAll
    public static prod_queue_item_group_relationship[] RetrieveAll(Transaction aTran)
    {
		// Overwrites aTran.Cmd and hands it to ExecuteAndConstructArray, which returns the rows as
		// an array of this type.
		aTran.Cmd = aTran.ProviderFactory.CreateCommand();
        aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
        aTran.Cmd.CommandType = CommandType.Text;
        
        return ExecuteAndConstructArray(aTran);
    }
  }
}
