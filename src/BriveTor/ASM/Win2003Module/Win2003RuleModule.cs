using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Runtime.InteropServices;

namespace BriveTor.ASM.Win2003Module {
	/// <summary>
	/// Server compatibility manager rule module  
	/// </summary>
	[Guid("8FF4566A-FA34-4ed4-B7E7-7245CE6F0D67")]
	public sealed class Win2003RuleModule : RuleModuleLicensing<Win2003RuleModule> {
		/// <summary>
		/// Static, so one value is shared by every instance; it stays null until assigned.
		/// </summary>
		private static string _ResourceIcon = null;
	    private String relNote; 
		static Win2003RuleModule() {
		}
		public Win2003RuleModule(RuleModuleManager RuleModuleManager, byte[] key) : base(RuleModuleManager, "Server Compatibility Manager", "Server Compatibility Manager") {
			// This is set after the base constructor has run, so the base constructor cannot see
			// this value.
			_xmlFileName = "asm_2003module.xml";
		}
		public static string ResourceIcon {
			get { return _ResourceIcon; }
			set { _ResourceIcon = value; }
		}

		#region Override of RuleModuleLicensing, which implements the interface IRuleModule
		/// <summary>
		/// The module identifier - a random generated guid
		/// </summary>
		public override Guid GUID {
			// The identifier comes from the Guid attribute on this class, so changing that
			// attribute changes the module's identity.
			get { return this.GetType().GUID; }
		}
		/// <summary>
		/// Initialse Rule Modules (constructs the rules inside the modules)
		/// </summary>
		public override void Initialise() {
			// The rule objects are never stored. Any effect they have comes from their
			// constructors, which each receive their group object. Each group must be created
			// before the rules that take it.
			SRVRUNTIME.SRVRUNTIME lSRVRUNTIME = new SRVRUNTIME.SRVRUNTIME(this);
			new SRVRUNTIME.SRVRTJAVAEXE3_001(lSRVRUNTIME);
			new SRVRUNTIME.SRVRTJAVA3_001(lSRVRUNTIME);
			new SRVRUNTIME.SRVRTNET3_001(lSRVRUNTIME);
			new SRVRUNTIME.SRVRTVB3_001(lSRVRUNTIME);
			new SRVRUNTIME.SRVRTC3_001(lSRVRUNTIME);
			OBS3.OBS3 lOBS3 = new OBS3.OBS3(this);
			new OBS3.OBS3_MISSING_001(lOBS3);
			new OBS3.OBS3_MISSING64_001(lOBS3);
			new OBS3.OBS3_WIN2000_001(lOBS3);
			new OBS3.OBS3_WIN2000_002(lOBS3);
			new OBS3.OBS3_WIN2000_003(lOBS3);
			new OBS3.OBS3_WIN2000_004(lOBS3);
			INCOMPAT.INCOMPAT lINCOMPAT = new INCOMPAT.INCOMPAT(this);
			new INCOMPAT.DRV2003A_001(lINCOMPAT);
			LEGTECH.LEGTECH lLEGTECH = new LEGTECH.LEGTECH(this);
			new LEGTECH.DCOM3_001(lLEGTECH);
			new LEGTECH.DCOM3_002(lLEGTECH);
			new LEGTECH.DCOMSVR3_001(lLEGTECH);
			new LEGTECH.MDAC23_0_001(lLEGTECH);
			new LEGTECH.MDAC23_1_001(lLEGTECH);
			new LEGTECH.MDAC23_5_001(lLEGTECH);
			new LEGTECH.MDAC23_6_001(lLEGTECH);
			new LEGTECH.MDAC23_7_001(lLEGTECH);
			new LEGTECH.MDACCOMMON3_001(lLEGTECH);
			OSV3.OSV3 lOSV3 = new OSV3.OSV3(this);
			new OSV3.OSV3_001(lOSV3);
			new OSV3.OSV3_002(lOSV3);
			SEC.SEC lSEC = new SEC.SEC(this);
			new SEC.ATC3_001(lSEC);
			new SEC.HTML3_001(lSEC);
			new SEC.MIME3_001(lSEC);
			new SEC.MIME3_002(lSEC);
			new SEC.RPC3_001(lSEC);
			new SEC.RPC3_002(lSEC);
			new SEC.WSK3_001(lSEC);
			WRP3.WRP3 lWPF3 = new WRP3.WRP3(this);
			new WRP3.WRPF3_001(lWPF3);
			new WRP3.WRPF3_002(lWPF3);
			new WRP3.WRPF3_003(lWPF3);
			new WRP3.WRPF3_004(lWPF3);
			new WRP3.WRPR3_001(lWPF3);
			new WRP3.WRPR3_002(lWPF3);
			TERMSRV3.TERMSRV3 lTERMSRV3 = new TERMSRV3.TERMSRV3(this);
			new TERMSRV3.TSAWARE3_001(lTERMSRV3);
		}
		/// <summary>
		/// Module name
		/// </summary>
		public override string InternalName(CultureInfo culture) { return "Server 2003 SP2"; }
		/// <summary>
		/// The 16x16 pixle module icon
		/// </summary>
		public override byte[] GroupMicroIcon(CultureInfo culture) {
            return Resource.GetBytesFromBitmap(Images.ico_mod_compat_16x16);
		}
		/// <summary>
		/// The 16x16 pixle module icon
		/// </summary>
		public override byte[] MicroIcon(CultureInfo culture) {
			return Resource.GetBytesFromBitmap(Images.module_server2003);
		}
		/// <summary>
		/// The 64x64 pixle module icon
		/// </summary>
		public override byte[] LargeIcon(CultureInfo culture) {
            return Resource.GetBytesFromBitmap(Images.module_server2003_64);
		}
		/// <summary>
		/// Description of the rules engine
		/// </summary>
		public override string InternalDescription(CultureInfo culture) {
			return "Server Compatibility Manager reduces the amount of testing needed for applications and provides detailed information that can be used as the basis for the overall testing plan when migrating to Windows 2003.";
		}
		#region Specialize the report data
		/// <summary>
		/// Invoked before Process application phase
		/// </summary>
		/// <remarks>
		/// Used to calculate the application portion of the report
		/// </remarks>
		public override void PreProcessApplications(Transaction tran, ReportDataGenerator caller) { }
		#endregion
		#region Release Notes For the module
		public string ReleaseNotes(CultureInfo culture) {
		    // The field is overwritten on every call with the same fixed text.
		    relNote = "This module covers the windows 2003 server";
		    return relNote;
		}
		#endregion
		#region Report Helpers
		/// <summary>
		/// Return whether the report supports the filter identified by filter_identifier for the given rule type.
		/// </summary>
		public override bool ReportSupportsFilter(Guid filter_identifier, RuleModuleManager.Resolution rule_type) {
			bool retval = false;
			switch (rule_type) {
			case RuleModuleManager.Resolution.BLOCKING:
			case RuleModuleManager.Resolution.REMEDIABLE:
			case RuleModuleManager.Resolution.REMEDIABLEWITHWARNING:
			case RuleModuleManager.Resolution.HASWARNING:
			// Switch cases match exact mask values. Only these two combinations are accepted; any
			// other combination, such as REMEDIABLE | HASWARNING, falls to the default and returns
			// false.
			case RuleModuleManager.Resolution.BLOCKING | RuleModuleManager.Resolution.REMEDIABLE:
			case RuleModuleManager.Resolution.BLOCKING | RuleModuleManager.Resolution.HASWARNING:
                // Only these two filter identifiers are supported, and only for the rule types
                // listed above.
                retval = (filter_identifier==new Guid("D00962DB-2181-4b6f-8BE8-19AC16724E7A") || filter_identifier==new Guid("871427e8-6052-4121-9c0c-6574c62dd35a"));
				break;
			default:
				retval = false;
				break;
			}
			return (retval);
		}
		/// <summary>
		/// Environments that the module is designed for
		/// </summary>
		public override IEnumerable<string> RequiredEnvironments { get { return new string[] { "Server2003OS" }; } }
		#endregion
		/// <summary>
		/// Get the XSLT for the report and report resolution
		/// </summary>
		/// <param name="resolution">The bitwise resolution mask</param>
        /// <param name="culture">The culture</param>
		public override string GetXSLT(RuleModuleManager.Resolution resolution, CultureInfo culture)
		{
			string lRet;
			switch (resolution)
			{
                // Only TIER uses this module's own summary stylesheet. Every other mask, including
                // combined flags, goes to the shared report stylesheet.
                case RuleModuleManager.Resolution.TIER:
                    // This resolution will generate results tier by tier (selecting a tier from the image stack
                    try
                    {
                        // The stylesheet name is built from the thread's current UI culture, not
                        // from the culture argument. For example, de-DE looks up
                        // "..._summary_de-DE.xslt".
                        lRet = Resource.GetStringResource(string.Format("BriveTor.ASM.Win2003Module.win2003rulemodule_summary_{0}.xslt", System.Threading.Thread.CurrentThread.CurrentUICulture.Name));
                    }
                    catch (Exception)
                    {
                        // Any exception from the culture-specific lookup lands here, so a culture
                        // with no matching stylesheet gets the en-US summary instead.
                        lRet = Resource.GetStringResource("BriveTor.ASM.Win2003Module.win2003rulemodule_summary_en-US.xslt");
                    }
                    break;
                default:
                    lRet = Report.GetXSLT(resolution);
                    break;
			}
			return (lRet);
		}
		#endregion
	}
}
