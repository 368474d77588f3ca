/*
 * Defines the App-V rule module. It names itself, supplies icons, a description and report
 * stylesheets, and in Initialise builds its rule groups and the rules within them. Each group is
 * constructed with this module and each rule with the group created before it, so the order of
 * statements in Initialise decides which group a rule is given. ReportSupportsFilter and
 * RequiredEnvironments state which report filters and environment names the module works with.
 * GetXSLT picks a localised summary stylesheet for the generic resolution and falls back to en-US.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

using System;
using System.Threading;
using System.Globalization;
using System.Collections.Generic;
using System.Resources;
using System.Runtime.InteropServices;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VirtualisationModule {
/// <summary>
/// The GUID property returns this attribute's value through typeof(...).GUID, so changing the
/// attribute changes the identity the module reports.
/// </summary>
[Guid("9FF3556A-FA94-4ed6-B7E9-7261CE2F0D23")]
	public sealed class VirtualisationRuleModule : BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleLicensing<VirtualisationRuleModule> {
        /// <summary>
        /// Static, so a single icon value is shared by every instance and by the static
        /// ResourceIcon property.
        /// </summary>
        static string _ResourceIcon;
        private string relNote;

		static VirtualisationRuleModule() {
		}
		/// <summary>
		/// The two display strings go to the base constructor; the XML file name is stored in the
		/// inherited _xmlFileName field.
		/// </summary>
		public VirtualisationRuleModule(RuleModuleManager RuleModuleManager, byte[] key): base(RuleModuleManager, "Virtualisation Manager", "Virtualisation Manager") {
			_xmlFileName = "asm_virtualisationmodule.xml";
		}

        /// <summary>
        /// Gets or sets the resource icon.
        /// </summary>
        public static string ResourceIcon
        {
            get
            {
                return VirtualisationRuleModule._ResourceIcon;
            }
            set
            {
                VirtualisationRuleModule._ResourceIcon = value;
            }
        }

		public override Guid GUID {
			get { return typeof(VirtualisationRuleModule).GUID; }
		}

        public override bool RequiresApplicationRelationships
        {
            get
            {
                // Always false: the module states that it does not need application relationships.
                return false;
            }
        }

		/// <summary>
        /// Overridden. Initializes the rules supported by the module.
		/// </summary>
		public override void Initialise() {
            // Each group object is kept in a local so the rules after it can be given that group;
            // the rule objects themselves are not stored here.
            VMHL.VMHL VMHL = new VMHL.VMHL(this);
            new VMHL.VAS_001(VMHL);
            new VMHL.VDRV_003(VMHL);
            new VMHL.VDRV_004(VMHL);
            new VMHL.VDRV_006(VMHL);
            new VMHL.VDRV_007(VMHL);
            new VMHL.VDRV_008(VMHL);
            new VMHL.VSHLXTN_001(VMHL);
            new VMHL.VCPA_001(VMHL);
            new VMHL.VSTARTUP_001(VMHL);
            new VMHL.VSTARTUP_002(VMHL);
            new VMHL.VBTM_001(VMHL);
            new VMHL.VNSUIT_001(VMHL);
            new VMHL.VCOMPLUS_001(VMHL);
            new VMHL.VCOMPLUS_002(VMHL);
            new VMHL.VSBS_001(VMHL);

            new VMHL.V64_001(VMHL);
            new VMHL.V64_002(VMHL);

            new VMHL.VSCUT_001(VMHL);
            new VMHL.VSCUT_002(VMHL);

            new VMHL.VSUR_003(VMHL);

            new VMHL.VSRV_001(VMHL);
            new VMHL.VSRV_002(VMHL);
            new VMHL.VSRV_003(VMHL);
            new VMHL.VSRV_004(VMHL);

            new VMHL.VGAC_001(VMHL);
            new VMHL.VMAPI_001(VMHL);

            new VMHL.VWINSRVC_001(VMHL);

            // Every later group follows the same pattern: construct the group with the module,
            // then construct its rules with that group.
            VPLGN.VPLGN VPLGN = new VPLGN.VPLGN(this);
            new VPLGN.VPLGNOFF_001(VPLGN);
            new VPLGN.VPLGNOFF_002(VPLGN);
            new VPLGN.VPLGNOFF_003(VPLGN);
            new VPLGN.VPLGNOFF_004(VPLGN);
            new VPLGN.VPLGNOFF_005(VPLGN);
            new VPLGN.VPLGNOFF_006(VPLGN);
            new VPLGN.VPLGNIE_001(VPLGN);
            new VPLGN.VPLGNIE_002(VPLGN);
            new VPLGN.VPLGNIE_003(VPLGN);
            
            VINTLNK.VINTLNK VINTLNK = new VINTLNK.VINTLNK(this);

            new VINTLNK.VCMDLINE_001(VINTLNK);
            new VINTLNK.VCMDLINE_002(VINTLNK);
            new VINTLNK.VCMDLINE_003(VINTLNK);
            new VINTLNK.VCMDLINE_004(VINTLNK);
            new VINTLNK.VCMDLINE_005(VINTLNK);
            new VINTLNK.VCMDLINE_WIN2008R2(VINTLNK);
            new VINTLNK.VCMDLINE_WIN8(VINTLNK);
            new VINTLNK.VCMDLINE_WIN2012(VINTLNK);

            new VINTLNK.VFILE_001(VINTLNK);
            new VINTLNK.VFILE_002(VINTLNK);
            new VINTLNK.VFILE_003(VINTLNK);
            new VINTLNK.VFILE_004(VINTLNK);
            new VINTLNK.VFILE_005(VINTLNK);
            new VINTLNK.VFILE_006(VINTLNK);
            new VINTLNK.VFILE_007(VINTLNK);
            new VINTLNK.VFILE_008(VINTLNK);
            new VINTLNK.VFILE_009(VINTLNK);
            new VINTLNK.VFILE_WIN8(VINTLNK);
            new VINTLNK.VFILE_WIN2008R2(VINTLNK);
            new VINTLNK.VFILE_WIN2012(VINTLNK);

            new VINTLNK.VCOM_001(VINTLNK);
            new VINTLNK.VCOM_002(VINTLNK);
            new VINTLNK.VCOM_003(VINTLNK);
            new VINTLNK.VCOM_004(VINTLNK);
            new VINTLNK.VCOM_005(VINTLNK);
            new VINTLNK.VCOM_WIN8(VINTLNK);
            new VINTLNK.VCOM_WIN2008R2(VINTLNK);
            new VINTLNK.VCOM_WIN2012(VINTLNK);

            VRUNTIM.VRUNTIM VRUNTIM = new VRUNTIM.VRUNTIM(this);

            new VRUNTIM.VPLGJAVA_001(VRUNTIM);
            new VRUNTIM.VJAVAEXE_001(VRUNTIM);
            new VRUNTIM.VPLGNET_001(VRUNTIM);
            new VRUNTIM.VRTVB_001(VRUNTIM);
            new VRUNTIM.VRTC_001(VRUNTIM);

            VOS.VOS VOS = new VOS.VOS(this);

            new VOS.VENV_001(VOS);
            new VOS.VFTA_001(VOS);
            new VOS.VFTA_002(VOS);
            new VOS.VFTA_003(VOS);
            new VOS.VINI_001(VOS);
            new VOS.VINI_002(VOS);
            new VOS.VODBC_001(VOS);
            new VOS.VODBC_002(VOS);
            new VOS.VODBC_003(VOS);
            new VOS.VODBC_004(VOS);
            new VOS.VODBC_005(VOS);
            new VOS.VPRTCLHANDLERS_001(VOS);
            
            VLIMIT.VLIMIT VLIMIT = new VLIMIT.VLIMIT(this);

            new VLIMIT.VMAN_001(VLIMIT);
            new VLIMIT.VSIZE_001(VLIMIT);
            new VLIMIT.VSIZE_002(VLIMIT);
           
            new VLIMIT.VMSOFFICE_001(VLIMIT);
            new VLIMIT.VMSOFFICE_002(VLIMIT);
            new VLIMIT.VMSOFFICE_003(VLIMIT);
            new VLIMIT.VMSOFFICE_004(VLIMIT);

            // The VDCOM and VSISSUE groups each receive a single rule.
            VDCOM.VDCOM VDCOM = new VDCOM.VDCOM(this);
            new VDCOM.VDCOMSVR_001(VDCOM);

            VSISSUE.VSISSUE VSISSUE = new VSISSUE.VSISSUE(this);

            new VSISSUE.VOLDMSI_001(VSISSUE);

            VDSC.VDSC VDSC = new VDSC.VDSC(this);

            new VDSC.VJAVA_I001(VDSC);
            new VDSC.VRPC_I001(VDSC);
            new VDSC.VORACLE_I001(VDSC);
            new VDSC.VORACLE_I002(VDSC);
            new VDSC.VCrystal_I001(VDSC);
            new VDSC.VSAP_I001(VDSC);
            new VDSC.VIMPORT_001(VDSC);
            new VDSC.VIMPORT_2000(VDSC);
            new VDSC.VIMPORT_2003(VDSC);
            new VDSC.VIMPORT_2008(VDSC);
            new VDSC.VIMPORT_2008R2(VDSC);
            new VDSC.VIMPORT_2012(VDSC);
            new VDSC.VIMPORT_VISTA(VDSC);
            new VDSC.VIMPORT_WIN7(VDSC);
            new VDSC.VIMPORT_WIN8(VDSC);
            new VDSC.VIMPORT_XP(VDSC);
            new VDSC.VFTA_2000(VDSC);
            new VDSC.VFTA_2003(VDSC);
            new VDSC.VFTA_2008(VDSC);
            new VDSC.VFTA_2008R2(VDSC);
            new VDSC.VFTA_2012(VDSC);
            new VDSC.VFTA_VISTA(VDSC);
            new VDSC.VFTA_WIN7(VDSC);
            new VDSC.VFTA_WIN8(VDSC);
            new VDSC.VFTA_XP(VDSC);
		}

        /// <summary>
        /// Returns the group name.
        /// </summary>
        /// <returns>The name</returns>
        public override string InternalName(CultureInfo culture)
        {
            // The same name is returned whatever culture is passed.
            return "App-V";
        }

        /// <summary>
        /// Returns the icon of the group.
        /// </summary>
        /// <returns>The icon bytes</returns>
        public override byte[] GroupMicroIcon(CultureInfo culture)
        {
            // The group and module micro icons share one bitmap, while LargeIcon uses
            // module_appv_64.
            return Resource.GetBytesFromBitmap(Images.module_appv);
        }

        /// <summary>
        /// Returns the icon of the module.
        /// </summary>
        /// <returns>The icon bytes</returns>
        public override byte[] MicroIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(Images.module_appv);
        }

        /// <summary>
        /// Returns the large icon of the module.
        /// </summary>
        /// <returns>The icon bytes</returns>
        public override byte[] LargeIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(Images.module_appv_64);
        }

        public override string InternalDescription(CultureInfo culture)
        {
            // Fixed English text; the culture argument does not change it.
            return "Virtualisation Manager reduces the amount of resequencing needed for applications. It provides detailed information that can be used as an upfront guide to help you sequence applications correctly the first time.";
        }
        /// <summary>
        /// Empty override: the module does no work before applications are processed.
        /// </summary>
        public override void PreProcessApplications(Transaction tran, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
        {
        }
        public string ReleaseNotes(CultureInfo culture)
        {

            // Not an override; each call overwrites the relNote field with the same fixed text and
            // returns it, whatever culture is passed.
            relNote = "This module covers the Virtualisation ";
            return relNote;
        }

        /// <summary>
        /// Decides whether a report filter may be applied to this module's results at the given
        /// resolution.
        /// </summary>
        public override bool ReportSupportsFilter(Guid filter_identifier, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution rule_type)
        {
            bool ok;
            // Six resolutions accept a filter only when it matches one of the two GUIDs below, and
            // every other resolution rejects all filters. Example: Generic with the first GUID
            // gives true, while the same GUID under an unlisted resolution gives false.
            switch (rule_type)
            {
                case BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution.Industry:
                case BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution.Generic:
                case BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution.OSPackaging:
                case BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution.ProColor:
                case BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution.StandardUser:
                case BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution.Environment:
                    // The Guid constructor parses hex digits regardless of case, so the mixed
                    // letter case of these literals does not affect matching.
                    ok = filter_identifier == new Guid("D00962DB-2181-4b6f-8BE8-19AC16724E7A") ||
                         filter_identifier == new Guid("871427e8-6052-4121-9c0c-6574c62dd35a");
                    break;

                default:
                    ok = false;
                    break;
            }

            return ok;
        }

        public override IEnumerable<string> RequiredEnvironments
        {
            // A new array is built on each read, so a caller changing its copy does not alter what
            // later reads return.
            get { return new[] { "XPOS", "Server2003OS", "VistaOS", "Server2008OS", "Win7OS" }; }
        }

        /// <summary>
        /// Chooses the stylesheet used to render the report for a resolution; only Generic has a
        /// module-specific one.
        /// </summary>
        public override string GetXSLT(RuleModuleManager.Resolution resolution, CultureInfo culture)
        {
            string xslt;
            switch (resolution)
            {
                case RuleModuleManager.Resolution.Generic:
                    try
                    {
                        // The resource name comes from the calling thread's UI culture name, so
                        // fr-FR looks for ..._summary_fr-FR.xslt.
                        xslt = BriveTor.ASM.Common.Resource.GetStringResource(String.Format("BriveTor.ASM.VirtualisationModule.virtualisationrulemodule_summary_{0}.xslt", Thread.CurrentThread.CurrentUICulture.Name));
                    }
                    catch (Exception)
                    {
                        // Any exception from the localised lookup falls back to the en-US
                        // stylesheet; if this lookup throws as well, the exception leaves the
                        // method.
                        xslt = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.virtualisationrulemodule_summary_en-US.xslt");
                    }
                    break;

                default:
                    // Every other resolution uses the shared stylesheet from Report.GetXSLT.
                    xslt = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Report.GetXSLT(resolution);
                    break;
            }
            return xslt;
        }
	}
}
