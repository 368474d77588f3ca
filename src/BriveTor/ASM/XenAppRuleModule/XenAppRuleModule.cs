/*
 * Defines a rule module whose Initialise builds five groups (COMPAT, PERMS, PERF, RUNTIME,
 * COEXIST), hands the module itself to each group, and constructs every rule with its group. The
 * other members answer fixed queries from the surrounding framework: the GUID comes from the
 * class's own Guid attribute, and the name, description and icons ignore their culture argument.
 * Filter support checks the resolution against a set of cases and the filter against two GUIDs.
 * The summary stylesheet is looked up by the thread's UI culture and falls back to the en-US
 * resource; other resolutions go to the shared report stylesheets.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Globalization;
using System.Threading;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.XenAppRuleModule.Groups;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.XenAppRuleModule
{
	/// <summary>
	/// The GUID property reads this attribute through typeof(...).GUID, so editing this value
	/// changes the identity the module reports.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("2A4BEE01-C635-4829-BBDB-A2BBF88BBA9C")]
	public sealed class XenAppRuleModule : RuleModuleLicensing<XenAppRuleModule>
	{
		/// <summary>
		/// Static, so one value is shared by every instance; it stays null until the setter is
		/// called.
		/// </summary>
		private static string _ResourceIcon = null;

		public static string ResourceIcon
		{
			get { return _ResourceIcon; }
            set { _ResourceIcon = value; }
		}
		/// <summary>
		/// Overwritten on each ReleaseNotes call; it holds only the text most recently returned.
		/// </summary>
		string relNote;
		

		/// <summary>
		/// The base constructor runs first, so it cannot see the XML file name assigned below.
		/// </summary>
		public XenAppRuleModule(RuleModuleManager RuleModuleManager, byte[] key) : base(RuleModuleManager, "SBC Manager", "SBC Manager")
		{
			_xmlFileName = "asm_xenapprulemodule.xml";
		}

        public override Guid GUID
        {
            get { return typeof(XenAppRuleModule).GUID; }
        }
			
		/// <summary>
		/// The results of the new expressions below are discarded, so whatever ties a rule to its
		/// group must happen inside that rule's constructor. Each group must exist before its rules
		/// are built, because every rule takes its group as its argument.
		/// </summary>
		public override void Initialise()
		{
			//--- COMPAT --------------------------------------------------------------------------------
			Groups.COMPAT COMPAT = new Groups.COMPAT(this);

			new BriveTor.ASM.XenAppRuleModule.COMPAT.IS_001(COMPAT);
			new BriveTor.ASM.XenAppRuleModule.COMPAT.IS_002(COMPAT);
			new BriveTor.ASM.XenAppRuleModule.COMPAT.IS_003(COMPAT);
			new BriveTor.ASM.XenAppRuleModule.COMPAT.DosApplicationRule(COMPAT);
			new BriveTor.ASM.XenAppRuleModule.COMPAT.TMSG_001(COMPAT);
			new BriveTor.ASM.XenAppRuleModule.COMPAT.TNET_001(COMPAT);
			new BriveTor.ASM.XenAppRuleModule.COMPAT.TVXD_001(COMPAT);
			new BriveTor.ASM.XenAppRuleModule.COMPAT.TDRV_001(COMPAT);
			new BriveTor.ASM.XenAppRuleModule.COMPAT.TDRV_002(COMPAT);
			new BriveTor.ASM.XenAppRuleModule.COMPAT.TGINA_001(COMPAT);
			new BriveTor.ASM.XenAppRuleModule.COMPAT.TGINA_002(COMPAT);
			new BriveTor.ASM.XenAppRuleModule.COMPAT.TSAWARE_001(COMPAT);
			new BriveTor.ASM.XenAppRuleModule.COMPAT.TAUDIO_001(COMPAT);
			new BriveTor.ASM.XenAppRuleModule.COMPAT.TAUDIO_002(COMPAT);
			new BriveTor.ASM.XenAppRuleModule.COMPAT.TWAIN_001(COMPAT);
			//--- PERMISSIONS --------------------------------------------------------------------------------
			Groups.PERMS PERMS = new Groups.PERMS(this);

			new BriveTor.ASM.XenAppRuleModule.PERMS.ALL_001(PERMS);
			new BriveTor.ASM.XenAppRuleModule.PERMS.TPERM_001(PERMS);
			new BriveTor.ASM.XenAppRuleModule.PERMS.TPERM_002(PERMS);
			new BriveTor.ASM.XenAppRuleModule.PERMS.TLPU_001(PERMS);
			new BriveTor.ASM.XenAppRuleModule.PERMS.TLPU_002(PERMS);
			//--- PERFORMANCE --------------------------------------------------------------------------------
			Groups.PERF PERF = new Groups.PERF(this);

			new BriveTor.ASM.XenAppRuleModule.PERF.T16_001(PERF);
			new BriveTor.ASM.XenAppRuleModule.PERF.TGFX_001(PERF);
			new BriveTor.ASM.XenAppRuleModule.PERF.CPU_PROCPERC_001(PERF);
			new BriveTor.ASM.XenAppRuleModule.PERF.CPU_CTXTSWITCH_001(PERF);	
			new BriveTor.ASM.XenAppRuleModule.PERF.CPU_PROCCNT_001(PERF);	
			new BriveTor.ASM.XenAppRuleModule.PERF.CPU_PROCINT_001(PERF);	
			new BriveTor.ASM.XenAppRuleModule.PERF.CPU_THREADCNT_001(PERF);	
			new BriveTor.ASM.XenAppRuleModule.PERF.DISK_PERCFREE_001(PERF);	
			new BriveTor.ASM.XenAppRuleModule.PERF.DISK_PERCTIME_001(PERF);	
			new BriveTor.ASM.XenAppRuleModule.PERF.MEM_BYTESFREE_001(PERF);	
			new BriveTor.ASM.XenAppRuleModule.PERF.MEM_PAGEPERC_001(PERF);	
			new BriveTor.ASM.XenAppRuleModule.PERF.NET_BYTES_001(PERF);	
			new BriveTor.ASM.XenAppRuleModule.PERF.TS_ACTIVE_001(PERF);	
			new BriveTor.ASM.XenAppRuleModule.PERF.TS_INACTIVE_001(PERF);		
			//--- RUNTIME --------------------------------------------------------------------------------
			Groups.RUNTIME RUNTIME = new Groups.RUNTIME(this);

			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TREG_2008_001(RUNTIME);
			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TREG_2008_002(RUNTIME);
			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TFILE_2008_001(RUNTIME);
			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TFILE_2008_002(RUNTIME);
			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TREG_2003_001(RUNTIME);
			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TREG_2003_002(RUNTIME);
			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TFILE_2003_001(RUNTIME);
			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TFILE_2003_002(RUNTIME);
			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TSR_2008_001(RUNTIME);
			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TSR_2003_001(RUNTIME);
			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TREG_RAW_001(RUNTIME);
			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TFILE_RAW_001(RUNTIME);
			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TREG_VIOL_001(RUNTIME);
			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TFILE_VIOL_001(RUNTIME);
			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TSECURITY_001(RUNTIME);
			new BriveTor.ASM.XenAppRuleModule.RUNTIME.TSECURITY_002(RUNTIME);
			//--- COEXISTENCE --------------------------------------------------------------------------------
			Groups.COEXIST COEXIST = new Groups.COEXIST(this);

			new BriveTor.ASM.XenAppRuleModule.COEXIST.TOLAPF_2003(COEXIST);
			new BriveTor.ASM.XenAppRuleModule.COEXIST.ServerFeatureConflicts2008(COEXIST);
			new BriveTor.ASM.XenAppRuleModule.COEXIST.TOLAPF_2008R2(COEXIST);
			new BriveTor.ASM.XenAppRuleModule.COEXIST.TOLAPR_2003(COEXIST);
			new BriveTor.ASM.XenAppRuleModule.COEXIST.ServerRoleConflicts2008(COEXIST);
			new BriveTor.ASM.XenAppRuleModule.COEXIST.TOLAPR_2008R2(COEXIST);
		}
		
		/// <summary>
		/// Returns the same fixed name for any culture.
		/// </summary>
		public override string InternalName(CultureInfo culture)
		{
			return "XenApp Hosted / TS";
		}

		/// <summary>
		/// Converts the bitmap resource to bytes on every call and ignores the culture; MicroIcon
		/// and LargeIcon below work the same way.
		/// </summary>
		public override byte[] GroupMicroIcon(CultureInfo culture)
		{
			return Resource.GetBytesFromBitmap(Images.obrotro_mgr_16x16);
		}

		public override byte[] MicroIcon(CultureInfo culture)
		{
			return Resource.GetBytesFromBitmap(Images.module_xenapp);
		}

		public override byte[] LargeIcon(CultureInfo culture)
		{
			return Resource.GetBytesFromBitmap(Images.module_xenapp_64);
		}

		/// <summary>
		/// Fixed English text; the culture argument is not used.
		/// </summary>
		public override string InternalDescription(CultureInfo culture)
		{
			return "The Obrotro XenApp Module identifies applications that would have inherent issues functioning within a Terminal Services / Obrotro XenApp environment. The checks encompass both runtime analysis (such as file permission and performance data) as well as the static binary analysis to determine applications that are unsuitable for the environment or require further testing.";
		}
		
		/// <summary>
		/// Has an empty body, so no work is done before applications are processed for this module.
		/// </summary>
		public override void PreProcessApplications(Transaction tran, ReportDataGenerator caller)
		{

		}

		/// <summary>
		/// Not an override; each call rebuilds the text, appending the trademark sign (U+2122), and
		/// stores it in relNote before returning it.
		/// </summary>
		public string ReleaseNotes(CultureInfo culture)
		{
			relNote = "This module covers Obrotro XenApp" + Convert.ToChar(0x2122);
			
			return relNote;
		}
		
		/// <summary>
		/// Returns true only when both checks pass: the resolution is one of the six cases listed,
		/// and the filter equals one of the two GUIDs. For example, TS_COMPAT with the first GUID
		/// gives true, while any other resolution gives false whatever the filter.
		/// </summary>
		public override bool ReportSupportsFilter(Guid filter_identifier, RuleModuleManager.Resolution rule_type)
		{
			bool ret = false;
			
			switch(rule_type)
			{
				case RuleModuleManager.Resolution.LOCAL_COMPAT:
				case RuleModuleManager.Resolution.TS_COMPAT:
				case RuleModuleManager.Resolution.VM_COMPAT:
				case RuleModuleManager.Resolution.VO_COMPAT:
				case RuleModuleManager.Resolution.APP_VOLUME:
				case RuleModuleManager.Resolution.SUMMARY:
					// Guid equality compares values, so the mixed letter case in the two literals
					// does not affect the match; both Guids are parsed again on every call.
					ret = (filter_identifier == new Guid("D00962DB-2181-4b6f-8BE8-19AC16724E7A") || filter_identifier == new Guid("871427e8-6052-4121-9c0c-6574c62dd35a"));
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
				// A new array is built on each get, so changes a caller makes to it do not carry
				// over to later calls.
				return new string[] { "Server2003OS", "VistaOS", "Server2008OS" };
			}
		}
		
		/// <summary>
		/// Only SUMMARY uses this module's own stylesheet; every other resolution is handed to
		/// Report.GetXSLT.
		/// </summary>
		public override string GetXSLT(RuleModuleManager.Resolution resolution, CultureInfo culture)
		{
			string ret;
			

			switch(resolution)
			{
				case RuleModuleManager.Resolution.SUMMARY:
				    try
				    {
                    // The culture comes from the current thread's UI culture, not from the culture
                    // parameter. For example, a UI culture of de-DE asks for the resource named
                    // xenapprulemodule_summary_de-DE.xslt.
                    ret = Resource.GetStringResource(string.Format("BriveTor.ASM.XenAppRuleModule.xenapprulemodule_summary_{0}.xslt", System.Threading.Thread.CurrentThread.CurrentUICulture.Name));				        
				    }
				    catch (Exception)
				    {
				        // Any exception from the culture-specific lookup lands here; this fallback
				        // lookup has no catch, so if it fails, its exception reaches the caller.
				        ret = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.xenapprulemodule_summary_en-US.xslt");				        
				    }
					break;
				
				default:
					ret = Report.GetXSLT(resolution);
					break;
			}

			return ret;
		}
	}
}
