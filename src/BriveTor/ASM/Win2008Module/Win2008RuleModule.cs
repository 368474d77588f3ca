/*
 * Defines the Server 2008 compatibility rule module: it names itself, points the base class at its
 * XML file, and in Initialise builds each rule group with the module and then each rule with its
 * group. The remaining members answer host queries: icons, name and description, which report
 * resolutions and filters it supports, the environment it needs, and which XSLT renders each
 * report. Summary reports use a culture-specific stylesheet from the embedded resources with an
 * en-US fallback; every other resolution uses the shared report stylesheet.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using System.Data.SqlClient;
using System.Collections;

using BriveTor.ASM.DataLayer.BaseLayer;


using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using Microsoft.Win32;

using System.Globalization;
using System.Collections.Generic;

using BriveTor.ASM.Common;
using BriveTor.ASM.Win2008Module.WRP8;
using BriveTor.ASM.Win2008Module.DEPREC8;
using BriveTor.ASM.Win2008Module.OSV8;
using BriveTor.ASM.Win2008Module.S0I8;
using BriveTor.ASM.Win2008Module.DRV8;
using BriveTor.ASM.Win2008Module.UAC8;
using BriveTor.ASM.Win2008Module.BEST8;
using BriveTor.ASM.Win2008Module.OBS8;
using BriveTor.ASM.Win2008Module.ENVIRO8;
using BriveTor.ASM.Win2008Module.SERVER;
using BriveTor.ASM.Win2008Module.SERVER_CORE;
using BriveTor.ASM.Win2008Module.TERMSRV8;
using BriveTor.ASM.Win2008Module.ANOM8;
using BriveTor.ASM.Win2008Module.HARDCODED8;


namespace BriveTor.ASM.Win2008Module
{
	/// <summary>
	/// The GUID property returns this attribute's value through typeof(...).GUID, so changing it
	/// changes the module's identity.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("1b99c383-9513-456f-98f9-6d49ce79eccf")]
	public sealed class Win2008RuleModule: RuleModuleLicensing<Win2008RuleModule>
	{
		/// <summary>
		/// Static, so one icon value is shared by every instance; it starts null and changes only
		/// through the setter.
		/// </summary>
		private static string _ResourceIcon = null;

		static Win2008RuleModule()
		{
		}

		public Win2008RuleModule(RuleModuleManager RuleModuleManager, byte[] key)
			: base(RuleModuleManager, "Server Compatibility Manager", "Server Compatibility Manager")
		{
			// Names the module's XML file for the base class.
			_xmlFileName = "asm_2008module.xml";
		}

		public static string ResourceIcon
		{
			get
			{
				return _ResourceIcon;
			}
			set
			{
				_ResourceIcon = value;
			}
		}

		public override Guid GUID 
		{ 
			get  { return typeof(Win2008RuleModule).GUID; }
		}

		/// <summary>
		/// Each group is built with this module, then each rule is constructed with its group and
		/// not kept in a variable here, so any link between rule and group comes from the
		/// constructors; groups are built in the order listed.
		/// </summary>
		public override void Initialise()
		{
			// WRP
			WRP8.WRP8 WRP = new WRP8.WRP8(this);

			new WRPF8_001(WRP);
			new WRPF8_002(WRP);
			new WRPF8_003(WRP);
			new WRPF8_004(WRP);
			new WRPF8_005(WRP);

			new WRPR8_001(WRP);
			new WRPR8_002(WRP);
			
			// DEPCOMP	
			DEPREC8.DepComp8 DepComp = new BriveTor.ASM.Win2008Module.DEPREC8.DepComp8(this);

			new CSCC8_001(DepComp);
			new CSCC8_002(DepComp);
			new DC8_003(DepComp);
			new GINA8_001(DepComp);
			new GINA8_002(DepComp);
			new NET8_001(DepComp);
			new NET8_002(DepComp);
			new OER8_001(DepComp);
			new SEH8_001(DepComp);
			new SEH8_002(DepComp);
			new SL8_001(DepComp);
			new SL8_002(DepComp);
			new DEP8_009(DepComp);
			new DEP8_005(DepComp);
			new DEP8_006(DepComp);
			new PERM8_001(DepComp);
			new CLUST_001(DepComp);
			new DOTNET8_001(DepComp);
			new DOTNET8_002(DepComp);

			// OSV
			OSV8.OSV8 OSV = new BriveTor.ASM.Win2008Module.OSV8.OSV8(this);

			new OSV8_001(OSV);
			new OSV8_002(OSV);

			// 50id
			S0I8.S0I8 S0I = new BriveTor.ASM.Win2008Module.S0I8.S0I8(this);

			new S0I8_001(S0I);
			new S0I8_002(S0I);
			new S0I8_003(S0I);

			//Driver
			DRV8.DRV8 DRV = new DRV8.DRV8(this);

			new DRV8_001(DRV);
			new DRV8_002(DRV);
			new DRV8_003(DRV);
			new DRV8_004(DRV);
			new DRV8_007(DRV);

			// UAC
			UAC8.UAC8 UAC = new UAC8.UAC8(this);

			new UAC8_003a(UAC);
			new UAC8_003b(UAC);
			new UAC8_004(UAC);
			new UAC8_005a(UAC);
			new UAC8_005b(UAC);
			new UAC8_005c(UAC);
			new UAC8_009(UAC);
			new UAC8_010(UAC);
			new UAC8_013(UAC);
			new UAC8_015(UAC);
			new UAC8_015b(UAC);
			new UAC8_016(UAC);
			new UAC8_017(UAC);
			new UAC8_022(UAC);
			new UAC8_024a(UAC);
			new UAC8_024b(UAC);

			// Best Practice
			BEST8.BEST8 BEST8 = new BEST8.BEST8(this);

			new BP8_001(BEST8);
			new BP8_002(BEST8);
			new BP8_003(BEST8);
			new BP8_004(BEST8);
			new BP8_005(BEST8);

			// OBS
			OBS8.OBS8 OBS = new OBS8.OBS8(this);

			new OBS8_WIN2000_001(OBS);
			new OBS8_WIN2000_002(OBS);
			new OBS8_WIN2000_003(OBS);
			new OBS8_WIN2000_004(OBS);
			new OBS8_WIN2003_001(OBS);
			new OBS8_WIN2003_002(OBS);
			new OBS8_WIN2003_003(OBS);
			new OBS8_WIN2003_004(OBS);
			new OBS8_MISSING_001(OBS);
			new OBS8_MISSING64_001(OBS);

			// ENVIRO
			ENVIRO8.ENVIRO8 ENVIRO = new ENVIRO8.ENVIRO8(this);
			
			new ATC8_001(ENVIRO);
			new ODBC8_001(ENVIRO);
			new WSK8_001(ENVIRO);
			new IIS8_001(ENVIRO);
			new IIS8_002(ENVIRO);
			new IIS8_003(ENVIRO);

			// SERVER
			SERVER.SERVER SERVER = new SERVER.SERVER(this);
			
			new ADSI_001(SERVER);
			new FIRE_001(SERVER);
			
			// SERVER_CORE
			SERVER_CORE.SERVER_CORE SERVER_CORE= new SERVER_CORE.SERVER_CORE(this);

			new CORE_001(SERVER_CORE);
			new DEPREC_CORE_001(SERVER_CORE);
			new PLGNET_001(SERVER_CORE);

			//TermSrv
			TERMSRV8.TERMSRV8 TERMSRV = new TERMSRV8.TERMSRV8(this);

			new TSAWARE8_001(TERMSRV);

			// ANOMALIES
			ANOM8.ANOM8 ANOM = new ANOM8.ANOM8(this);
			
			new MAN8_001(ANOM);

			// Hard-coded
			HARDCODED8.HARDCODED8 HARD = new HARDCODED8.HARDCODED8(this);
			new W2K8_HCP_BAT_001(HARD);
			new W2K8_HCP_CA_001(HARD);
			new W2K8_HCP_CONFIG_001(HARD);
			new W2K8_HCP_DIR_001(HARD);
			new W2K8_HCP_DRLOC_001(HARD);
			new W2K8_HCP_ENV_001(HARD);								
			new W2K8_HCP_FILE_001(HARD);
			new W2K8_HCP_INI_001(HARD);
			new W2K8_HCP_INI_002(HARD);
			new W2K8_HCP_ODBC_001(HARD);
			new W2K8_HCP_PROP_001(HARD);
			new W2K8_HCP_REG_001(HARD);								
			new W2K8_HCP_SCUT_001(HARD);
			new W2K8_HCP_SCUT_002(HARD);
			new W2K8_HCP_SCUT_003(HARD);
			new W2K8_HCP_SERV_001(HARD);
			new W2K8_HCP_VERB_001(HARD);
		}

		/// <summary>
		/// Returns fixed text whatever the culture; the description below does the same.
		/// </summary>
		public override string InternalName(CultureInfo culture)
		{
			return "Server 2008 SP2";
		}

		public override byte[] GroupMicroIcon(CultureInfo culture)
		{
			return Resource.GetBytesFromBitmap(Images.ico_mod_compat_16x16);
		}

		public override byte[] MicroIcon(CultureInfo culture)
		{
			return Resource.GetBytesFromBitmap(Images.module_server2008);
		}

		public override byte[] LargeIcon(CultureInfo culture)
		{
			return Resource.GetBytesFromBitmap(Images.module_server2008_64);
		}

		
		public override string InternalDescription(CultureInfo culture)
		{
			return "Server Compatibility Manager reduces the amount of testing needed for applications and provides detailed information that can be used as the basis for the overall testing plan when migrating to Windows 2008.";
		}

		public override void PreProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			// Nothing required at the moment.
		}
		
		/// <summary>
		/// Returns true only for the inventory, compatible, issue, fix, component-all and summary
		/// resolutions, and then only when the filter is one of the two GUIDs below; any other
		/// filter or resolution gives false.
		/// </summary>
		public override bool ReportSupportsFilter(Guid filter_identifier, RuleModuleManager.Resolution rule_type)
		{
			bool ret = false;

			switch (rule_type)
			{
				case RuleModuleManager.Resolution.INVENTORY:
				case RuleModuleManager.Resolution.COMPATIBLE:
				case RuleModuleManager.Resolution.ISSUE:
				case RuleModuleManager.Resolution.FIX:
				case RuleModuleManager.Resolution.COMPONENT_ALL:
				case RuleModuleManager.Resolution.SUMMARY:

					// Report supports all the applications filters and the generic one
					ret = (filter_identifier == new Guid("D00962DB-2181-4b6f-8BE8-19AC16724E7A") || 
						filter_identifier == new Guid("871427e8-6052-4121-9c0c-6574c62dd35a"));
					break;
				default:
					ret = false;
					break;
			}

			return ret;
		}
		
		public override IEnumerable<string> RequiredEnvironments
		{
			get
			{
				// The module requires the Server2008OS environment and no other.
				return new string[] { "Server2008OS" };
			}
		}


		public override string GetXSLT(RuleModuleManager.Resolution resolution, CultureInfo culture)
		{
			if (resolution == RuleModuleManager.Resolution.SUMMARY)
			{
				try
				{
					// The file name comes from the current thread's UI culture, not the culture
					// argument; e.g. fr-FR asks for win2008rulemodule_summary_fr-FR.xslt.
					return BriveTor.ASM.Common.Resource.GetStringResource(string.Format("BriveTor.ASM.Win2008Module.win2008rulemodule_summary_{0}.xslt", System.Threading.Thread.CurrentThread.CurrentUICulture.Name));
				}
				catch (Exception)
				{
					// Any exception while loading the culture-specific resource falls back to the
					// en-US stylesheet.
					return BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.Win2008Module.win2008rulemodule_summary_en-US.xslt");
				}
			}

			// Non-summary resolutions use the shared report stylesheet.
			return BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Report.GetXSLT(resolution);
		}
	}
}
