/*
 * Maps rows of the msi_file table to msi_file objects and back, and runs ad hoc queries over that
 * table. A static constructor registers the script ids kept on the generic Entity base, and each
 * property setter stores its value and then calls SetProp with the column name. ObjectFactory
 * builds an object from a row's values by position, BindParams declares the command parameters,
 * and Marshal and Unmarshal move values between the properties and the transaction by the same
 * fourteen positions. Hash, RetrieveAll and the fingerprint queries each prepare a command on the
 * passed Transaction before running it.
 */
using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_file : Entity<msi_file>
	{
		/// <summary>
		/// Runs before the first instance or static member of msi_file is used, so RetrieveAll's
		/// GetSqlScript(Namespace, RetrieveAllSQL) lookup sees these values. They are static fields
		/// of the closed type Entity&lt;msi_file&gt;, so each entity type keeps its own set.
		/// </summary>
		static msi_file()
		{
			Entity<msi_file>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<msi_file>.CreateSQL = 13107457;
			Entity<msi_file>.RetrieveSQL = 13107713;
			Entity<msi_file>.RetrieveAllSQL = 13107969;
			Entity<msi_file>.RetrieveByValAndSQL = 13107970;
			Entity<msi_file>.RetrieveByValOrSQL = 13107971;
			Entity<msi_file>.UpdateSQL = 13108225;
			Entity<msi_file>.DeleteSQL = 13108481;
		}

		/// <summary>
		/// Exposes file_id as the key the base class works with. Setting it goes through the
		/// file_id setter, so SetProp("file_id") still runs.
		/// </summary>
		public override int key_id
		{
			get { return file_id; }
			set { file_id = value; }
		}

		private int m_file_id;
		[SqlField()]
		public int file_id
		{
			get { return m_file_id; }
			set
			{
				m_file_id = value;
				base.SetProp("file_id");
			}
		}

		private int m_application_id;
		[SqlField()]
		public int application_id
		{
			get { return m_application_id; }
			set
			{
				m_application_id = value;
				base.SetProp("application_id");
			}
		}

		private string m_file;
		[SqlField()]
		public string file
		{
			get { return m_file; }
			set
			{
				m_file = value;
				base.SetProp("file");
			}
		}

		private string m_component_;
		[SqlField()]
		public string component_
		{
			get { return m_component_; }
			set
			{
				m_component_ = value;
				base.SetProp("component_");
			}
		}

		private string m_filename;
		[SqlField()]
		public string filename
		{
			get { return m_filename; }
			set
			{
				m_filename = value;
				base.SetProp("filename");
			}
		}

        /// <summary>
        /// Nullable because ObjectFactory maps a DBNull column to null. attributes, sequence and
        /// version_number follow the same pattern.
        /// </summary>
        private int? m_filesize = null;
		[SqlField()]
        public Int32? filesize
		{
			get { return m_filesize; }
			set
			{
				m_filesize = value;
				base.SetProp("filesize");
			}
		}

		private string m_version;
		[SqlField()]
		public string version
		{
			get { return m_version; }
			set
			{
				m_version = value;
				base.SetProp("version");
			}
		}

		private string m_language;
		[SqlField()]
		public string language
		{
			get { return m_language; }
			set
			{
				m_language = value;
				base.SetProp("language");
			}
		}

        private int? m_attributes = null;
		[SqlField()]
        public Int32? attributes
		{
			get { return m_attributes; }
			set
			{
				m_attributes = value;
				base.SetProp("attributes");
			}
		}

        private int? m_sequence = null;
		[SqlField()]
        public Int32? sequence
		{
			get { return m_sequence; }
			set
			{
				m_sequence = value;
				base.SetProp("sequence");
			}
		}

		private string m_long_filename;
		[SqlField()]
		public string long_filename
		{
			get { return m_long_filename; }
			set
			{
				m_long_filename = value;
				base.SetProp("long_filename");
			}
		}

		private string m_target_path;
		[SqlField()]
		public string target_path
		{
			get { return m_target_path; }
			set
			{
				m_target_path = value;
				base.SetProp("target_path");
			}
		}

		private string m_file_hash;
		[SqlField()]
		public string file_hash
		{
			get { return m_file_hash; }
			set
			{
				m_file_hash = value;
				base.SetProp("file_hash");
			}
		}

        private long? m_version_number = null;
		[SqlField()]
        public Int64? version_number
		{
			get { return m_version_number; }
			set
			{
				m_version_number = value;
				base.SetProp("version_number");
			}
		}

		public msi_file()
		{
		}

		/// <summary>
		/// Returns a fingerprint of the whole table's contents. Each row's BINARY_CHECKSUM is
		/// widened to BIGINT, multiplied by 0x10000 (65536) and then averaged. Scaling before AVG
		/// keeps fractional averages visible in integer math: row checksums 1 and 2 become 65536
		/// and 131072, which average to 98304 rather than 1. An empty table makes AVG yield NULL,
		/// and that is reported as the string "null".
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			// WITH (nolock) reads without taking shared locks. The result may therefore include
			// uncommitted rows, but it does not wait on writers.
			string sqlCommand = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_file] WITH (nolock)";
			aTran.Cmd.CommandText = sqlCommand;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object objRetval = aTran.Cmd.ExecuteScalar();
			if (System.DBNull.Value == objRetval)
				return "null";

			// The CAST to NVARCHAR makes the scalar come back as a string, so this direct cast
			// matches it.
			return (string)objRetval;
		}

		/// <summary>
		/// Builds an entity from one row's values in positions 0 to 13, which must match the
		/// query's column order and the Marshal/Unmarshal positions. Nullable columns turn DBNull
		/// into null, but positions 0 and 1 are unboxed directly, so they are expected to be
		/// non-NULL ints. Values go through the property setters, so SetProp runs for each one.
		/// </summary>
		protected static msi_file ObjectFactory(
			object[] aValues)
		{
			msi_file objEntity = new msi_file();
			objEntity.file_id = (int)aValues[0];
			objEntity.application_id = (int)aValues[1];
            objEntity.file = (aValues[2] == DBNull.Value) ? null : (System.String)aValues[2];
            objEntity.component_ = (aValues[3] == DBNull.Value) ? null : (System.String)aValues[3];
            objEntity.filename = (aValues[4] == DBNull.Value) ? null : (System.String)aValues[4];
            objEntity.filesize = (aValues[5] == DBNull.Value) ? null : (Int32?)((int)aValues[5]);
            objEntity.version = (aValues[6] == DBNull.Value) ? null : (System.String)aValues[6];
            objEntity.language = (aValues[7] == DBNull.Value) ? null : (System.String)aValues[7];
            objEntity.attributes = (aValues[8] == DBNull.Value) ? null : (Int32?)((int)aValues[8]);
            objEntity.sequence = (aValues[9] == DBNull.Value) ? null : (Int32?)((int)aValues[9]);
            objEntity.long_filename = (aValues[10] == DBNull.Value) ? null : (System.String)aValues[10];
            objEntity.target_path = (aValues[11] == DBNull.Value) ? null : (System.String)aValues[11];
            objEntity.file_hash = (aValues[12] == DBNull.Value) ? null : (System.String)aValues[12];
            // Unboxing needs the exact boxed type. A bigint column arrives as long, whereas (long)
            // applied to a boxed int would throw InvalidCastException.
            objEntity.version_number = (aValues[13] == DBNull.Value) ? null : (Int64?)((long)aValues[13]);
			return objEntity;
		}
 
		/// <summary>
		/// Declares one parameter per column with its DbType and size, in the same order as the
		/// Marshal positions. Strings get their column length (512, 1024 or 64), and numeric types
		/// pass 0.
		/// </summary>
		protected static void BindParams(
			Transaction aTran)
		{
			EntityBase.BindParam( aTran, "@file_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@application_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@file", System.Data.DbType.String, 512 );
			EntityBase.BindParam( aTran, "@component_", System.Data.DbType.String, 512 );
			EntityBase.BindParam( aTran, "@filename", System.Data.DbType.String, 1024 );
			EntityBase.BindParam( aTran, "@filesize", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@version", System.Data.DbType.String, 512 );
			EntityBase.BindParam( aTran, "@language", System.Data.DbType.String, 1024 );
			EntityBase.BindParam( aTran, "@attributes", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@sequence", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@long_filename", System.Data.DbType.String, 1024 );
			EntityBase.BindParam( aTran, "@target_path", System.Data.DbType.String, 512 );
			EntityBase.BindParam( aTran, "@file_hash", System.Data.DbType.String, 64 );
			EntityBase.BindParam( aTran, "@version_number", System.Data.DbType.Int64, 0 );
		}

		/// <summary>
		/// Pushes each property to the transaction by position. Position i must match column i in
		/// ObjectFactory and parameter i in BindParams, so a new column has to be added to all four
		/// in step.
		/// </summary>
		protected override void Marshal(
			Transaction aTran)
		{
			Marshal(aTran, 0, file_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, file);
			Marshal(aTran, 3, component_);
			Marshal(aTran, 4, filename);
			Marshal(aTran, 5, filesize);
			Marshal(aTran, 6, version);
			Marshal(aTran, 7, language);
			Marshal(aTran, 8, attributes);
			Marshal(aTran, 9, sequence);
			Marshal(aTran, 10, long_filename);
			Marshal(aTran, 11, target_path);
			Marshal(aTran, 12, file_hash);
			Marshal(aTran, 13, version_number);
		}

		/// <summary>
		/// Reads values back into the backing fields by ref, bypassing the setters, so SetProp is
		/// not called for values loaded this way.
		/// </summary>
		protected override void Unmarshal(
			Transaction aTran)
		{
			Unmarshal(aTran, ref m_file_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_file, 2);
			Unmarshal(aTran, ref m_component_, 3);
			Unmarshal(aTran, ref m_filename, 4);
			Unmarshal(aTran, ref m_filesize, 5);
			Unmarshal(aTran, ref m_version, 6);
			Unmarshal(aTran, ref m_language, 7);
			Unmarshal(aTran, ref m_attributes, 8);
			Unmarshal(aTran, ref m_sequence, 9);
			Unmarshal(aTran, ref m_long_filename, 10);
			Unmarshal(aTran, ref m_target_path, 11);
			Unmarshal(aTran, ref m_file_hash, 12);
			Unmarshal(aTran, ref m_version_number, 13);
		}

		/// <summary>
		/// Replaces the transaction's command with a fresh one from its provider factory and loads
		/// this entity's retrieve-all script by namespace and id. ExecuteAndConstructArray then
		/// runs the script and builds the result array.
		/// </summary>
		public static msi_file[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
		}

        /// <summary>
        /// Loads the fingerprint SQL template from an embedded resource and fills its three
        /// placeholders: the application filter gets the id, and the file name and version filters
        /// are removed. For app_id 42, {APPLICATION_ID} becomes "AND       mf.[application_id] =
        /// 42". Each placeholder has to be replaced, since any that is left stays in the query
        /// text.
        /// </summary>
        public static DataTable SelectFileFingerprint(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran,
                                                        int app_id)
        {
            string resource = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.msi_file.fingerprint.sql" );
            // app_id is an int, so ToString yields only digits and an optional minus sign.
            resource = resource.Replace( "{APPLICATION_ID}", "AND       mf.[application_id] = " + app_id.ToString() );

            resource = resource.Replace( "{FILE_NAME_CLAUSE}", "" );
            resource = resource.Replace( "{VERSION_CLAUSE}", "" );

            System.Data.DataTable dt = msi_file.QueryTable( tran, resource );

            return ( dt );            
        }

        /// <summary>
        /// Uses the same template with the application filter removed, so matches can come from any
        /// application. Each non-null argument adds an equality filter, and a null argument drops
        /// that filter.
        /// </summary>
        public static DataTable SelectFileFingerprintExtended(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran,
                                                            string filename,
                                                            string version)
        {
            string resource = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.msi_file.fingerprint.sql" );
            resource = resource.Replace( "{APPLICATION_ID}", "" );
            if (filename != null)
            {
                // Single quotes are doubled so the value stays one SQL string literal: it's.dll
                // becomes 'it''s.dll'.
                resource = resource.Replace("{FILE_NAME_CLAUSE}", " AND mf.long_filename = '" + filename.Replace("'", "''") + "'" );
            }
            else
                resource = resource.Replace( "{FILE_NAME_CLAUSE}", "" );

            if (version != null)
            {
                resource = resource.Replace("{VERSION_CLAUSE}", " AND mf.version = '" + version.Replace("'", "''") + "'");
            }
            else
                resource = resource.Replace( "{VERSION_CLAUSE}", "" );

            System.Data.DataTable dt = msi_file.QueryTable( tran, resource );

            return (dt);
        }

        /// <summary>
        /// Always applies the application filter and adds the file name and version filters only
        /// when they are non-null. Passing null for both gives exactly the query built by
        /// SelectFileFingerprint(tran, app_id).
        /// </summary>
        public static DataTable SelectFileFingerprintExtended(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran,
                                                    int app_id,
                                                    string filename,
                                                    string version)
        {
            string resource = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.msi_file.fingerprint.sql");
            resource = resource.Replace("{APPLICATION_ID}", "AND       mf.[application_id] = " + app_id.ToString());
            if (filename != null)
            {
                resource = resource.Replace("{FILE_NAME_CLAUSE}", " AND mf.long_filename = '" + filename.Replace("'", "''") + "'");
            }
            else
                resource = resource.Replace("{FILE_NAME_CLAUSE}", "");

            if (version != null)
            {
                resource = resource.Replace("{VERSION_CLAUSE}", " AND mf.version = '" + version.Replace("'", "''") + "'");
            }
            else
                resource = resource.Replace("{VERSION_CLAUSE}", "");

            System.Data.DataTable dt = msi_file.QueryTable(tran, resource);

            return (dt);
        }
	}
}
