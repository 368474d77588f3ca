/*
 * Defines the Custom Reports rule module. The constructor passes that name to RuleModuleLicensing
 * and sets the module's XML file name and OpenQuery flag. Initialise builds the module's one rule
 * group and rule, and the other overrides supply icons, description, filter support and XSLT.
 * Filter support and stylesheet choice both depend on the report resolution, and PROJECT_SUMMARY
 * is the only resolution given its own stylesheet.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Runtime.InteropServices;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.OpenQueryModule;

namespace BriveTor.ASM.ASM_OpenQueryModule
{
    /// <summary>
    /// The GUID property reads this attribute back through Type.GUID, so changing it changes the
    /// value GUID returns.
    /// </summary>
    [Guid("BE9390B3-C29C-4B53-A8AD-8529ABE4CE9C")]
    public sealed class OpenQueryModule : RuleModuleLicensing<OpenQueryModule>
    {
        private static string _ResourceIcon;

        static OpenQueryModule()
        {
        }

        public OpenQueryModule( RuleModuleManager RuleModuleManager, byte[] key )
            : base( RuleModuleManager, "Custom Reports", "Custom Reports" )
        {

            _xmlFileName = "asm_OpenQuerymodule.xml";
            OpenQuery = true;

        }

        public static string ResourceIcon
        {
            get { return _ResourceIcon; }
            set { _ResourceIcon = value; }
        }

        public override Guid GUID
        {
            get { return typeof( OpenQueryModule ).GUID; }
        }

        public override void Initialise ()
        {
            // The STUB rule group is built on this module and the STUB_001 rule on that group; the
            // rule object is not kept in any variable here.
            var rg_STUB = new STUB.STUB( this );
                new STUB.STUB_001( rg_STUB );

        }

        /// <summary>
        /// Ignores culture and returns FriendlyName; the icon and description overrides below also
        /// ignore culture.
        /// </summary>
        public override String InternalName (CultureInfo culture)
        {
	        return this.FriendlyName;
        }

        public override Byte[] GroupMicroIcon (CultureInfo culture)
        {
 	 		return Resource.GetBytesFromBitmap(Images.ico_mod_compat_16x16);
        }


        public override Byte[] MicroIcon (CultureInfo culture)
        {
	        return Resource.GetBytesFromBitmap(Images.module_customreports);
        }

        public override Byte[] LargeIcon (CultureInfo culture)
        {
	        return Resource.GetBytesFromBitmap(Images.module_customreports_64);
        }

        public override String InternalDescription (CultureInfo culture)
        {
	        return "Custom Reports allow you to create your own reports based on existing reports or by creating custom algorithms.";
        }

        public override void PreProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
        }

	    /// <summary>
	    /// Returns true only for the two filter identifiers below and only for the six listed
	    /// resolutions. For example, PROJECT_SUMMARY with the first identifier gives true, while
	    /// any other resolution gives false for every filter.
	    /// </summary>
	    public override Boolean ReportSupportsFilter(Guid filter_identifier, RuleModuleManager.Resolution rule_type)
	    {
		    Boolean support_filter = false;
		    switch (rule_type)
		    {
			    case RuleModuleManager.Resolution.OVERVIEW_CATEGORY :
			    case RuleModuleManager.Resolution.OVERVIEW_CATEGORY_ITEM :
			    case RuleModuleManager.Resolution.PROPERTIES :
			    case RuleModuleManager.Resolution.APPLICATION_CATEGORY :
			    case RuleModuleManager.Resolution.APPLICATION_ITEM:
            case RuleModuleManager.Resolution.PROJECT_SUMMARY:
               // The strings are parsed into Guid values, so letter case in them does not affect
               // the comparison.
               support_filter = (filter_identifier == new Guid("D00962DB-2181-4b6f-8BE8-19AC16724E7A") ||
               filter_identifier == new Guid("871427e8-6052-4121-9c0c-6574c62dd35a"));
                  break;
			    default :
				    support_filter = false;
				    break;
		    }
		    return support_filter;
	    }

	    public override IEnumerable<String> RequiredEnvironments
	    {
		    // Returns a new empty array on each read, so the module lists no required
		    // environments.
		    get { return new string[0]; }
	    }

        public override String GetXSLT(RuleModuleManager.Resolution resolution, CultureInfo culture)
        {
            String xslt_text;
            // Only PROJECT_SUMMARY reads the module's embedded summary stylesheet; every other
            // resolution uses the shared Report stylesheet for that resolution.
            switch (resolution)
            {
                case RuleModuleManager.Resolution.PROJECT_SUMMARY:
                    xslt_text = Resource.GetStringResource("BriveTor.ASM.OpenQueryModule.OpenQuery_summary.xslt");
                    break;
                default:
                    xslt_text = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Report.GetXSLT( resolution );
                    break;
            }
     
            return xslt_text;
        }
    }


}
