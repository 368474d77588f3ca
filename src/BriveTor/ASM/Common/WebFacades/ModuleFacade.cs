/*
 * Reads rule modules and their settings from the rule module service and filters them for display.
 * Two static caches, shared by every caller in the process, each pair a module array with the
 * server hash it was read under. GetAllModules rereads when its cache is empty or the hash
 * differs, and ReadModulesGroupsRulesCustomisations does the same for its filtered list. Every
 * call still makes one Hash request to decide. GetLicensedActiveModules first checks the role
 * through RoleFacade and then filters GetAllModules.
 */
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.WebServices.Security;
using System;

namespace BriveTor.ASM.Common.WebFacades
{
    public class ModuleFacade : BaseFacade
    {
        public static List<RuleModule> GetLicensedActiveModules(int roleid)
        {
            List<RuleModule> licenced_mods = new List<RuleModule>();

            /// check for the correct Rule Module _Read privilege            
            if (!RoleFacade.CheckRolePermission(roleid,
            		 new string[] { UIPrivileges.RuleModules_Read, 
            		 				UIPrivileges.RuleModules_Administer }))
            {            	
                // Holding either privilege is enough. If the role has neither, an empty list is
                // returned and no module call is made.
                return licenced_mods;
            }

            var all_modules = GetAllModules();
            if (all_modules != null)
            {
                // Unlicensed, inactive and Stack modules are dropped, and so is the identifier
                // OPENQUERYMODULE, compared as a whole string and ignoring case.
                licenced_mods = 
                    all_modules
                    .Where(mod => mod.Licensed
                                  && mod.Active
                                  && !mod.Stack
                                  && !mod.Identifier.Equals( "OPENQUERYMODULE", StringComparison.OrdinalIgnoreCase ) )
                    .ToList();
            }
            return licenced_mods;
        }

        public static ModuleOSDependancyItem[] GetModuleOSDependancies(string token)
        {
            return WebServiceFactory.ASMRuleModule.ReadModuleOSFamilies(token);
        }

        public static string ReadRuleModuleSetting( string moduleId, string settingKey )
        {
            Setting[] settings = WebServiceFactory.ASMRuleModule.ReadSettingsByIdentifier( BaseFacade.Token, moduleId, new[] { settingKey } );
            // Only the first returned setting is read. A null or empty reply, or a null first
            // entry, gives null.
            if (settings != null && settings.Any() && settings[0]!=null)
                return settings[0].Value;

            return null;
        }

        public static Setting[] ReadRuleModuleSettings( string moduleId, string[] settingKeys )
        {
            Setting[] settings = WebServiceFactory.ASMRuleModule.ReadSettingsByIdentifier( BaseFacade.Token, moduleId, settingKeys );

            // Never returns null, so callers can iterate the result directly.
            return settings == null ? new Setting[ 0 ] : settings;
        }

        private static string _rule_modules_hash = null;
        private static RuleModule[] _rule_modules = new RuleModule[0];
        private static string _rule_modules_grc_hash = null;
        private static RuleModule[] _rule_modules_grc = null;

        public static RuleModule[] GetAllModules()
        {
            string current_hash = WebServiceFactory.ASMRuleModule.Hash(BaseFacade.Token);
            // On the first call _rule_modules_hash is null, so current_hash.Equals returns false
            // and the read runs. The empty-array test also forces a reread whenever the last read
            // came back empty.
            if (_rule_modules == null ||
                _rule_modules != null && _rule_modules.Any() == false ||
                _rule_modules == null && _rule_modules_hash == null ||
                !current_hash.Equals(_rule_modules_hash))
            {
                _rule_modules_hash = current_hash;
                // The ?? keeps the cache non-null. A null reply is stored as an empty array, which
                // triggers another read on the next call.
                _rule_modules = WebServiceFactory.ASMRuleModule.Read(BaseFacade.Token, new int[0]) ?? new RuleModule[0];
            }

            return _rule_modules;
        }

        public static RuleModule[] ReadModulesGroupsRulesCustomisations()
        {
         
            string current_hash = WebServiceFactory.ASMRuleModule.Hash(BaseFacade.Token);
            // For a non-null current_hash, string.CompareTo(null) is positive, so the first call
            // reads. The stored hash is the one fetched before the call, not any value the service
            // writes back into current_hash.
            if ((_rule_modules_grc == null && _rule_modules_grc_hash == null) || current_hash.CompareTo(_rule_modules_grc_hash) != 0)
            {
                _rule_modules_grc_hash = current_hash;
                RuleModule[] modules =
                WebServiceFactory.ASMRuleModule.ReadModulesGroupsRulesCustomisations(BaseFacade.Token,
                                                                                      ref current_hash,
                                                                                      out _,
                                                                                      out Rule[] rules,
                                                                                      out _,
                                                                                      out _)

                    as RuleModule[];
                // Unlike GetAllModules, this filter drops any identifier that contains
                // OPENQUERYMODULE once upper-cased, and it keeps Stack modules. A "Custom Reports"
                // module is kept only when at least one returned rule names its identifier. A null
                // module array yields an empty cache.
                _rule_modules_grc = (from module in modules ?? Enumerable.Empty<RuleModule>()
                                 where module.Licensed && module.Active && !module.Identifier.ToUpper().Contains("OPENQUERYMODULE")
                                        && ( !module.ProductName.Equals( "Custom Reports" ) || rules.Any( r => r.ModuleIdentifier == module.Identifier ) )
                                 select module).ToArray();
            }

            return _rule_modules_grc;
        }
    }
}
