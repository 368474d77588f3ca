/*
 * Maps rows of [dbo].[prod_queue_item] to prod_queue_item objects for the Entity base class. The
 * static constructor names the scripts the base layer runs. ObjectFactory builds an object from a
 * row's value array, and BindParams declares the parameters. Marshal and Unmarshal copy the ten
 * fields to and from those parameters by position. Hash and RetrieveAll run their own commands on
 * the caller's Transaction.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
  using System;
  using System.Data;
  using System.Data.SqlTypes;
  using BriveTor.ASM.DataLayer.BaseLayer;
	using BriveTor.ASM.Common;

  [Serializable]
  public partial class prod_queue_item : Entity<prod_queue_item>
  {
    /// <summary>
    /// Runs once before the type is first used and sets the script identifiers held by the generic
    /// base. RetrieveAll passes RetrieveAllSQL with Namespace to SqlScripts.Singleton.GetSqlScript
    /// to get its SQL text.
    /// </summary>
    static prod_queue_item()
    {
      Namespace = SqlScripts.BriveTorNamespace;
      CreateSQL = 19464449;
      RetrieveSQL = 19464705;
      RetrieveAllSQL = 19464961;
      RetrieveByValAndSQL = 19464962;
      RetrieveByValOrSQL = 19464963;
      UpdateSQL = 19465217;
      DeleteSQL = 19465473;
    }

    // Default Constructor
    public prod_queue_item()
    {
    }

    private int m_queue_item_id;
    
    /// <summary>
    /// Both accessors go through queue_item_id, so assigning key_id also calls SetProp for that
    /// column.
    /// </summary>
    public override int key_id
    {
      get { return queue_item_id; }
      set { queue_item_id = value; }
    }
    
    [SqlField]
    public int queue_item_id
    {
      // fields
			get { return m_queue_item_id; }
			// Each setter stores the value first and then records the column name through SetProp.
			set { m_queue_item_id = value; SetProp("queue_item_id"); }
		}
		private int m_queue_id;
		[SqlField]
		public int queue_id
		{
			// fields
			get { return m_queue_id; }
			set { m_queue_id = value; SetProp("queue_id"); }
		}
		private int m_queue_item_status_id;
		[SqlField]
		public int queue_item_status_id
		{
			// fields
			get { return m_queue_item_status_id; }
			set { m_queue_item_status_id = value; SetProp("queue_item_status_id"); }
		}
		private int m_product_operation_id;
		[SqlField]
		public int product_operation_id
		{
			// fields
			get { return m_product_operation_id; }
			set { m_product_operation_id = value; SetProp("product_operation_id"); }
		}
		private int m_user_id;
		[SqlField]
		public int user_id
		{
			// fields
			get { return m_user_id; }
			set { m_user_id = value; SetProp("user_id"); }
		}
		/// <summary>
		/// A new instance starts queued, processing and processed at the current UTC time, not
		/// null. ObjectFactory overwrites all three from the row, and a DBNull column gives null
		/// for the two nullable ones.
		/// </summary>
		private DateTime m_queued = DateTime.Now.ToUniversalTime();
		[SqlField]
		public DateTime queued
		{
			// fields
			get { return m_queued; }
			set { m_queued = value; SetProp("queued"); }
		}
		private Nullable<DateTime> m_processing = DateTime.Now.ToUniversalTime();
		[SqlField]
		public Nullable<DateTime> processing
		{
			// fields
			get { return m_processing; }
			set { m_processing = value; SetProp("processing"); }
		}
		private Nullable<int> m_task_id = null;
		[SqlField]
		public Nullable<int> task_id
		{
			// fields
			get { return m_task_id; }
			set { m_task_id = value; SetProp("task_id"); }
		}
		private Nullable<DateTime> m_processed = DateTime.Now.ToUniversalTime();
		[SqlField]
		public Nullable<DateTime> processed
		{
			// fields
			get { return m_processed; }
			set { m_processed = value; SetProp("processed"); }
		}
		private byte[] m_data;
		[SqlField]
		public byte[] data
		{
			// fields
			get { return m_data; }
			set { m_data = value; SetProp("data"); }
		}

    /// <summary>
    /// Creates a hash signature for the table enumerated on the transaction ([dbo].[prod_queue_item])
    /// </summary>
    public static string Hash(Transaction aTran)
    {
      aTran.CreateCommand();
      // BINARY_CHECKSUM(*) yields one int per row over all columns, and each is widened to BIGINT,
      // multiplied by 0x10000 (65536) and averaged. For checksums 1 and 3 the products are 65536
      // and 196608, and the integer average 131072 comes back as "131072". WITH (nolock) reads
      // without taking shared locks.
      string sql =
      "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
      "FROM [dbo].[prod_queue_item] WITH (nolock)";
      
      aTran.Cmd.CommandText = sql;
      aTran.Cmd.CommandType = CommandType.Text;
      object result = aTran.Cmd.ExecuteScalar();
      
      // AVG over an empty table gives NULL, which arrives as DBNull and is reported as the string
      // "null".
      if ( System.DBNull.Value == result )
        return "null";
      else
        return (string)result;
    }

    
    // Object Factory
    protected static prod_queue_item ObjectFactory( object[] aValues )
    {
		// Reads values by position 0 to 9, in the same order used by BindParams, Marshal and
		// Unmarshal. The non-nullable casts throw InvalidCastException if handed DBNull.
		prod_queue_item aBObj = new prod_queue_item();
		aBObj.queue_item_id = (int)aValues[0];
		aBObj.queue_id = (int)aValues[1];
		aBObj.queue_item_status_id = (int)aValues[2];
		aBObj.product_operation_id = (int)aValues[3];
		aBObj.user_id = (int)aValues[4];
		aBObj.queued = (DateTime)aValues[5];
		aBObj.processing = aValues[6] != System.DBNull.Value ? (DateTime?)aValues[6] : null;
		aBObj.task_id = aValues[7] != System.DBNull.Value ? (int?)aValues[7] : null;
		aBObj.processed = aValues[8] != System.DBNull.Value ? (DateTime?)aValues[8] : null;
		aBObj.data = aValues[9] != System.DBNull.Value ? (byte[])aValues[9] : null;
      return aBObj;
    }

    // Bind Params for Insert and Update
    protected static void BindParams( Transaction aTran )
    {
		EntityBase.BindParam( aTran, "@queue_item_id", DbType.Int32, 0);
		EntityBase.BindParam( aTran, "@queue_id", DbType.Int32, 0);
		EntityBase.BindParam( aTran, "@queue_item_status_id", DbType.Int32, 0);
		EntityBase.BindParam( aTran, "@product_operation_id", DbType.Int32, 0);
		EntityBase.BindParam( aTran, "@user_id", DbType.Int32, 0);
		EntityBase.BindParam( aTran, "@queued", DbType.DateTime, 0);
		EntityBase.BindParam( aTran, "@processing", DbType.DateTime, 0);
		EntityBase.BindParam( aTran, "@task_id", DbType.Int32, 0);
		EntityBase.BindParam( aTran, "@processed", DbType.DateTime, 0);
		// Fixed-size types pass size 0. Here -1, the ADO.NET convention for a MAX binary value,
		// lets data be of any length.
		EntityBase.BindParam(aTran, "@data", DbType.Binary, -1);
    }

    // Marshaller
    protected override void Marshal( Transaction aTran )
    {
		// Positions must line up with the parameter order in BindParams and with the indices in
		// ObjectFactory and Unmarshal.
		base.Marshal( aTran, 0, queue_item_id );
		base.Marshal( aTran, 1, queue_id );
		base.Marshal( aTran, 2, queue_item_status_id );
		base.Marshal( aTran, 3, product_operation_id );
		base.Marshal( aTran, 4, user_id );
		base.Marshal( aTran, 5, queued );
		base.Marshal( aTran, 6, processing );
		base.Marshal( aTran, 7, task_id );
		base.Marshal( aTran, 8, processed );
		base.Marshal( aTran, 9, data );
	}

    // Unmarshal
    protected override void Unmarshal( Transaction aTran )
    {
		// Writes into the backing fields rather than the properties, so loading values does not
		// call SetProp.
		base.Unmarshal( aTran, ref m_queue_item_id,0 );
		base.Unmarshal( aTran, ref m_queue_id,1 );
		base.Unmarshal( aTran, ref m_queue_item_status_id,2 );
		base.Unmarshal( aTran, ref m_product_operation_id,3 );
		base.Unmarshal( aTran, ref m_user_id,4 );
		base.Unmarshal( aTran, ref m_queued,5 );
		base.Unmarshal( aTran, ref m_processing,6 );
		base.Unmarshal( aTran, ref m_task_id,7 );
		base.Unmarshal( aTran, ref m_processed,8 );
		base.Unmarshal( aTran, ref m_data,9 );
	}
    // RetrieveAll
    public static prod_queue_item[] RetrieveAll(Transaction aTran)
    {
		// Replaces aTran.Cmd with a fresh command, so any command the caller left there is
		// dropped. ExecuteAndConstructArray then returns the result as an array of this type.
		aTran.Cmd = aTran.ProviderFactory.CreateCommand();
        aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
        aTran.Cmd.CommandType = CommandType.Text;
        
        return ExecuteAndConstructArray(aTran);
    }
  }
}
