/*
 * Holds one msi_movefile row, with its id, application_id, six string columns and a nullable
 * options value, and converts it to and from the data layer. The static constructor supplies the
 * script keys; RetrieveAll uses one of them to load SQL text from SqlScripts and hands the command
 * to the inherited ExecuteAndConstructArray. ObjectFactory, BindParams, Marshal and Unmarshal all
 * address the nine columns in the same order, 0 to 8, so a column change must be made in all four.
 * Hash summarises the table's contents as one string.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
#region Entity class
	[Serializable()]		
	public class msi_movefile : Entity<msi_movefile>
	{
		#region Private Member Variables
		private int		m_movefile_id;
		private int		m_application_id;
		private string		m_filekey;
		private string		m_component_;
		private string		m_sourcename;
		private string		m_destname;
		private string		m_sourcefolder;
		private string		m_destfolder;
		/// <summary>
		/// Stays null when the options column is DBNull. ObjectFactory and the options property
		/// keep that null instead of turning it into 0.
		/// </summary>
		private Nullable<int>		m_options = null;
		#endregion
		
		#region Constructors
		public msi_movefile()
		{ }
		#endregion
		
		static msi_movefile()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x00DE0101;
			RetrieveSQL = 0x00DE0201;
			RetrieveAllSQL = 0x00DE0301;
			RetrieveByValAndSQL = 0x00DE0302;
			RetrieveByValOrSQL = 0x00DE0303;
			UpdateSQL = 0x00DE0401;
			DeleteSQL = 0x00DE0501;
		}
		#region Public Hash Method
		/// <summary>
		/// Uses the same query shape as the other entity tables: the average of BIGINT-widened,
		/// 0x10000-scaled row checksums, cast to NVARCHAR(32). AVG on BIGINT is an integer average,
		/// so checksums 2 and 3 give 131072 and 196608, and the result is "163840". With no rows
		/// the method returns the four-letter string "null", not a null reference.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_movefile] WITH (nolock)";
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
		/// Slots 2 to 7 are strings and slot 8 is a nullable int, and each DBNull among them
		/// becomes null. Slots 0 and 1 are cast to int with no DBNull check, so a DBNull there
		/// throws InvalidCastException.
		/// </summary>
		protected static new msi_movefile ObjectFactory(object[] aValues)
			{
				return new msi_movefile
				{
					movefile_id = (int)aValues[0],
					application_id = (int)aValues[1],
					filekey = (aValues[2] == DBNull.Value) ? null : (string)aValues[2],
					component_ = (aValues[3] == DBNull.Value) ? null : (string)aValues[3],
					sourcename = (aValues[4] == DBNull.Value) ? null : (string)aValues[4],
					destname = (aValues[5] == DBNull.Value) ? null : (string)aValues[5],
					sourcefolder = (aValues[6] == DBNull.Value) ? null : (string)aValues[6],
					destfolder = (aValues[7] == DBNull.Value) ? null : (string)aValues[7],
					options = (aValues[8] != DBNull.Value)?(int)aValues[8]:(Nullable<int>)null,
				};
			}
		#endregion
		#region Bind parameter for SQL Query
		/// <summary>
		/// Declares one parameter per column, in the same order as the Marshal indices. Sizes are
		/// 1024 for sourcename and destname, 512 for the other four strings, and 0 for the three
		/// Int32 columns.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{

					EntityBase.BindParam(aTran, "@movefile_id", DbType.Int32, 0);
					EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
					EntityBase.BindParam(aTran, "@filekey", DbType.String, 512);
					EntityBase.BindParam(aTran, "@component_", DbType.String, 512);
					EntityBase.BindParam(aTran, "@sourcename", DbType.String, 1024);
					EntityBase.BindParam(aTran, "@destname", DbType.String, 1024);
					EntityBase.BindParam(aTran, "@sourcefolder", DbType.String, 512);
					EntityBase.BindParam(aTran, "@destfolder", DbType.String, 512);
					EntityBase.BindParam(aTran, "@options", DbType.Int32, 0);
			}
		#endregion
		#region Marshal data from the object
		/// <summary>
		/// Reads values through the properties, not the fields. Index 8 carries options, which may
		/// be null.
		/// </summary>
		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, movefile_id);
			base.Marshal(aTran, 1, application_id);
			base.Marshal(aTran, 2, filekey);
			base.Marshal(aTran, 3, component_);
			base.Marshal(aTran, 4, sourcename);
			base.Marshal(aTran, 5, destname);
			base.Marshal(aTran, 6, sourcefolder);
			base.Marshal(aTran, 7, destfolder);
			base.Marshal(aTran, 8, options);
		}
		#endregion
		#region Unmarshal data into the object
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, out m_movefile_id, 0);
			base.Unmarshal(aTran, out m_application_id, 1);
			base.Unmarshal(aTran, out m_filekey, 2);
			base.Unmarshal(aTran, out m_component_, 3);
			base.Unmarshal(aTran, out m_sourcename, 4);
			base.Unmarshal(aTran, out m_destname, 5);
			base.Unmarshal(aTran, out m_sourcefolder, 6);
			base.Unmarshal(aTran, out m_destfolder, 7);
			base.Unmarshal(aTran, out m_options, 8);
		}
		#endregion
		#region Retrieve all Method
		/// <summary>
		/// Assigns a new command from the provider factory to the transaction and fills in the
		/// RetrieveAll script text. The inherited ExecuteAndConstructArray then runs it and returns
		/// the resulting array.
		/// </summary>
		public static msi_movefile[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return (ExecuteAndConstructArray(aTran));
		}
		#endregion
		#region Properties
		/// <summary>
		/// Exposes movefile_id as the generic key. Setting it goes through the movefile_id setter,
		/// so SetProp is called.
		/// </summary>
		public override int key_id { get { return movefile_id; } set { movefile_id = value; } }

		#region Column Member Variables and Properties

		#region movefile_id Property 
		[SqlField()]
		public int movefile_id
		{
			get { return m_movefile_id; }
			// Like every setter here, this one stores the value first and then calls SetProp with
			// the property's own name, even when the value is unchanged.
			set 
			{
                m_movefile_id = value;
                SetProp("movefile_id");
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
		#region filekey Property 
		[SqlField()]
		public string filekey
		{
			get { return m_filekey; }
			set 
			{
                m_filekey = value;
                SetProp("filekey");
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
		#region sourcename Property 
		[SqlField()]
		public string sourcename
		{
			get { return m_sourcename; }
			set 
			{
                m_sourcename = value;
                SetProp("sourcename");
			}
		}
		#endregion
		#region destname Property 
		[SqlField()]
		public string destname
		{
			get { return m_destname; }
			set 
			{
                m_destname = value;
                SetProp("destname");
			}
		}
		#endregion
		#region sourcefolder Property 
		[SqlField()]
		public string sourcefolder
		{
			get { return m_sourcefolder; }
			set 
			{
                m_sourcefolder = value;
                SetProp("sourcefolder");
			}
		}
		#endregion
		#region destfolder Property 
		[SqlField()]
		public string destfolder
		{
			get { return m_destfolder; }
			set 
			{
                m_destfolder = value;
                SetProp("destfolder");
			}
		}
		#endregion
		#region options Property 
		[SqlField()]
		public Nullable<int> options
		{
			get { return m_options; }
			set 
			{
                m_options = value;
                SetProp("options");
			}
		}
		#endregion
		#endregion
		#endregion
	}
#endregion
}
