/*
 * A SQL-only rule that reuses the shared ActiveX compatibility script and narrows it to one fixed
 * CLSID. PerformSqlSubstitution fills the script's placeholders: an extra join to
 * iemodule_ActiveXCompatData, an extra selected column, a filter on compat data '#1024' and an
 * exclusion of CLSIDs in iemodule_AlternateCLSID. WriteToCells copies six columns and prefixes the
 * compatibility_flags value with a fixed label.
 */
using System;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules.webapps;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.OBS
{
    /// <summary>
    /// An SQL implementation of the IE8_OBS_ANIM_001 rule.
    /// </summary>
    class IE8_OBS_ANIM_001 : SqlOnlyRule
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleGroup"></param>
        public IE8_OBS_ANIM_001(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            // Points at the ActiveX compatibility script, not a script named for this rule. The
            // behaviour specific to this rule comes entirely from the placeholder values below.
            sqlResourceName = "BriveTor.ASM.IEModule.ACTIVEX.IE_AX_COMPAT.sql";
        }
        #endregion

        #region SQLOnlyRule Members
        /// <summary>
        /// WriteToCells reads dataObjects[view_index] for every column, so each row must hold at
        /// least seven values.
        /// </summary>
        protected override MicrocellFormat[] CellFields
        {
            get
            {
                return new MicrocellFormat[] { new MicrocellFormat(1, typeof(string), "file_id"),
                                               new MicrocellFormat(2, typeof(string), "web_filename"),
                                               new MicrocellFormat(3, typeof(string), "Path"),
                                               new MicrocellFormat(4, typeof(string), "Requires_ClassId"),
                                               new MicrocellFormat(5, typeof(string), "filename"),
                                               new MicrocellFormat(6, typeof(string), "compatibility_flags")
                                              };
            }
        }

        protected override String PerformSqlSubstitution(IReportDataGenerator dataGenerator)
        {
            // run IEAXCD query 
            string code = WebAppModule.GetStringResource(this.GetType().Assembly, sqlResourceName);

            // do not forget to replace the app id filter
            code = code.Replace("{APP_IDS}", dataGenerator.ApplicationIDs);
            // axcd is only an alias introduced by the join inserted at {ADDITIONAL_JOIN}, so this
            // field, the filter below and that join have to be changed together.
            code = code.Replace("{ADDITIONAL_FIELDS}", ", axcd.data");
            // Compares against the literal text '#1024', not a number.
            code = code.Replace("{COMPAT_FILTER}", "axcd.data = '#1024' ");
            // Drops any CLSID that appears in iemodule_AlternateCLSID.
            code = code.Replace("{ALTERNATE_CLSID_FILTER}", "AND rc.clsid NOT in (SELECT a.clsid FROM iemodule_AlternateCLSID a) ");
            // Narrows the result to this single CLSID, written with braces as in the SQL text.
            code = code.Replace("{ADDITIONAL_CLSID_FILTER}", " and rc.clsid = '{D7A7D7C3-D47F-11D0-89D3-00A0C90833E6}' ");
            // Inner join, so CLSIDs without a row in iemodule_ActiveXCompatData are dropped.
            code = code.Replace("{ADDITIONAL_JOIN}", "INNER JOIN iemodule_ActiveXCompatData axcd ON axcd.clsid = rc.clsid");

            return code;
        }


        /// <summary>
        /// Each column is copied from the row slot named by its view_index, with DBNull turned into
        /// null.
        /// </summary>
        protected override void WriteToCells(Microcell microcell, object[] dataObjects)
        {
            for (int i = 0; i < this.CellFields.Length; i++)
            {
                object o = dataObjects[CellFields[i].view_index];
                if (o == DBNull.Value) o = null;

                // Only this column is rewritten. A value "#1024" becomes "0x400(1024) killBit:
                // Values #1024", and a null value concatenates as empty, leaving the label alone.
                if (CellFields[i].name == "compatibility_flags")
                {
                    o = "0x400(1024) killBit: Values " + o;
                }
                // The value is stored under the column name.
                microcell[CellFields[i].name] = o;
            }
        }
        #endregion
    }
}
