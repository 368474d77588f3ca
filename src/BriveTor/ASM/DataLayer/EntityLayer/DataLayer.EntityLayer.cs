/*
 * Maps five tables onto serializable entity classes built on Entity<T>: upload data segments,
 * layer groups, layers, layer sets and the rows that link groups to sets. Each class's static
 * constructor registers its script namespace and SQL script ids before any other member runs.
 * RetrieveAll loads those scripts through SqlScripts and hands the command on the shared
 * Transaction to ExecuteAndConstructArray. Rows are mapped to and from each entity through
 * ObjectFactory, BindParams, Marshal and Unmarshal, which all use the same column order.
 * gen_upload_data adds queries that load SQL from embedded resource scripts and run them on
 * commands the transaction creates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using System.Data.Common;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity for one segment of uploaded binary data; offset and length describe where the bytes
	/// sit within the upload named by upload_id.
	/// </summary>
	[System.Serializable]
	public class gen_upload_data : Entity<gen_upload_data>
	{
		/// <summary>
		/// Backing fields are written directly by Unmarshal through ref, so loading a row that way
		/// skips the SetProp calls made by the public setters.
		/// </summary>
		private long m_data_id;
		private long m_upload_id;
		private byte[] m_data;
		private long m_offset;
		private long m_length;

		/// <summary>
		/// Runs once, before the first use of the type, so the script ids are set before
		/// RetrieveAll or any base operation reads them.
		/// </summary>
		static gen_upload_data()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 8978689;
			RetrieveSQL = 8978945;
			RetrieveAllSQL = 8979201;
			RetrieveByValAndSQL = 8979202;
			RetrieveByValOrSQL = 8979203;
			UpdateSQL = 8979457;
			DeleteSQL = 8979713;
		}


		/// <summary>
		/// This entity has no int key, so reading or writing key_id always throws; callers must use
		/// long_key_id.
		/// </summary>
		public override int key_id { set { throw new System.NotSupportedException();} get { throw new System.NotSupportedException(); } }
		/// <summary>
		/// The 64-bit key maps onto data_id, and writing it goes through that setter and its
		/// SetProp call.
		/// </summary>
		public override long long_key_id {set {  data_id = value;} get { return data_id; } }

		public gen_upload_data(){}
		//!! Hash routine may be inefficient on large tables!
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// Averages BINARY_CHECKSUM over every row, scales the average by 0x10000 and returns
			// it as text. NOLOCK reads without taking shared locks, so rows still being written
			// can affect the value.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[gen_upload_data] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			// AVG over an empty table yields NULL, which reaches here as DBNull and is returned as
			// the literal text "null".
			if (DBNull.Value == result)
				return "null";
			return (string)result;
		}

		/// <summary>
		/// Each setter stores the value and then passes the property name to SetProp, so assigning
		/// through a property, as ObjectFactory does, calls SetProp once for each field.
		/// </summary>
		[SqlField]		public long data_id { set { m_data_id = value; SetProp(@"data_id"); } get { return m_data_id; } }
		[SqlField]		public long upload_id { set { m_upload_id = value; SetProp(@"upload_id"); } get { return m_upload_id; } }
		[SqlField]		public byte[] data { set { m_data = value; SetProp(@"data"); } get { return m_data; } }
		[SqlField]		public long offset { set { m_offset = value; SetProp(@"offset"); } get { return m_offset; } }
		[SqlField]		public long length { set { m_length = value; SetProp(@"length"); } get { return m_length; } }

		#region Outer-Marshall Methods
		/// <summary>
		/// Expects values in column order data_id, upload_id, data, offset, length. Only the data
		/// slot is cast to byte[]; the other four are unboxed as Int64.
		/// </summary>
		protected static gen_upload_data ObjectFactory(object[] aValues)
		{
			return new gen_upload_data()
			{
				data_id = (System.Int64) aValues[0]
				,upload_id = (System.Int64) aValues[1]
				,data = (byte[]) aValues[2]
				,offset = (System.Int64) aValues[3]
				,length = (System.Int64) aValues[4]
			};
		}

		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@data_id", DbType.Int64, 0);
			EntityBase.BindParam(aTran, "@upload_id", DbType.Int64, 0);
			// The binary parameter is bound with size -1, while the fixed-width Int64 parameters
			// use 0.
			EntityBase.BindParam(aTran, "@data", DbType.Binary, -1);
			EntityBase.BindParam(aTran, "@offset", DbType.Int64, 0);
			EntityBase.BindParam(aTran, "@length", DbType.Int64, 0);
		}

		/// <summary>
		/// The ordinals 0 to 4 follow the declaration order in BindParams and the slot order in
		/// ObjectFactory; reordering any one of these without the others would pair values with the
		/// wrong columns.
		/// </summary>
		protected override void Marshal(Transaction aTran) 
		{
			base.Marshal(aTran, 0, data_id); // 0
			base.Marshal(aTran, 1, upload_id); // 1
			base.Marshal(aTran, 2, data); // 2
			base.Marshal(aTran, 3, offset); // 3
			base.Marshal(aTran, 4, length); // 4
		}

		/// <summary>
		/// Fills the backing fields from the same ordinals Marshal writes to.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_data_id, 0); // 0
			base.Unmarshal(aTran, ref m_upload_id, 1); // 1
			base.Unmarshal(aTran, ref m_data, 2); // 2
			base.Unmarshal(aTran, ref m_offset, 3); // 3
			base.Unmarshal(aTran, ref m_length, 4); // 4
		}
		#endregion
		public static gen_upload_data[] RetrieveAll(Transaction aTran)
		{
			// Replaces the transaction's current command with a new one from the provider factory,
			// because ExecuteAndConstructArray runs whatever command is held in aTran.Cmd.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, Entity<gen_upload_data>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}
		#region SQL_METHODS
		/// <summary>
		/// Runs the embedded delete_orphaned_from_upload script with no parameters and ignores the
		/// affected-row count.
		/// </summary>
		public static void DeleteAbandonedData(Transaction transaction)
		{
			using (DbCommand command = transaction.CreateCommand())
			{
				command.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.gen_upload_data.delete_orphaned_from_upload.sql");
				command.ExecuteNonQuery();
			}
		}
	
		public static void DeleteFromUpload(Transaction transaction, Int64 upload_id)
		{
			using (DbCommand command = transaction.CreateCommand())
			{
				command.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.gen_upload_data.delete_from_upload.sql");
				DbParameter param = command.CreateParameter();
				param.DbType = DbType.Int64;
				param.ParameterName = "@upload_id";
				param.Value = upload_id;
				command.Parameters.Add(param);
				command.ExecuteNonQuery();
			}
		}
	
		/// <summary>
		/// Returns lightweight entities for one upload, built from the get_segments_without_data
		/// script. If no rows match, the result is an empty array.
		/// </summary>
		public static gen_upload_data[] GetSegmentsWithoutData(Transaction transaction, Int64 upload_id)
		{
			List<gen_upload_data> list = new List<gen_upload_data>();
			using (DbCommand command = transaction.CreateCommand())
			{
				command.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.gen_upload_data.get_segments_without_data.sql");
				DbParameter param = command.CreateParameter();
				param.DbType = DbType.Int64;
				param.ParameterName = "@upload_id";
				param.Value = upload_id;
				command.Parameters.Add(param);
				using (DbDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						gen_upload_data item = new gen_upload_data();
						// The script's columns are read by position as data_id, offset and length;
						// upload_id stays 0 and data stays null on each returned item.
						item.data_id = reader.GetInt64(0);
						item.offset = reader.GetInt64(1);
						item.length = reader.GetInt64(2);
						list.Add(item);
					}
					reader.Close();
				}
			}
			return list.ToArray();
		}
	
		/// <summary>
		/// Returns the single value from the get_length script for one upload.
		/// </summary>
		public static Int64 GetLength(Transaction transaction, Int64 upload_id)
		{
			Int64 result;
			using (DbCommand command = transaction.CreateCommand())
			{
				command.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.gen_upload_data.get_length.sql");
				DbParameter param = command.CreateParameter();
				param.DbType = DbType.Int64;
				param.ParameterName = "@upload_id";
				param.Value = upload_id;
				command.Parameters.Add(param);
				// The scalar is unboxed straight to Int64, so the script must return a non-null
				// bigint. A DBNull, a null or any other numeric type makes this cast throw.
				result = (Int64) command.ExecuteScalar();
			}	
			return result;
		}
	
	
		#endregion

	}
}

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity for a named layer group with an optional description; layerset_id is stored on the
	/// group itself.
	/// </summary>
	[System.Serializable]
	public class layer_group : Entity<layer_group>
	{
		private int m_group_id;
		private string m_name;
		private string m_description;
		private int m_layerset_id;

		static layer_group()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 9044225;
			RetrieveSQL = 9044481;
			RetrieveAllSQL = 9044737;
			RetrieveByValAndSQL = 9044738;
			RetrieveByValOrSQL = 9044739;
			UpdateSQL = 9044993;
			DeleteSQL = 9045249;
		}

		/// <summary>
		/// key_id maps onto group_id, so base operations that read or set the key go through that
		/// property.
		/// </summary>
		public override int key_id {set { group_id = value;} get { return group_id; }}

		public layer_group(){}
		//!! Hash routine may be inefficient on large tables!
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[layer_group] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == result)
				return "null";
			return (string)result;
		}

		[SqlField]		public int group_id { set { m_group_id = value; SetProp(@"group_id"); } get { return m_group_id; } }
		[SqlField]		public string name { set { m_name = value; SetProp(@"name"); } get { return m_name; } }
		[SqlField]		public string description { set { m_description = value; SetProp(@"description"); } get { return m_description; } }
		[SqlField]		public int layerset_id { set { m_layerset_id = value; SetProp(@"layerset_id"); } get { return m_layerset_id; } }

		#region Outer-Marshall Methods
		protected static layer_group ObjectFactory(object[] aValues)
		{
			// The int columns are unboxed directly, while name and description map DBNull to null.
			return new layer_group()
			{
				group_id = (System.Int32) aValues[0]
				,name = (aValues[1] == DBNull.Value) ? null : (System.String) aValues[1]
				,description = (aValues[2] == DBNull.Value) ? null : (System.String) aValues[2]
				,layerset_id = (System.Int32) aValues[3]
			};
		}

		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@group_id", DbType.Int32, 0);
			// Strings are bound with sizes 1024 for name and 2048 for description; the same pair
			// of sizes is used in layer_layer and layer_layerset.
			EntityBase.BindParam(aTran, "@name", DbType.String, 1024);
			EntityBase.BindParam(aTran, "@description", DbType.String, 2048);
			EntityBase.BindParam(aTran, "@layerset_id", DbType.Int32, 0);
		}

		protected override void Marshal(Transaction aTran) 
		{
			base.Marshal(aTran, 0, group_id); // 0
			base.Marshal(aTran, 1, name); // 1
			base.Marshal(aTran, 2, description); // 2
			base.Marshal(aTran, 3, layerset_id); // 3
		}

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_group_id, 0); // 0
			base.Unmarshal(aTran, ref m_name, 1); // 1
			base.Unmarshal(aTran, ref m_description, 2); // 2
			base.Unmarshal(aTran, ref m_layerset_id, 3); // 3
		}
		#endregion
		public static layer_group[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, Entity<layer_group>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}
	}
}

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity for a single layer that belongs to the group given by group_id, with a name and an
	/// optional description.
	/// </summary>
	[System.Serializable]
	public class layer_layer : Entity<layer_layer>
	{
		private int m_layer_id;
		private int m_group_id;
		private string m_name;
		private string m_description;

		static layer_layer()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 9109761;
			RetrieveSQL = 9110017;
			RetrieveAllSQL = 9110273;
			RetrieveByValAndSQL = 9110274;
			RetrieveByValOrSQL = 9110275;
			UpdateSQL = 9110529;
			DeleteSQL = 9110785;
		}

		/// <summary>
		/// key_id maps onto layer_id; group_id is a plain field and plays no part in the key.
		/// </summary>
		public override int key_id {set { layer_id = value;} get { return layer_id; }}

		public layer_layer(){}
		//!! Hash routine may be inefficient on large tables!
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[layer_layer] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == result)
				return "null";
			return (string)result;
		}

		[SqlField]		public int layer_id { set { m_layer_id = value; SetProp(@"layer_id"); } get { return m_layer_id; } }
		[SqlField]		public int group_id { set { m_group_id = value; SetProp(@"group_id"); } get { return m_group_id; } }
		[SqlField]		public string name { set { m_name = value; SetProp(@"name"); } get { return m_name; } }
		[SqlField]		public string description { set { m_description = value; SetProp(@"description"); } get { return m_description; } }

		#region Outer-Marshall Methods
		/// <summary>
		/// Column order is layer_id, group_id, name, description; only the two string slots accept
		/// DBNull, which becomes null.
		/// </summary>
		protected static layer_layer ObjectFactory(object[] aValues)
		{
			return new layer_layer()
			{
				layer_id = (System.Int32) aValues[0]
				,group_id = (System.Int32) aValues[1]
				,name = (aValues[2] == DBNull.Value) ? null : (System.String) aValues[2]
				,description = (aValues[3] == DBNull.Value) ? null : (System.String) aValues[3]
			};
		}

		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@layer_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@group_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@name", DbType.String, 1024);
			EntityBase.BindParam(aTran, "@description", DbType.String, 2048);
		}

		protected override void Marshal(Transaction aTran) 
		{
			base.Marshal(aTran, 0, layer_id); // 0
			base.Marshal(aTran, 1, group_id); // 1
			base.Marshal(aTran, 2, name); // 2
			base.Marshal(aTran, 3, description); // 3
		}

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_layer_id, 0); // 0
			base.Unmarshal(aTran, ref m_group_id, 1); // 1
			base.Unmarshal(aTran, ref m_name, 2); // 2
			base.Unmarshal(aTran, ref m_description, 3); // 3
		}
		#endregion
		public static layer_layer[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, Entity<layer_layer>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}
	}
}

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity for a named layer set; it carries only its id, name and description.
	/// </summary>
	[System.Serializable]
	public class layer_layerset : Entity<layer_layerset>
	{
		private int m_layerset_id;
		private string m_name;
		private string m_description;

		static layer_layerset()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 9175297;
			RetrieveSQL = 9175553;
			RetrieveAllSQL = 9175809;
			RetrieveByValAndSQL = 9175810;
			RetrieveByValOrSQL = 9175811;
			UpdateSQL = 9176065;
			DeleteSQL = 9176321;
		}

		/// <summary>
		/// key_id maps onto layerset_id, the same field name that layer_group and
		/// layer_layerset_group use to refer to a set.
		/// </summary>
		public override int key_id {set { layerset_id = value;} get { return layerset_id; }}

		public layer_layerset(){}
		//!! Hash routine may be inefficient on large tables!
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[layer_layerset] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == result)
				return "null";
			return (string)result;
		}

		[SqlField]		public int layerset_id { set { m_layerset_id = value; SetProp(@"layerset_id"); } get { return m_layerset_id; } }
		[SqlField]		public string name { set { m_name = value; SetProp(@"name"); } get { return m_name; } }
		[SqlField]		public string description { set { m_description = value; SetProp(@"description"); } get { return m_description; } }

		#region Outer-Marshall Methods
		protected static layer_layerset ObjectFactory(object[] aValues)
		{
			return new layer_layerset()
			{
				layerset_id = (System.Int32) aValues[0]
				,name = (aValues[1] == DBNull.Value) ? null : (System.String) aValues[1]
				,description = (aValues[2] == DBNull.Value) ? null : (System.String) aValues[2]
			};
		}

		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@layerset_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@name", DbType.String, 1024);
			EntityBase.BindParam(aTran, "@description", DbType.String, 2048);
		}

		protected override void Marshal(Transaction aTran) 
		{
			base.Marshal(aTran, 0, layerset_id); // 0
			base.Marshal(aTran, 1, name); // 1
			base.Marshal(aTran, 2, description); // 2
		}

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_layerset_id, 0); // 0
			base.Unmarshal(aTran, ref m_name, 1); // 1
			base.Unmarshal(aTran, ref m_description, 2); // 2
		}
		#endregion
		public static layer_layerset[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, Entity<layer_layerset>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}
	}
}

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Link entity whose rows each pair one group_id with one layerset_id under their own
	/// layerset_group_id key.
	/// </summary>
	[System.Serializable]
	public class layer_layerset_group : Entity<layer_layerset_group>
	{
		private int m_layerset_group_id;
		private int m_group_id;
		private int m_layerset_id;

		static layer_layerset_group()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 9240833;
			RetrieveSQL = 9241089;
			RetrieveAllSQL = 9241345;
			RetrieveByValAndSQL = 9241346;
			RetrieveByValOrSQL = 9241347;
			UpdateSQL = 9241601;
			DeleteSQL = 9241857;
		}

		/// <summary>
		/// The key is the link row's own id, not either of the ids it joins.
		/// </summary>
		public override int key_id {set { layerset_group_id = value;} get { return layerset_group_id; }}

		public layer_layerset_group(){}
		//!! Hash routine may be inefficient on large tables!
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[layer_layerset_group] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == result)
				return "null";
			return (string)result;
		}

		[SqlField]		public int layerset_group_id { set { m_layerset_group_id = value; SetProp(@"layerset_group_id"); } get { return m_layerset_group_id; } }
		[SqlField]		public int group_id { set { m_group_id = value; SetProp(@"group_id"); } get { return m_group_id; } }
		[SqlField]		public int layerset_id { set { m_layerset_id = value; SetProp(@"layerset_id"); } get { return m_layerset_id; } }

		#region Outer-Marshall Methods
		protected static layer_layerset_group ObjectFactory(object[] aValues)
		{
			return new layer_layerset_group()
			{
				layerset_group_id = (System.Int32) aValues[0]
				,group_id = (System.Int32) aValues[1]
				,layerset_id = (System.Int32) aValues[2]
			};
		}

		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@layerset_group_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@group_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@layerset_id", DbType.Int32, 0);
		}

		/// <summary>
		/// All three fields are ints and are written at ordinals 0 to 2, in the order BindParams
		/// declares them and ObjectFactory reads them.
		/// </summary>
		protected override void Marshal(Transaction aTran) 
		{
			base.Marshal(aTran, 0, layerset_group_id); // 0
			base.Marshal(aTran, 1, group_id); // 1
			base.Marshal(aTran, 2, layerset_id); // 2
		}

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_layerset_group_id, 0); // 0
			base.Unmarshal(aTran, ref m_group_id, 1); // 1
			base.Unmarshal(aTran, ref m_layerset_id, 2); // 2
		}
		#endregion
		public static layer_layerset_group[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, Entity<layer_layerset_group>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}
	}
}
