/*
 * Checks each database once at start-up and loads the entity layer's lookup constants. Initialise
 * keeps one flag per database configuration in _initialised and runs the setup under a lock, so
 * concurrent callers for the same configuration do the work only once. The setup checks that the
 * scripts file parses and contains the expected marker, compares the schema version with
 * db_version, and then has each entity type load its constants through the caller's transaction.
 * The flag is set only after all of these succeed, so a failure leaves the database uninitialised
 * and a later call tries again.
 */
using System;
using System.Data;
using System.IO;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.Exceptions;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
    public static class Library
    {
        #region Constants

        //this constant needs to match the last revision number found in 
        //the deltas file in the DBVersioning directory
        private static readonly int[] db_version = new int[] { 7, 0, 0, 58 };
        public static int[] DBVersion { get { return db_version; } }
        #endregion

        #region Data
        private static readonly PerDBCacheData<bool> _initialised = new PerDBCacheData<bool>();
        

        #endregion

        #region Methods

        public static void Initialise(Transaction aTran)
        {
            // This first check runs without the lock so that initialised databases skip it. It is
            // repeated once the lock is held because another thread may have finished the setup
            // while this one waited.
            if (!_initialised.DefaultTheDataIfMissing(aTran.DBConfiguration, false))
            {
                lock (typeof(Library))
                {
                    if (!_initialised.DefaultTheDataIfMissing(aTran.DBConfiguration, false))
                    {
                        try
                        {
                            // confirm that the file containing all the Default Rows to be populated 
                            //against all the database exists
                            string db_script_file;
                            try
                            {
                                db_script_file = Path.Combine(Singleton<ServerConfiguration>.Instance.SQLScriptsDir, "automatic-scripts.sql");
                                using (StreamReader reader = File.OpenText(db_script_file))
                                {
                                 // The file is read only as a check: the number BriveTorSql
                                 // returns for the stream is used to fetch the script text, and
                                 // that text must contain spa_config.
                                 int script_number = SqlScripts.Singleton.BriveTorSql(reader.BaseStream);
                                  string sql = SqlScripts.Singleton.GetSqlScript(SqlScripts.BriveTorNamespace, script_number);
                                  if (!sql.Contains("spa_config"))
                                    {
                                       throw new ASMException("FATAL : automatic-scripts.sql is out of sync with the DEL");
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Any failure here, including the out-of-sync ASMException, is
                                // wrapped in an ApplicationException naming the directory. The
                                // general handler below then turns that into an ASMException.
                                throw new ApplicationException("Failed to load the scripts files from directory: " + Singleton<ServerConfiguration>.Instance.SQLScriptsDir, e);
                            }

                            if (aTran.Cnx.State == ConnectionState.Closed)
                                aTran.BeginTran(false);

                            // confirm the database version - schema changes needs to be performed manually
                            db_version db_version = new db_version();
                            // Any nonzero result counts as a mismatch, whether the database is
                            // older or newer. The code does not change the schema; it logs both
                            // versions and stops.
                            if (0 != db_version.CompareVersion(aTran, Library.db_version[0], Library.db_version[1], Library.db_version[2], Library.db_version[3]))
                            {
                                Logger.Fatal("The database is at version [{0}.{1}.{2}.{3}] and the code is expecting version [{4},{5},{6},{7}]",
                                    db_version.major,
                                    db_version.minor,
                                    db_version.build,
                                    db_version.revision,
                                    Library.db_version[0], Library.db_version[1], Library.db_version[2], Library.db_version[3]);

                                throw new DBRequiresUpgradeException("The database is not compatible with the current code. Please upgrade your database.");
                            }

                            //get queries from ASM
                            asm_application_group_type.GetConstants(aTran);
                            asm_manifest_type.GetConstants(aTran);
                            asm_parameter_type.GetConstants(aTran);
                            asm_source_category.GetConstants(aTran);
                            asm_sticky_application_state.GetConstants(aTran);
                            msi_key_path_type.GetConstants(aTran);
                            prod_permission.GetConstants(aTran);
                            prod_product.GetConstants(aTran);
                            // prod_component is given the value of prod_product.ASM, which is
                            // called here after prod_product has loaded its constants.
                            prod_component.GetConstants(aTran, prod_product.ASM(aTran));
                            prod_task_status.GetConstants(aTran);
                            rel_actor_type.GetConstants(aTran);
                            rep_type.GetConstants(aTran);

                            _initialised.SetData(aTran.DBConfiguration, true, true);
                        }
                        catch (DBRequiresUpgradeException e)
                        {
                            // The message is logged, using the inner message when there is one,
                            // and the exception is rethrown unchanged so callers can still catch
                            // DBRequiresUpgradeException.
                            string msg = string.Format("Failed to initialise Entity Layer: {0}",
                            e.InnerException == null ? e.Message : e.InnerException.Message);
                            Logger.Fatal(msg);
                            throw;
                        }
                        catch (TypeInitializationException e)
                        {
                            // When a constant loader's type initializer fails, the cause is in
                            // InnerException, so that message is logged and raised as an
                            // ASMException.
                            string msg = string.Format("Failed to initialise Entity Layer: {0}",
                            e.InnerException == null ? e.Message : e.InnerException.Message);
                            Logger.Fatal(msg);
                            throw new ASMException(msg);
                        }
                        catch (Exception e)
                        {
                            // Every other failure is logged and replaced by an ASMException that
                            // holds only its message. This includes the ApplicationException from
                            // the script check.
                            string msg = string.Format("Failed to initialise Entity Layer: {0}", e.Message);
                            Logger.Fatal(msg);
                            throw new ASMException(msg);
                        }
                    }
                }
            }
        }

        #endregion Methods
    }
}
