using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	// Table [api_parameter]

	/// <summary>
	/// A persistable data object of type <c>api_parameter</c>
	/// </summary>
	[Serializable]
	public class api_parameter : Entity<api_parameter>
	{
		/// <summary>
		/// Each entity type sets these once, in its static constructor. RetrieveAll passes
		/// Namespace and RetrieveAllSQL to SqlScripts.GetSqlScript to fetch the statement text.
		/// </summary>
		static api_parameter()
		{
			Namespace = BaseLayer.SqlScripts.BriveTorNamespace;
			CreateSQL = 983297;
			RetrieveSQL = 983553;
			RetrieveAllSQL = 983809;
			RetrieveByValAndSQL = 983810;
			RetrieveByValOrSQL = 983811;
			UpdateSQL = 984065;
			DeleteSQL = 984321;
		}
		
		/// <summary>
		/// Set or get the value of any primary key for the <c>Entity</c> object
		/// This attribute is not supported for this type of object and should not be set or called
		/// </summary>
		/// 
		public override int key_id { 
			// This entity is keyed by a 64-bit id, so the 32-bit key_id always throws
			// NotSupportedException and callers must go through long_key_id.
			get { throw new NotSupportedException(); } 	
			set { throw new NotSupportedException(); } 
		}
		
		/// <summary>
		/// Set or get the value of a primary key for the <c>Entity</c> object
		/// </summary>
		/// 
		/// <returns>64-bit integer value</returns>
		/// 
		public override long long_key_id {
			get { return parameter_id; } 	
			set { parameter_id = value; }
		}
		
		/// <summary>
		/// Primary key for this persisted class
		/// </summary>
		/// 
		[SqlField()]
		public long parameter_id {
			get { return m_parameter_id; } 
			// The name handed to SetProp matches the property name, so keep the two in step when
			// renaming.
			set { m_parameter_id = value; SetProp("parameter_id"); } 
		}
		private long m_parameter_id  = 0;
		
		[SqlField()]
		public long call_id {
			get { return m_call_id; } 
			set { m_call_id = value; SetProp("call_id"); } 
		}
		private long m_call_id  = 0;
		
		[SqlField()]
		public byte order {
			get { return m_order; } 
			// order is a single unsigned byte, so it holds 0 to 255 and is bound as DbType.Byte.
			set { m_order = value; SetProp("order"); } 
		}
		private byte m_order  = 0;
		
		[SqlField()]
		public int parameter_type_id {
			get { return m_parameter_type_id; } 
			set { m_parameter_type_id = value; SetProp("parameter_type_id"); } 
		}
		private int m_parameter_type_id  = 0;
		
		[SqlField()]
		public int name_id {
			get { return m_name_id; } 
			set { m_name_id = value; SetProp("name_id"); } 
		}
		private int m_name_id  = 0;
		
		[SqlField()]
		public Nullable<long> value_id {
			get { return m_value_id; } 
			set { m_value_id = value; SetProp("value_id"); } 
		}
		private Nullable<long> m_value_id  = null;

		/// <summary>
		/// Constructor for the <c>Entity</c> object
		/// </summary>
		/// 
		public api_parameter()
			:
		base()
		{
		}

		/// <summary>
		/// Calculate the checksum of the table
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		/// <returns>string of this classes checksum</returns>
		///
		static public string Hash(Transaction aTran)
		{
			// CreateCommand must run first, because the lines below set and execute aTran.Cmd.
			aTran.CreateCommand();
			// Row checksums are scaled by 0x10000 before AVG because AVG over BIGINT truncates.
			// Checksums 1 and 2 average to 1 unscaled but to 98304 (1.5 × 65536) scaled. WITH
			// (nolock) lets uncommitted rows take part.
			string sql =
				"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
					"FROM [dbo].[api_parameter] WITH (nolock)";

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			
			object obj = aTran.Cmd.ExecuteScalar();

			// AVG over an empty table yields NULL, which arrives as DBNull and is reported as the
			// string "null".
			if (DBNull.Value == obj )
				return "null";

			return obj.ToString();
		}

		/// <summary>
		/// Protected factory method object constructor
		/// </summary>
		/// <remarks>This factory method re-creates the <c>SQLEntity</c> object from a known good state (database)</remarks>
		/// <param name="aValues">Ordered list of parameters returned from the database</param>
		/// <returns>A fully populated <c>[api_parameter]</c> entity <c>api_parameter</c></returns>
		protected static api_parameter ObjectFactory(object[] aValues)
		{
			api_parameter entity = new api_parameter ();

			// Indexes follow the column order of the retrieve scripts. These casts are unboxings,
			// so each column must hold exactly that type: a tinyint arrives as byte.
			entity.parameter_id = (long)aValues[0];
			entity.call_id = (long)aValues[1];
			entity.order = (byte)aValues[2];
			entity.parameter_type_id = (int)aValues[3];
			entity.name_id = (int)aValues[4];
			// value_id is the only nullable column, so it alone is checked for DBNull.
			entity.value_id = (aValues[5] == DBNull.Value) ? null : (Nullable<long>)(long)aValues[5];
	
			return entity;
		}
		
		/// <summary>
		/// Parameterize the database abstraction and marshal the prepared statment
		/// </summary>
		/// <remarks>The SQL statement contains replaceable parameters in the form @param that map to the actual data type</remarks>
		/// <param name="aTran">Transaction with an open context</param>
		/// 
		protected static void BindParams (Transaction aTran)
		{
			// Parameter names must match the @ placeholders in the SQL scripts. A size of 0 is
			// passed for these fixed-width types.
			EntityBase.BindParam	(aTran, "@parameter_id", DbType.Int64, 0);
			EntityBase.BindParam	(aTran, "@call_id", DbType.Int64, 0);
			EntityBase.BindParam	(aTran, "@order", DbType.Byte, 0);
			EntityBase.BindParam	(aTran, "@parameter_type_id", DbType.Int32, 0);
			EntityBase.BindParam	(aTran, "@name_id", DbType.Int32, 0);
			EntityBase.BindParam	(aTran, "@value_id", DbType.Int64, 0);
		}

		/// <summary>
		/// Marshal the <c>api_parameter</c> object to the database
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		///
		protected override void Marshal (Transaction aTran)
		{
			// Positions 0 to 5 follow the same column order as BindParams and ObjectFactory.
			Marshal (aTran, 0, parameter_id);
			Marshal (aTran, 1, call_id);
			Marshal (aTran, 2, order);
			Marshal (aTran, 3, parameter_type_id);
			Marshal (aTran, 4, name_id);
			Marshal (aTran, 5, value_id);
		}

		/// <summary>
		/// Unmarshal the <c>api_parameter</c> object from the database
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		/// 
		protected override void Unmarshal (Transaction aTran)
		{
			// ref writes go straight to the backing fields, so unlike ObjectFactory no SetProp
			// call is made.
			base.Unmarshal (aTran, ref m_parameter_id, 0);
			base.Unmarshal (aTran, ref m_call_id, 1);
			base.Unmarshal (aTran, ref m_order, 2);
			base.Unmarshal (aTran, ref m_parameter_type_id, 3);
			base.Unmarshal (aTran, ref m_name_id, 4);
			base.Unmarshal (aTran, ref m_value_id, 5);
		}

		/// <summary>
		/// Retrieve all the <c>api_parameter</c> objects
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		/// 
		public static api_parameter[] RetrieveAll(Transaction aTran)
		{
			// A fresh command from the provider factory replaces whatever aTran.Cmd held before.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}
	}
}
