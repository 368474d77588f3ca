/*
 * Supplies per-operating-system lists of rule names for three rule modules, and works out which
 * rules of a module are not tied to any OS. The full rule set of a module is read once by
 * reflection, taking the names of the const fields of its RuleNames class, and kept in a static
 * cache field. The OS-specific lists are fixed static lists built from those constants' values.
 * The string overloads parse an OSFamily name and pass it to the enum overloads, whose switch
 * returns one of the static lists, returns a fresh empty list, or throws. The non-OS methods
 * subtract the union of every OS list from the full set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BriveTor.ASM.Common.RMA.ASM_64Bit;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// Every member is static. The lists returned by the OS methods and the GetAll methods are the
    /// shared instances, so a caller that adds to or removes from one changes what every later call
    /// returns.
    /// </summary>
    public class RuleModuleHelper
    {
        /// <summary>
        /// AppV rules for WINXP, eight entries. Its Office pair is VMSOFFICE_002 and VMSOFFICE_004,
        /// which the XP, Vista, 7, 2003, 2008 and 2008R2 lists share, while AppVRules8 and
        /// AppVRules2012 use VMSOFFICE_001 and VMSOFFICE_003 instead.
        /// </summary>
        private static List<string> AppVRulesXP = new List<string>
                                                      {
                                                          Common.RMA.ASM_VirtualisationModule.RuleNames.VCMDLINE_001,
                                                          Common.RMA.ASM_VirtualisationModule.RuleNames.VFILE_001,
                                                          Common.RMA.ASM_VirtualisationModule.RuleNames.VFILE_005,
                                                          Common.RMA.ASM_VirtualisationModule.RuleNames.VCOM_001,
                                                          Common.RMA.ASM_VirtualisationModule.RuleNames.VIMPORT_XP,
                                                          Common.RMA.ASM_VirtualisationModule.RuleNames.VFTA_XP,
                                                          Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_002,
                                                          Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_004,
                                                      };

        /// <summary>
        /// AppV rules for WINVISTA, eight entries laid out like the XP list but with the _002
        /// command-line and COM rules and the VFILE_002/VFILE_006 file pair.
        /// </summary>
        private static List<string> AppVRulesVista = new List<string>
                                                         {
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VCMDLINE_002,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VFILE_002,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VFILE_006,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VCOM_002,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VIMPORT_VISTA,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VFTA_VISTA,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_002,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_004,
                                                         };
        /// <summary>
        /// AppV rules for WIN7, seven entries: it carries a single file rule (VFILE_009) where the
        /// XP and Vista lists carry two.
        /// </summary>
        private static List<string> AppVRules7 = new List<string>
                                                     {
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VCMDLINE_005,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VCOM_005,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VFILE_009,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VIMPORT_WIN7,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VFTA_WIN7,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_002,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_004,
                                                     };

        /// <summary>
        /// Returned by GetAppVRules for both WIN8 and WIN81. It has seven entries with one file
        /// rule and the _001/_003 Office pair.
        /// </summary>
        private static List<string> AppVRules8 = new List<string>
                                                     {
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VCMDLINE_WIN8,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VCOM_WIN8,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VFILE_WIN8,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VIMPORT_WIN8,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VFTA_WIN8,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_001,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_003,
                                                     };

        /// <summary>
        /// AppV rules for WINSERVER2003, eight entries with two file rules, VFILE_003 and
        /// VFILE_007.
        /// </summary>
        private static List<string> AppVRules2003 = new List<string>
                                                        {
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VCMDLINE_003,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VFILE_003,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VFILE_007,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VCOM_003,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VIMPORT_2003,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VFTA_2003,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_002,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_004,
                                                        };

        /// <summary>
        /// AppV rules for WINSERVER2008, eight entries with two file rules, VFILE_004 and
        /// VFILE_008.
        /// </summary>
        private static List<string> AppVRules2008 = new List<string>
                                                        {
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VCMDLINE_004,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VFILE_004,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VFILE_008,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VCOM_004,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VIMPORT_2008,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VFTA_2008,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_002,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_004,
                                                        };

        /// <summary>
        /// AppV rules for WINSERVER2008R2, seven entries with a single file rule, like the Windows
        /// 7 list.
        /// </summary>
        private static List<string> AppVRules2008R2 = new List<string>
                                                         {
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VCMDLINE_WIN2008R2,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VFILE_WIN2008R2,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VCOM_WIN2008R2,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VIMPORT_2008R2,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VFTA_2008R2,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_002,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_004,
                                                        };

        /// <summary>
        /// Returned for both WINSERVER2012 and WINSERVER2012R2. Like AppVRules8, it uses the
        /// _001/_003 Office pair rather than _002/_004.
        /// </summary>
        private static List<string> AppVRules2012 = new List<string>
                                                        {
                                                            Common.RMA.ASM_VirtualisationModule.RuleNames.VCMDLINE_WIN2012,
                                                            Common.RMA.ASM_VirtualisationModule.RuleNames.VFILE_WIN2012,
                                                            Common.RMA.ASM_VirtualisationModule.RuleNames.VCOM_WIN2012,
                                                            Common.RMA.ASM_VirtualisationModule.RuleNames.VIMPORT_2012,
                                                            Common.RMA.ASM_VirtualisationModule.RuleNames.VFTA_2012,
                                                            Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_001,
                                                             Common.RMA.ASM_VirtualisationModule.RuleNames.VMSOFFICE_003,
                                                        };


        /// <summary>
        /// Streaming rules for WINXP. The streaming lists follow the AppV lists OS by OS but hold
        /// no Office rules. There is no list for Windows 8, 8.1, 2012 or 2012R2; GetXenStreamRules
        /// returns an empty list for those.
        /// </summary>
        private static List<string> XenStreamRulesXP = new List<string>
                                                           {
                                                               Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASCMDLINE_001,
                                                               Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFILE_001,
                                                               Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFILE_005,
                                                               Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASCOM_001,
                                                               Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASIMPORT_XP,
                                                               Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFTA_XP,
                                                           };

        /// <summary>
        /// Streaming rules for WINVISTA, six entries with the CASFILE_002/CASFILE_006 file pair.
        /// </summary>
        private static List<string> XenStreamRulesVista = new List<string>
                                                              {
                                                                  Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASCMDLINE_002,
                                                                  Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFILE_002,
                                                                  Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFILE_006,
                                                                  Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASCOM_002,
                                                                  Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASIMPORT_VISTA,
                                                                  Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFTA_VISTA,
                                                              };
        /// <summary>
        /// Streaming rules for WIN7, five entries with one file rule, matching the shape of
        /// AppVRules7.
        /// </summary>
        private static List<string> XenStreamRules7 = new List<string>
                                                          {
                                                              Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASCMDLINE_005,
                                                              Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASCOM_005,
                                                              Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFILE_009,
                                                              Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASIMPORT_WIN7,
                                                              Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFTA_WIN7,
                                                          };

        /// <summary>
        /// Streaming rules for WINSERVER2003, six entries.
        /// </summary>
        private static List<string> XenStreamRules2003 = new List<string>
                                                             {
                                                                 Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASCMDLINE_003,
                                                                 Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFILE_003,
                                                                 Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFILE_007,
                                                                 Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASCOM_003,
                                                                 Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASIMPORT_2003,
                                                                 Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFTA_2003,
                                                             };

        /// <summary>
        /// Streaming rules for WINSERVER2008, six entries.
        /// </summary>
        private static List<string> XenStreamRules2008 = new List<string>
                                                             {
                                                                 Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASCMDLINE_004,
                                                                 Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFILE_004,
                                                                 Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFILE_008,
                                                                 Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASCOM_004,
                                                                 Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASIMPORT_2008,
                                                                 Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFTA_2008,
                                                             };
        
        /// <summary>
        /// Streaming rules for WINSERVER2008R2, five entries with a single file rule.
        /// </summary>
        private static List<string> XenStreamRules2008R2 = new List<string>
                                                               {
                                                                   Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASCMDLINE_WIN2008R2,
                                                                   Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFILE_WIN2008R2,
                                                                   Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASCOM_WIN2008R2,
                                                                   Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASIMPORT_2008R2,
                                                                   Common.RMA.ASM_ObrotroAppStreamModule.RuleNames.CASFTA_2008R2,
                                                               };
       
        /// <summary>
        /// Returned by GetXenAppRules for WINSERVER2003 only.
        /// </summary>
        private static List<string> XenAppRules2003 = new List<string>
                                                          {
                                                              Common.RMA.ASM_XenAppRuleModule.RuleNames.TREG_2003_001,
                                                              Common.RMA.ASM_XenAppRuleModule.RuleNames.TREG_2003_002,
                                                              Common.RMA.ASM_XenAppRuleModule.RuleNames.TFILE_2003_001,
                                                              Common.RMA.ASM_XenAppRuleModule.RuleNames.TFILE_2003_002,
                                                              Common.RMA.ASM_XenAppRuleModule.RuleNames.TSR_2003_001,
                                                          };

        /// <summary>
        /// Returned for WINSERVER2008 through WINSERVER2012R2. It holds the same five names as
        /// XenAppRules2003, so every server family from 2003 on gets an identical XenApp rule list.
        /// </summary>
        private static List<string> XenAppRules2008 = new List<string>
                                                          {
                                                              Common.RMA.ASM_XenAppRuleModule.RuleNames.TREG_2003_001,
                                                              Common.RMA.ASM_XenAppRuleModule.RuleNames.TREG_2003_002,
                                                              Common.RMA.ASM_XenAppRuleModule.RuleNames.TFILE_2003_001,
                                                              Common.RMA.ASM_XenAppRuleModule.RuleNames.TFILE_2003_002,
                                                              Common.RMA.ASM_XenAppRuleModule.RuleNames.TSR_2003_001,
                                                          };

        /// <summary>
        /// Cache of the full AppV rule set. It stays null until GetAllAppVRules first runs and is
        /// only written there; the two fields below follow the same pattern for their own GetAll
        /// methods.
        /// </summary>
        private static List<string> _appVRules;
        private static List<string> _xenAppRules;
        private static List<string> _x64Rules;

        /// <summary>
        /// Returns every rule name of the virtualisation module. The list is built on the first
        /// call and then served from _appVRules, so later calls return the same list object.
        /// </summary>
        public static List<string> GetAllAppVRules()
        {
            // Reading the field into a local first means the method returns the very list it
            // tested or built, even if another call assigns the field in between.
            List<string> rulesList = _appVRules;
            if (rulesList == null)
            {
                // GetFields() with no binding flags returns only public fields, and IsLiteral
                // keeps only const fields. Select then takes each field's name, not its value, so
                // the cache holds identifiers rather than constant values.
                rulesList = typeof(Common.RMA.ASM_VirtualisationModule.RuleNames).GetFields().Where(f => f.IsLiteral).Select(f => f.Name).ToList();
                _appVRules = rulesList;
            }
            return rulesList;
        }

        /// <summary>
        /// Returns the AppV rules that appear in none of the eight OS lists, as a new list on each
        /// call.
        /// </summary>
        public static List<string> GetNonOsRelatedAppVRules()
        {
            // The Union chain merges the eight OS lists into one distinct sequence, so
            // VMSOFFICE_002, found in six lists, counts once. Except then yields the distinct
            // names of the full set that are not in it. The full set holds field names and the OS
            // lists hold constant values, so a rule drops out only when its constant's value
            // equals its field name, as the constants in the RuleGroupNames classes do.
            return GetAllAppVRules().Except(AppVRules2003.Union(AppVRules2008).Union(AppVRules2008R2).Union(AppVRules2012).Union(AppVRulesXP).Union(AppVRulesVista).Union(AppVRules7).Union(AppVRules8)).ToList();
        }

        /// <summary>
        /// Returns the XenApp rules that appear in neither OS list, as a new list on each call.
        /// </summary>
        public static List<string> GetNonOsRelatedXenAppRules()
        {
            // Both OS lists hold the same five names, so the union has five entries, and those
            // five are removed from the full XenApp set.
            return GetAllXenAppRules().Except(XenAppRules2003.Union(XenAppRules2008)).ToList();
        }

        /// <summary>
        /// Same lazy build as GetAllAppVRules, run over the XenApp module's RuleNames class and
        /// cached in _xenAppRules.
        /// </summary>
        public static List<string> GetAllXenAppRules()
        {
            List<string> rulesList = _xenAppRules;
            if (rulesList == null)
            {
                rulesList = typeof(Common.RMA.ASM_XenAppRuleModule.RuleNames).GetFields().Where(f => f.IsLiteral).Select(f => f.Name).ToList();
                _xenAppRules = rulesList;
            }
            return rulesList;
        }


        /// <summary>
        /// Same lazy build, run over the 64-bit module's RuleNames class and cached in _x64Rules.
        /// No OS lists exist for this module here, so it has no non-OS counterpart.
        /// </summary>
        public static List<string> GetAllX64Rules()
        {
            List<string> rulesList = _x64Rules;
            if (rulesList == null)
            {
                rulesList = typeof(Common.RMA.ASM_64Bit.RuleNames).GetFields().Where(f => f.IsLiteral).Select(f => f.Name).ToList();
                _x64Rules = rulesList;
            }
            return rulesList;
        }


        public static List<string> GetAppVRules(string stringFamily)
        {
            // Enum.Parse is case-sensitive in this overload. "WIN7" parses, but "win7" or an
            // unknown name throws ArgumentException, and null throws ArgumentNullException. A
            // numeric string parses to that number whether or not a member has it; a number
            // matching no case then reaches the default branch of the enum overload and throws
            // ArgumentOutOfRangeException.
            var osFamily = (OSFamily)Enum.Parse(typeof(OSFamily), stringFamily);
            // Hands off to the enum overload, so the string and enum forms share one mapping.
            return GetAppVRules(osFamily);
        }

        public static List<string> GetXenStreamRules(string stringFamily)
        {
            // Follows the same parsing rules as GetAppVRules(string).
            var osFamily =(OSFamily) Enum.Parse(typeof (OSFamily), stringFamily);
            return GetXenStreamRules(osFamily);
        }

        /// <summary>
        /// Maps an OS family to its static AppV list. The two Windows 2000 families get an empty
        /// list, and any value without a case throws ArgumentOutOfRangeException.
        /// </summary>
        public static List<string> GetAppVRules(OSFamily osFamily)
        {
            // This list is returned only for the Windows 2000 cases, whose break leaves the switch
            // past every return. It is new on each call, so unlike the static lists a caller may
            // change it without affecting other calls.
            var appVRules = new List<string>();
           
            switch (osFamily)
            {
                case OSFamily.MICROSOFTWIN2000:
                case OSFamily.WIN2000ADVANCEDSERVER:
                    break;
                case OSFamily.WINXP:
                    return AppVRulesXP;
                case OSFamily.WINVISTA:
                    return AppVRulesVista;
                case OSFamily.WIN7:
                    return AppVRules7;
                case OSFamily.WIN8:
                // WIN8 and WIN81 fall through to one shared list, as WINSERVER2012 and
                // WINSERVER2012R2 do further down.
                case OSFamily.WIN81:               
                    return AppVRules8;
         
                case OSFamily.WINSERVER2003:
                    return AppVRules2003;
                case OSFamily.WINSERVER2008:
                    return AppVRules2008;
                case OSFamily.WINSERVER2008R2:
                    return AppVRules2008R2;
                case OSFamily.WINSERVER2012:
                case OSFamily.WINSERVER2012R2:
                    return AppVRules2012;
                default:
                    // Thrown for any OSFamily value that has no case in this switch.
                    throw new ArgumentOutOfRangeException();
            }
            return appVRules;
        }

        public static List<string> GetXenAppRules(string stringFamily)
        {
            // Follows the same parsing rules as GetAppVRules(string).
            var osFamily = (OSFamily)Enum.Parse(typeof(OSFamily), stringFamily);
            return GetXenAppRules(osFamily);
        }

        /// <summary>
        /// Only the server families from WINSERVER2003 on get XenApp rules. Every client family and
        /// both Windows 2000 families receive a fresh empty list, and an unlisted value throws.
        /// </summary>
        public static List<string> GetXenAppRules(OSFamily osFamily)
        {
            var xenAppRules = new List<string>();

            switch (osFamily)
            {
                case OSFamily.MICROSOFTWIN2000:
                case OSFamily.WINXP:
                case OSFamily.WINVISTA:
                case OSFamily.WIN7:
                case OSFamily.WIN8:
                case OSFamily.WIN81:
                case OSFamily.WIN2000ADVANCEDSERVER:
                    break;
                
                case OSFamily.WINSERVER2003:
                    return XenAppRules2003;
                case OSFamily.WINSERVER2008:
                // WINSERVER2008 through WINSERVER2012R2 all fall through to XenAppRules2008.
                case OSFamily.WINSERVER2008R2:
                case OSFamily.WINSERVER2012:
                case OSFamily.WINSERVER2012R2:
                    return XenAppRules2008;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return xenAppRules;
        }

        /// <summary>
        /// Windows 2000, WIN8, WIN81, WINSERVER2012 and WINSERVER2012R2 get a fresh empty list,
        /// while every other named family has its own streaming list. Values without a case throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static List<string> GetXenStreamRules(OSFamily osFamily)
        {
            var xenStreamingRules = new List<string>();

            switch (osFamily)
            {
                case OSFamily.MICROSOFTWIN2000:             
                case OSFamily.WIN8:
                case OSFamily.WIN81:
                case OSFamily.WIN2000ADVANCEDSERVER:
                case OSFamily.WINSERVER2012:
                case OSFamily.WINSERVER2012R2:
                    break;

                case OSFamily.WINXP:
                    return XenStreamRulesXP;
                case OSFamily.WINVISTA:
                    return XenStreamRulesVista;
                case OSFamily.WIN7:
                    return XenStreamRules7;               
                case OSFamily.WINSERVER2003:
                    return XenStreamRules2003;
                case OSFamily.WINSERVER2008:
                    return XenStreamRules2008;
                case OSFamily.WINSERVER2008R2:
                    return XenStreamRules2008R2;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return xenStreamingRules;
        }
    }
}
