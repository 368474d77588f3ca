/*
 * Wraps external data source rows together with the settings, rule-module mappings and trust level
 * attached to each source. The static routines all take a caller's Transaction. The readers run
 * their queries in it, while AcceptJournal, DeleteSourceMapping and UpdateProdSetting begin and
 * commit on it themselves, sometimes several times in one call. UpdateProdSetting is the main
 * write path: it syncs four matching options, replaces or extends the source's rule-module
 * mappings and sets the trust level. It then flags external data for regeneration when something
 * changed and refreshes reports for the matched modules. ReadDataData returns the combined
 * external data as a DataSet built from an embedded SQL template.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using SAL_Entities = BriveTor.ASM.DataLayer.EntityLayer;
using BUL = BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common;


namespace BriveTor.ASM.BusinessLogic
{
	// CLASS: data_source

	public class ExternDataSource : BUL.Entity<SAL_Entities.data_source>
	{
		#region Constructors
		
		/// <summary>
		/// The base Entity constructor receives the transaction and id, and init runs after it.
		/// </summary>
		public ExternDataSource (BUL.Transaction tr, int id) : base (tr, id)
		{
			init(tr);
		}
		#endregion
		#region Initiation Routine

		private void init(BUL.Transaction tr)
        {
			SAL_Entities.data_source  record = new SAL_Entities.data_source();
		}

		#endregion
        #region Data Routines

        /// <summary>
        /// Fills only the key on a probe entity and returns the first match of FindByID, or null
        /// when there is none.
        /// </summary>
        public static SAL_Entities.data_source_trust ReadTrust(BUL.Transaction tr, int trust_id)
        {
            SAL_Entities.data_source_trust sdst = new SAL_Entities.data_source_trust();
            sdst.source_trust_id = trust_id;
            SAL_Entities.data_source_trust[] sdsts = sdst.FindByID(tr);
            if (sdsts.Length > 0)
            {
                sdst = sdsts[0];
                return sdst;
            }
            return null;
        }

        /// <summary>
        /// Returns one "setting_id,setting" string per mapped setting of the source. For example, a
        /// mapping to setting 12 whose text is Foo gives "12,Foo". Mappings whose setting row is
        /// not found are skipped, and a source with no mappings yields an empty list.
        /// </summary>
        public static List<string> ReadSettings(BUL.Transaction tr, int source_id)
        {
            List<string> ret = new List<string>();
           SAL_Entities.data_product_settings[] dprs= new SAL_Entities.data_product_settings
                {
                    source_id = source_id
                }.FindBySourceID(tr);
            // One probe entity is reused for every lookup; only its setting_id changes on each
            // pass.
            SAL_Entities.prod_setting ps = new SAL_Entities.prod_setting();
            StringBuilder sb = new StringBuilder();
            if (dprs.Length > 0)
            {
                foreach (SAL_Entities.data_product_settings dpr in dprs)
                {
                        ps.setting_id = dpr.setting_id;
                        SAL_Entities.prod_setting ps_temp = ps.FindBySettingID(tr);
                        if (ps_temp!=null)
                        {
                            sb.Append(ps_temp.setting_id.ToString());
                            sb.Append(",");
                            sb.Append(ps_temp.setting.ToString());
                            ret.Add(sb.ToString());
                            // The builder is shared across passes, so it must be reset here;
                            // without this each entry would also carry all the earlier ones.
                            sb.Length = 0; sb.Capacity = 0;
                        }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the mapping rows for the source exactly as FindBySourceID gives them.
        /// </summary>
        public static SAL_Entities.data_source_rule_modules_mapping[] ReadModules(BUL.Transaction tr, int source_id)
        {
              SAL_Entities.data_source_rule_modules_mapping[] dsrms = new SAL_Entities.data_source_rule_modules_mapping
              {
                  source_id = source_id
              }.FindBySourceID(tr);
            
            return dsrms;
        }

        /// <summary>
        /// With no source_id, every row returned by Lookup on an empty probe is wrapped; with a
        /// source_id, only the first row matching that id is. Either way an empty result gives null
        /// rather than an empty list, so callers must check for null, unlike with ReadAll.
        /// </summary>
        public static List<ExternDataSource> Read(BUL.Transaction tr, int? source_id, int? rule_module_id)
        {
             SAL_Entities.data_source ds = new SAL_Entities.data_source();
             List<ExternDataSource> eds = new List<ExternDataSource>();

             if(source_id==null)
             {
                 SAL_Entities.data_source[] dss = ds.Lookup(tr);
                 if (dss.Length > 0)
                 {
                     foreach (SAL_Entities.data_source d in dss)
                     {
                         // Only the id is passed on, and the wrapper is built from it through the
                         // Entity constructor.
                         eds.Add(new ExternDataSource(tr, d.source_id));

                     }
                 }
                 else return null;
             }
             else
             {
                 ds.source_id = (int)source_id;
                 SAL_Entities.data_source[] dss = ds.FindBySourceID(tr);
                 if (dss.Length > 0)
                 {
                     eds.Add(new ExternDataSource(tr, dss[0].source_id));
                 }
                 else return null;
             }
            return eds;
        }

        /// <summary>
        /// Wraps rows the same way as Read, but over FindAll, and an empty table gives an empty
        /// list instead of null.
        /// </summary>
        public static List<ExternDataSource> ReadAll(BUL.Transaction tr)
        {
            SAL_Entities.data_source ds = new SAL_Entities.data_source();
            List<ExternDataSource> eds = new List<ExternDataSource>();
              SAL_Entities.data_source[] dss = ds.FindAll(tr);
                 if (dss.Length > 0)
                 {
                     foreach (SAL_Entities.data_source d in dss)
                     {
                         eds.Add(new ExternDataSource(tr, d.source_id));
                     }
                 }
                 else return eds;
            return eds;
        }

        /// <summary>
        /// Accepts one compatibility comment in a single transaction. It marks the matching
        /// compatibility application with the comment id, rewrites the value for external-data
        /// matches, stamps the current user's login and refreshes the overview report. An unknown
        /// id rolls back and returns false.
        /// </summary>
        public static bool AcceptJournal(BUL.Transaction tr, int compatibility_comment_id)
        {
            
            tr.BeginTran();
            SAL_Entities.asm_compatibility_comment acc = new SAL_Entities.asm_compatibility_comment();
            acc.compatibility_comment_id = compatibility_comment_id;
            SAL_Entities.asm_compatibility_comment[] acs = acc.Lookup(tr);

            if (acs.Length > 0)
            {
                SAL_Entities.asm_compatibility_application aca = new SAL_Entities.asm_compatibility_application();
                // The application is found by the sticky application and rule module that the
                // comment points at; if none exists, the status update is skipped but the comment
                // is still processed.
                aca.sticky_application_id = acs[0].sticky_application_id;
                aca.rule_module_id = acs[0].rule_module_id;
                SAL_Entities.asm_compatibility_application[] aca_temp = aca.Lookup(tr);
                if (aca_temp.Length > 0)
                {
                    // The application's status id is set to the comment's own id.
                    aca_temp[0].compatibility_status_id = acs[0].compatibility_comment_id;
                    aca_temp[0].Update(tr);
                }

                int value = acs[0].value;
                // Only values above 9999 get the prefix on the comment and a remapped value;
                // smaller values are saved unchanged.
                if (value > 9999)
                {
                    acs[0].comment = "Accepted External Data Match : "+acs[0].comment;
                    // Takes the part of the value below 10000 and divides it by 100. For example,
                    // 10500 gives 5 and becomes 20, 11000 gives 10 and becomes 30, and 10000 gives
                    // 0 and becomes 40. A value of 12005 gives 20, which falls to the default of
                    // 0.
                    int value_2 = (value % 10000) / 100;//Get the inputted value
                    switch (value_2)
                    {
                        case 5:
                            acs[0].value = 20;
                            break;
                        case 0:
                            acs[0].value = 40;
                            break;
                        case 10:
                            acs[0].value = 30;
                            break;
                        default:
                            acs[0].value = 0;
                            break;
                    }
                    
                }

                // The authenticated user's login is written onto the comment before it is saved,
                // and the same user is handed to the report refresh.
                User u = new AuthenticatedUser().GetUser(tr);
                acs[0].login = u.DELEntity.login;
                acs[0].Update(tr);

                ReportingRepositoryAdmin report_repo = new ReportingRepositoryAdmin(tr, u);
                List<int> ints = new List<int>();
                ints.Add(acs[0].sticky_application_id);
                // Only this one application and its rule module are refreshed, and only for the
                // overview report query.
                report_repo.RefreshDueToApplicationChange(ints, ReportingRepositoryAdmin.ReportQueries.OverviewReport, new int[] { acs[0].rule_module_id });
                tr.CommitTran();
                return true;
            }
            else
            {
                tr.RollbackTran();
                return false;
            }
        }

        /// <summary>
        /// Clears the source's system comments, then deletes its rule-module mappings and its rows
        /// in two optional tables, all under one commit. It returns true whenever no exception is
        /// thrown.
        /// </summary>
        public static bool DeleteSourceMapping(BUL.Transaction tr, int source_id)
        {
            tr.BeginTran();
            SAL_Entities.asm_compatibility_comment.CleanSystemEntries(tr, source_id, null);
            StringBuilder sb = new StringBuilder();
            sb.Append("DELETE FROM [dbo].[data_source_rule_modules_mapping] WHERE source_id = " + source_id);
            // Each optional table is checked in sysobjects first, so the batch also runs on
            // databases where that table does not exist.
            sb.Append("IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shimmatchraw]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DELETE FROM [dbo].[shimmatchraw] WHERE source_id = " + source_id + " END " );
            sb.Append("IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shim_source_app_map]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DELETE FROM [dbo].[shim_source_app_map] WHERE source_id = " + source_id + " END ");
            
            tr.DBL_Transaction.Cmd = tr.CreateCommand();
            tr.DBL_Transaction.Cmd.CommandText = sb.ToString();
            tr.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            tr.DBL_Transaction.Cmd.ExecuteNonQuery();
            tr.CommitTran();
            return true;
        }

        /// <summary>
        /// Saves a source's matching options, rule-module mappings and trust level, then flags and
        /// refreshes external data, and always returns true. It commits in several separate
        /// transactions, so steps that have already been committed stay in place if a later one
        /// throws.
        /// </summary>
        public static bool UpdateProdSetting(BUL.Transaction tr, int source_id, string[] matched_modules, string trustlevel, bool ignore_whitespace, bool case_insensitive, bool manufacturer, bool version)
        {
            SAL_Entities.data_product_settings x = new SAL_Entities.data_product_settings();
            // When ignore_ws ends up true, the Regenerate External Data product setting is set to
            // TRUE near the end. manuf_m becomes true once any entry of matched_modules is
            // non-empty.
            bool ignore_ws = false;
            bool manuf_m = false;
            tr.BeginTran();
            SAL_Entities.data_product_settings pig_case = new SAL_Entities.data_product_settings();
            SAL_Entities.data_product_settings pig_whitespace = new SAL_Entities.data_product_settings();
            SAL_Entities.data_product_settings manf_m_sett = new SAL_Entities.data_product_settings();
            SAL_Entities.data_product_settings vers_m_sett= new SAL_Entities.data_product_settings();            

            // Each of the four settings is read for this source and created with the text "true"
            // when missing, so all four exist before the comparisons below.
            SAL_Entities.data_product_settings[] sources = x.FindBySourceIDSettingName(tr, source_id, "ExternalDataIsCaseSensitive");
            if (sources.Length > 0)
            {
                pig_case = sources[0];
            }
            else
            {
                pig_case = (new SAL_Entities.data_product_settings()).CreateDataSourceSetting(tr, source_id, "ExternalDataIsCaseSensitive", "true");
            }

            sources = x.FindBySourceIDSettingName(tr, source_id, "ExternalDataIgnoreWhitespace");
            if (sources.Length > 0)
            {
                pig_whitespace = sources[0];
            }
            else
            {
                pig_whitespace = (new SAL_Entities.data_product_settings()).CreateDataSourceSetting(tr, source_id, "ExternalDataIgnoreWhitespace", "true");
            }

            sources = x.FindBySourceIDSettingName(tr, source_id, "ExternalDataMatchManufacturer");
            if (sources.Length > 0)
            {
                manf_m_sett = sources[0];
            }
            else
            {
                manf_m_sett = (new SAL_Entities.data_product_settings()).CreateDataSourceSetting(tr, source_id, "ExternalDataMatchManufacturer", "true");
            }

            sources = x.FindBySourceIDSettingName(tr, source_id, "ExternalDataMatchVersion");
            if (sources.Length > 0)
            {
                vers_m_sett = sources[0];
            }
            else
            {
                vers_m_sett = (new SAL_Entities.data_product_settings()).CreateDataSourceSetting(tr, source_id, "ExternalDataMatchVersion", "true");
            }

            // bool.ToString gives "True" or "False", and string inequality here is case-sensitive,
            // so any stored text in another form is rewritten. Every rewrite sets ignore_ws.
            if (vers_m_sett.description != version.ToString())
            {
                vers_m_sett.description = version.ToString();
                vers_m_sett.Update(tr);
                ignore_ws = true;
            }

            // pig_case stores the case_insensitive argument under the ExternalDataIsCaseSensitive
            // name.
            if (pig_case.description != case_insensitive.ToString())
            {
                pig_case.description = case_insensitive.ToString();
                pig_case.Update(tr);
                ignore_ws = true;
            }
            if (pig_whitespace.description != ignore_whitespace.ToString())
            {
                pig_whitespace.description = ignore_whitespace.ToString();
                pig_whitespace.Update(tr);
                ignore_ws = true;
            }
            if (manf_m_sett.description != manufacturer.ToString())
            {
                manf_m_sett.description = manufacturer.ToString();
                manf_m_sett.Update(tr);
                ignore_ws = true;
            }

            SAL_Entities.data_source_rule_modules_mapping dsrm = new SAL_Entities.data_source_rule_modules_mapping();
            dsrm.source_id = source_id;
            // The setting changes are committed here, and the existing mappings are then read in a
            // transaction of their own.
            tr.CommitTran();
            tr.BeginTran();
            SAL_Entities.data_source_rule_modules_mapping[] x_dsrm_array = dsrm.FindBySourceID(tr);
            tr.CommitTran();

            Dictionary<string, bool> modules_new = new Dictionary<string, bool>();
            Dictionary<string, bool> modules_existing = new Dictionary<string, bool>();

            // Every identifier that is already mapped starts as unmatched; a duplicate identifier
            // among the stored mappings would make Add throw.
            foreach (SAL_Entities.data_source_rule_modules_mapping x_dsrm in x_dsrm_array)
            {
                modules_new.Add(x_dsrm.identifier, false);
            }
            
                
                
            // Each non-null entry either marks a stored mapping as matched or goes into
            // modules_existing as an identifier not yet mapped. An entry repeated in that second
            // group makes Add throw.
            for(int i = 0; i < matched_modules.Length;i++)
            {
                if (matched_modules[i] != null)
                {
                    if (matched_modules[i].Length > 0)
                    {
                        manuf_m = true;
                    }
                }
                if (matched_modules[i] == null)
                {
                    continue;
                }
                if(modules_new.ContainsKey(matched_modules[i]))
                {
                    modules_new[matched_modules[i]] = true;
                }
                else
                {
                    modules_existing.Add(matched_modules[i], true);
                }
            }



                // all_new_matched ends true only when every stored mapping appears in
                // matched_modules. For example, stored A and B with matched A and C leaves B
                // false, so the flag is false; stored A alone with matched A and C gives true.
                bool all_new_matched = true;
                foreach (string s in modules_new.Keys)
                {
                    all_new_matched &= modules_new[s];
                }
                // With no stored mappings the loop leaves the flag true, so it is forced to false
                // here to take the full replace path, and ignore_ws is set.
                if (modules_new.Keys.Count == 0)
                {
                    all_new_matched = false;
                    ignore_ws=true;
                }


                tr.BeginTran();
                // When some stored mapping is no longer matched, all mappings and optional-table
                // rows for the source are deleted, and every non-null entry of matched_modules is
                // inserted again. For example, stored A and B with matched A and C ends with A and
                // C. System comments are cleaned for each identifier inserted.
                if (!all_new_matched && manuf_m != false)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" DELETE FROM data_source_rule_modules_mapping WHERE source_id = "+source_id);
                    sb.Append(" IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shimmatchraw]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DELETE FROM [dbo].[shimmatchraw] WHERE source_id = "+source_id+" END ");
                    sb.Append(" IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shim_source_app_map]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DELETE FROM [dbo].[shim_source_app_map] WHERE source_id = " + source_id + " END ");
                    tr.DBL_Transaction.Cmd = tr.CreateCommand();
                    tr.DBL_Transaction.Cmd.CommandText = sb.ToString();
                    tr.DBL_Transaction.Cmd.CommandType = CommandType.Text;
                    tr.DBL_Transaction.Cmd.ExecuteNonQuery();
                    foreach (string s in matched_modules)
                    {
                        if (s != null)
                        {
                            sb = new StringBuilder();
                            // The identifier goes in as a parameter, while source_id is an int
                            // formatted into the text.
                            sb.AppendFormat("INSERT INTO [dbo].[data_source_rule_modules_mapping] (identifier,source_id) VALUES (@identifier,{0})", source_id);
                            tr.DBL_Transaction.Cmd = tr.CreateCommand();
                            tr.DBL_Transaction.Cmd.CommandText = sb.ToString();
                            tr.DBL_Transaction.Cmd.CommandType = CommandType.Text;
                            IDbDataParameter identifier_param = tr.DBL_Transaction.Cmd.CreateParameter();
                            identifier_param.ParameterName = "@identifier";
                            identifier_param.Value = s;
                            tr.DBL_Transaction.Cmd.Parameters.Add(identifier_param);
                            tr.DBL_Transaction.Cmd.ExecuteNonQuery();
                            SAL_Entities.asm_compatibility_comment.CleanSystemEntries(tr, source_id, s);
                        }
                    }
                }
                else if (manuf_m)
                {
                    StringBuilder sb;
                    // Every stored mapping is still matched here, so only identifiers not yet
                    // mapped are added; for example, stored A with matched A and C inserts C
                    // alone.
                    foreach (string s in modules_existing.Keys)
                    {
                        if (s != null)
                        {
                            sb = new StringBuilder();
                            sb.AppendFormat("INSERT INTO [data_source_rule_modules_mapping] (identifier,source_id) VALUES (@identifier,{0})", source_id);
                            tr.DBL_Transaction.Cmd = tr.CreateCommand();
                            tr.DBL_Transaction.Cmd.CommandText = sb.ToString();
                            tr.DBL_Transaction.Cmd.CommandType = CommandType.Text;
                            IDbDataParameter identifier_param = tr.DBL_Transaction.Cmd.CreateParameter();
                            identifier_param.ParameterName = "@identifier";
                            identifier_param.Value = s;
                            tr.DBL_Transaction.Cmd.Parameters.Add(identifier_param);
                            tr.DBL_Transaction.Cmd.ExecuteNonQuery();
                            SAL_Entities.asm_compatibility_comment.CleanSystemEntries(tr, source_id, s);
                        }

                    }

                }
                
                // With no non-empty identifier neither branch above ran. Instead, all system
                // comments, mappings and optional-table rows for the source are removed, and
                // ignore_ws is set.
                if (!manuf_m)
                {
                    ignore_ws = true;
                    SAL_Entities.asm_compatibility_comment.CleanSystemEntries(tr, source_id,null);
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" DELETE FROM data_source_rule_modules_mapping WHERE source_id = "+source_id);
                    sb.Append(" IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shimmatchraw]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DELETE FROM [dbo].[shimmatchraw] WHERE source_id = " + source_id + " END ");
                    sb.Append(" IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shim_source_app_map]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DELETE FROM [dbo].[shim_source_app_map] WHERE source_id = " + source_id + " END ");
                    tr.DBL_Transaction.Cmd = tr.CreateCommand();
                    tr.DBL_Transaction.Cmd.CommandText = sb.ToString();
                    tr.DBL_Transaction.Cmd.CommandType = CommandType.Text;
                    tr.DBL_Transaction.Cmd.ExecuteNonQuery();
                }

                    // The trust level is found by name and created under that name when missing,
                    // so any given text ends up as a trust row.
                    SAL_Entities.data_source_trust sdt = new SAL_Entities.data_source_trust();
                    sdt.name = trustlevel;

                    SAL_Entities.data_source_trust[] sdt_temp = sdt.FindByName(tr);
                    if (sdt_temp.Length > 0)
                    {
                        sdt = sdt_temp[0];
                    }
                    else
                    {
                        sdt.Create(tr);
                    }

                    SAL_Entities.data_source ds_temp = new SAL_Entities.data_source();
                    ds_temp.source_id = source_id;
                    SAL_Entities.data_source[] ds = ds_temp.FindBySourceID(tr);
                    // When no data_source row matches, the update is made on the probe, which
                    // holds only source_id.
                    if (ds.Length > 0)
                    {
                        ds_temp = ds[0];
                    }
                    ds_temp.source_trust_id = sdt.source_trust_id;
                    ds_temp.Update(tr);
                    tr.CommitTran();

                    // Each step of the regeneration flag runs in its own transaction. First the
                    // Regenerate External Data setting is found or created. Then the ASM product's
                    // value for it is set to TRUE if that product setting exists; otherwise
                    // nothing is written.
                    if (ignore_ws)
                    {
                        SAL_Entities.prod_setting ps = new SAL_Entities.prod_setting();
                        ps.setting = "Regenerate External Data";
                        tr.BeginTran();
                        SAL_Entities.prod_setting psettemp = ps.FindBySetting(tr);
                        tr.CommitTran();
                        int setting_id;

                        if (psettemp == null)
                        {
                            tr.BeginTran();
                        	ps.Create(tr);
                            tr.CommitTran();
                            setting_id = ps.setting_id;
                        }
                        else
                            setting_id = psettemp.setting_id;


                        tr.BeginTran();
                        SAL_Entities.prod_product_setting pstempset = SAL_Entities.prod_product_setting.FindBySettingID(tr, SAL_Entities.prod_product.ASM(tr), setting_id);
                        tr.CommitTran();
                        if (pstempset != null)
                        {
                            pstempset.value = "TRUE";
                            tr.BeginTran();
                            pstempset.Update(tr);
                            tr.CommitTran();
                        }
                    }

                    // One RuleModule is built per entry of matched_modules, null entries included,
                    // and reports are refreshed for them with a null second argument.
                    tr.BeginTran();
                    User u = new AuthenticatedUser().GetUser(tr);
                    ReportingRepositoryAdmin rpa = new ReportingRepositoryAdmin(tr, u);
                    List<RuleModule> rm = new List<RuleModule>();
                    foreach (string s in matched_modules)
                    {
                        RuleModule rp = new RuleModule(tr, u, s);
                        rm.Add(rp);
                    }
                    rpa.RefreshDueToExternalDataChange(rm, null);
                    tr.CommitTran();

                    return true;




        }

        /// <summary>
        /// A missing setting or empty text counts as true. Otherwise the text goes to
        /// Boolean.Parse, which accepts true or false in any letter case with surrounding
        /// whitespace and throws FormatException on anything else.
        /// </summary>
        public static bool GetBoolSetting(BUL.Transaction tr, int source_id, string setting)
        {
            SAL_Entities.data_product_settings x = new SAL_Entities.data_product_settings();
            SAL_Entities.data_product_settings pig_case = new SAL_Entities.data_product_settings();

            SAL_Entities.data_product_settings[] sources = x.FindBySourceIDSettingName(tr, source_id, setting);
            if (sources.Length > 0)
            {
                if (sources[0].description.Length == 0)
                {
                    return true;
                }
                else
                {
                    return Boolean.Parse(sources[0].description);
                }
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Loads the embedded SQL template and fills a DataSet from it, optionally filtered to one
        /// source.
        /// </summary>
        public static DataSet ReadDataData(BUL.Transaction tr, string sourceID)
        {
            string sqlCommand = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.Relationships.AppExternalDataData.sql");//Fetch the sql statement

            System.Data.Common.DbDataAdapter da = tr.DBL_Transaction.ProviderFactory.CreateDataAdapter();
            tr.DBL_Transaction.Cmd = tr.CreateCommand();

            // These clauses replace the template's two placeholders and filter the dcm and dsrc
            // aliases by the @source_id parameter.
            string source_filter = "AND\t\t   dcm.[source_id]\t\t   = @source_id";
            string source_filter_2 = "AND\t\t   dsrc.[source_id]\t\t   = @source_id";

            StringBuilder sb = new StringBuilder(sqlCommand);
            if (sourceID != null)
            {
                sb.Replace("{SOURCE_STRING}", source_filter);
                sb.Replace("{SOURCE_ROW_COLUMN_STRING}", source_filter_2);

                tr.DBL_Transaction.Cmd.CommandText = sb.ToString();
                IDbDataParameter source_param = tr.DBL_Transaction.Cmd.CreateParameter();
                source_param.ParameterName = "@source_id";
                // The id is bound as the string the caller passed.
                source_param.Value = sourceID;
                tr.DBL_Transaction.Cmd.Parameters.Add(source_param);
            }
            else
            {
                // StringBuilder.Replace with a null replacement removes the placeholder, so the
                // unfiltered query carries no extra condition.
                sb.Replace("{SOURCE_STRING}", null);
                sb.Replace("{SOURCE_ROW_COLUMN_STRING}", null);
                tr.DBL_Transaction.Cmd.CommandText = sb.ToString();
            }

            tr.DBL_Transaction.Cmd.CommandType = CommandType.Text;

            da.SelectCommand = tr.DBL_Transaction.Cmd;
            
            DataSet appData = new DataSet();
            // Fill adds one table to the DataSet for each result set the query returns.
            da.Fill(appData);
            return appData;
        }
        #endregion
    }
}
