/*
 * Builds a SQL-only image rule that reports ActiveX script settings for the intranet zone. The
 * class name refers to a different script from the one it loads. PerformSqlSubstitution reads the
 * embedded SQL script named by sqlResourceName and fills its placeholders: the selected
 * application ids, the zone value, the current image's OS id and the prohibited-setting value.
 * WriteToCells then turns each returned row into a microcell with three named columns. It strips
 * braces from class ids and writes a fixed zone label. OSFamily reports this rule for "Windows 7"
 * images.
 */
using System;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.ACTIVEX
{
    class IE_AX_ZINTRA_SCRIPT_DISABLED_001 : SqlOnlyRule, IImageRule
    {
        /// <summary>
        /// Written as "3" into the {AX_DISABLED} placeholder of the script.
        /// </summary>
        const int Prohibited = 3;
        /// <summary>
        /// Written as "1" into the {ZONE_PATH} placeholder of the script.
        /// </summary>
        const int IntranetZone = 1;

        /// <summary>
        /// These three names are both the microcell column keys and the case labels in
        /// WriteToCells, so renaming one changes both the key and the branch that fills it.
        /// </summary>
        const string RequiresClassId = "Requires_ClassId";
        const string ExtendedPath = "extended_path";
        const string Zone = "Zone";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleGroup"></param>
        public IE_AX_ZINTRA_SCRIPT_DISABLED_001(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            // Manifest name of the embedded SQL script read by PerformSqlSubstitution; it must
            // match the resource name exactly or no script text is found.
            sqlResourceName = "BriveTor.ASM.IEModule.ACTIVEX.IE_AX_SCRIPT_DISABLED_001.sql";
        }

        /// <summary>
        /// Used to create the columns of our microcells
        /// </summary>
        protected override MicrocellFormat[] CellFields
        {
            get
            {
                // A new array is built on every access, and WriteToCells reads it several times
                // per column. The view_index values 1 and 3 are not all used as written:
                // ExtendedPath reads slot 2.
                return new MicrocellFormat[] 
                {       
                    new MicrocellFormat(1,  typeof(string), RequiresClassId),  
                    new MicrocellFormat(2,  typeof(string), Zone),  
                    new MicrocellFormat(3,  typeof(string), ExtendedPath)
                };
            }
        }

        /// <summary>
        /// Retrieve the IE ActiveX Code Definition configuration and use 
        /// it for all queries pertaining to this Rule
        /// </summary>
        /// <param name="dataGenerator"></param>
        /// <returns></returns>
        protected override string PerformSqlSubstitution(IReportDataGenerator dataGenerator)
        {
            // run IEAXCD query
            string code = WebAppModule.GetStringResource(this.GetType().Assembly, sqlResourceName);

            // do not forget to replace the app id filter
            code = code.Replace("{APP_IDS}",    dataGenerator.ApplicationIDs);
            // The int constant converts to "1" through ToString.
            code = code.Replace("{ZONE_PATH}",  IntranetZone.ToString());                 
            // The OS id comes from the image currently being reported, so the same rule yields
            // different SQL per image.
            code = code.Replace("{OS_ID}",      dataGenerator.CurrentImage.OSid.ToString());
            code = code.Replace("{AX_DISABLED}", Prohibited.ToString());
            return code;
        }

        /// <summary>
        /// WriteToCells
        /// </summary>
        /// <param name="microcell"></param>
        /// <param name="dataObjects"></param>
        protected override void WriteToCells(Microcell microcell, object[] dataObjects)
        {
            // Each column is handled by name. Any other name would leave o null and store null.
            for (int i = 0; i < this.CellFields.Length; i++)
            {
                object o = null;
                switch (CellFields[i].name)
                {
                    // DBNull and null both end up stored as null. Otherwise all braces are
                    // removed, so "{ABC-123}" becomes "ABC-123".
                    case RequiresClassId:   // strip curly-brackets for clsids when they are all together
                        o = dataObjects[CellFields[i].view_index];
                        if (o == DBNull.Value) o = null;
                        if (o == null) break;
                        string temp = o.ToString();
                        temp = temp.Replace("{", String.Empty);
                        temp = temp.Replace("}", String.Empty);
                        o = temp;
                        break;
                    // The row is not read for this column. Every row gets the same label.
                    case Zone:  // hard code intranet zone      
                        o = "Intranet Zone";
                        break;
                    case ExtendedPath:
                        // With view_index 3 this reads dataObjects[2], the slot after the class
                        // id.
                        o = dataObjects[CellFields[i].view_index - 1];
                        if (o == DBNull.Value) o = null;
                        break;
                }
                // The value, possibly null, is stored under the column name.
                microcell[CellFields[i].name] = o;
            }
        }

        /// <summary>
        /// Fixed OS family string that this image rule reports.
        /// </summary>
        public string OSFamily
        {
            get { return "Windows 7"; }
        }

    }
}
