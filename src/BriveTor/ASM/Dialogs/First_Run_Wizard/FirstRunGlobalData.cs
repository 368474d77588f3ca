/*
 * Holds the first-run wizard's choices as read/write flags grouped by area: desktop, server,
 * virtualisation, web, hosted, language, and virtual or host operating systems. The field
 * initialisers give the first-time defaults. Each instance also takes a snapshot of the licensed
 * module identifiers when it is constructed, and the wizard controller calls IsModuleLicensed to
 * decide which selection pages to show. XmlSerializer writes only public read/write properties, so
 * the flags and TestUserSetting round-trip through the saved XML, while the licence set is rebuilt
 * by the constructor each time a copy is deserialised. Clone makes a shallow copy that shares the
 * licence set.
 */
using System;
using BriveTor.ASM.Common.WebServices;
using System.Collections.Generic;
using System.Xml.Serialization;
using BriveTor.ASM.Facades;
namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
/// <summary>
/// XmlSerializer ignores this attribute; the saved XML relies instead on the public parameterless
/// constructor and the public properties.
/// </summary>
[Serializable]
public sealed class FirstRunGlobalData : ICloneable
{
	/// <summary>
	/// Switch for the desktop group. The Desktop_Target_* and Desktop_Legacy_* flags below hold the
	/// detailed choices; of these, only Desktop_Target_Windows764bit and Desktop_Legacy_Windowsxp
	/// start true.
	/// </summary>
	public bool DoingDesktopMigration
	{
		get
		{
			return this._doingdesktopmigration;
		}
		set
		{
			this._doingdesktopmigration = value;
		}
	}
	public bool Desktop_Target_Windows732bit
	{
		get
		{
			return this._desktop_target_windows732bit;
		}
		set
		{
			this._desktop_target_windows732bit = value;
		}
	}
	public bool Desktop_Target_Windows764bit
	{
		get
		{
			return this._desktop_target_windows764bit;
		}
		set
		{
			this._desktop_target_windows764bit = value;
		}
	}
	public bool Desktop_Target_Windows832bit
	{
		get
		{
			return this._desktop_target_windows832bit;
		}
		set
		{
			this._desktop_target_windows832bit = value;
		}
	}
	public bool Desktop_Target_Windows864bit
	{
		get
		{
			return this._desktop_target_windows864bit;
		}
		set
		{
			this._desktop_target_windows864bit = value;
		}
	}
	public bool Desktop_Legacy_WindowsVista
	{
		get
		{
			return this._desktop_legacy_windowsvista;
		}
		set
		{
			this._desktop_legacy_windowsvista = value;
		}
	}
	public bool Desktop_Legacy_Windows7
	{
		get
		{
			return this._desktop_legacy_windows7;
		}
		set
		{
			this._desktop_legacy_windows7 = value;
		}
	}
	public bool Desktop_Legacy_Windowsxp
	{
		get
		{
			return this._desktop_legacy_windowsxp;
		}
		set
		{
			this._desktop_legacy_windowsxp = value;
		}
	}
	public bool Desktop_Legacy_Windows2000
	{
		get
		{
			return this._desktop_legacy_windows2000;
		}
		set
		{
			this._desktop_legacy_windows2000 = value;
		}
	}
	/// <summary>
	/// Switch for the server group; it starts true, along with Server_Target_Server2012 and
	/// Server_Legacy_Server2003.
	/// </summary>
	public bool DoingServerMigration
	{
		get
		{
			return this._doingservermigration;
		}
		set
		{
			this._doingservermigration = value;
		}
	}
	public bool Server_Target_Server2012
	{
		get
		{
			return this._server_target_server2012;
		}
		set
		{
			this._server_target_server2012 = value;
		}
	}
	public bool Server_Target_Server2008r2
	{
		get
		{
			return this._server_target_server2008r2;
		}
		set
		{
			this._server_target_server2008r2 = value;
		}
	}
	public bool Server_Target_Server200832bit
	{
		get
		{
			return this._server_target_server200832bit;
		}
		set
		{
			this._server_target_server200832bit = value;
		}
	}
	public bool Server_Target_Server200864bit
	{
		get
		{
			return this._server_target_server200864bit;
		}
		set
		{
			this._server_target_server200864bit = value;
		}
	}
	public bool Server_Legacy_Server2008
	{
		get
		{
			return this._server_legacy_server2008;
		}
		set
		{
			this._server_legacy_server2008 = value;
		}
	}
	public bool Server_Legacy_Server2008R2
	{
		get
		{
			return this._server_legacy_server2008R2;
		}
		set
		{
			this._server_legacy_server2008R2 = value;
		}
	}
	public bool Server_Legacy_Server201264bit
	{
		get
		{
			return this._server_legacy_server201264bit;
		}
		set
		{
			this._server_legacy_server201264bit = value;
		}
	}
	public bool Server_Legacy_Server2003
	{
		get
		{
			return this._server_legacy_server2003;
		}
		set
		{
			this._server_legacy_server2003 = value;
		}
	}
	public bool Server_Legacy_Server2000
	{
		get
		{
			return this._server_legacy_server2000;
		}
		set
		{
			this._server_legacy_server2000 = value;
		}
	}
	/// <summary>
	/// Auto-property with no initialiser, so it starts false. It is serialised like the other
	/// flags.
	/// </summary>
	public bool Server_ReportServerCore { get; set; }
	/// <summary>
	/// Switch for the virtualisation group; it starts true, along with AppV5 and XenappStreaming6.
	/// The controller reads this value from the data object, not from the page, when it decides
	/// whether to add VirtualisationOSSelection.
	/// </summary>
	public bool DoingVirtualisationMigration
	{
		get
		{
			return this._doingvirtualisationmigration;
		}
		set
		{
			this._doingvirtualisationmigration = value;
		}
	}
	public bool AppV42
	{
		get
		{
			return this._appv42;
		}
		set
		{
			this._appv42 = value;
		}
	}
	public bool AppV45
	{
		get
		{
			return this._appv45;
		}
		set
		{
			this._appv45 = value;
		}
	}
	public bool AppV46SP1
	{
		get
		{
			return this._appv46sp1;
		}
		set
		{
			this._appv46sp1 = value;
		}
	}
	public bool AppV5
	{
		get
		{
			return this._appv5;
		}
		set
		{
			this._appv5 = value;
		}
	}
	public bool XenappStreaming6
	{
		get
		{
			return this._xenappstreaming6;
		}
		set
		{
			this._xenappstreaming6 = value;
		}
	}
	public bool XenappStreaming65
	{
		get
		{
			return this._xenappstreaming65;
		}
		set
		{
			this._xenappstreaming65 = value;
		}
	}
	public bool XenappStreaming5
	{
		get
		{
			return this._xenappstreaming5;
		}
		set
		{
			this._xenappstreaming5 = value;
		}
	}
	/// <summary>
	/// Switch for the web group; it starts true, along with IE932bit, FireFox and WebKit.
	/// </summary>
	public bool DoingWebApplications
	{
		get
		{
			return this._doingwebapplications;
		}
		set
		{
			this._doingwebapplications = value;
		}
	}
	public bool IE732bit
	{
		get
		{
			return this._ie732bit;
		}
		set
		{
			this._ie732bit = value;
		}
	}
	public bool IE764bit
	{
		get
		{
			return this._ie764bit;
		}
		set
		{
			this._ie764bit = value;
		}
	}
	public bool IE832bit
	{
		get
		{
			return this._ie832bit;
		}
		set
		{
			this._ie832bit = value;
		}
	}
	public bool IE864bit
	{
		get
		{
			return this._ie864bit;
		}
		set
		{
			this._ie864bit = value;
		}
	}
	public bool IE932bit
	{
		get
		{
			return this._ie932bit;
		}
		set
		{
			this._ie932bit = value;
		}
	}
	public bool IE964bit
	{
		get
		{
			return this._ie964bit;
		}
		set
		{
			this._ie964bit = value;
		}
	}
	public bool IE1064bit
	{
		get
		{
			return this._ie1064bit;
		}
		set
		{
			this._ie1064bit = value;
		}
	}
	public bool IE1032bit
	{
		get
		{
			return this._ie1032bit;
		}
		set
		{
			this._ie1032bit = value;
		}
	}
	public bool IE1164bit
	{
		get
		{
			return this._ie1164bit;
		}
		set
		{
			this._ie1164bit = value;
		}
	}
	public bool IE1132bit
	{
		get
		{
			return this._ie1132bit;
		}
		set
		{
			this._ie1132bit = value;
		}
	}
	public bool FireFox
	{
		get
		{
			return this._firefox;
		}
		set
		{
			this._firefox = value;
		}
	}
	public bool WebKit
	{
		get
		{
			return this._webkit;
		}
		set
		{
			this._webkit = value;
		}
	}
	/// <summary>
	/// Switch for the hosted group; it starts true, along with XenApp4Above.
	/// </summary>
	public bool DoingXenappHosted
	{
		get
		{
			return this._doingxenapphosted;
		}
		set
		{
			this._doingxenapphosted = value;
		}
	}
	public bool XenApp3
	{
		get
		{
			return this._xenapp3;
		}
		set
		{
			this._xenapp3 = value;
		}
	}
	public bool XenApp4Above
	{
		get
		{
			return this._xenapp4above;
		}
		set
		{
			this._xenapp4above = value;
		}
	}
	/// <summary>
	/// All language flags start false.
	/// </summary>
	public bool DoingLanguageChange
	{
		get
		{
			return this._doinglanguagechange;
		}
		set
		{
			this._doinglanguagechange = value;
		}
	}
	public bool Language_Prevfullylocalised
	{
		get
		{
			return this._language_prevfullylocalised;
		}
		set
		{
			this._language_prevfullylocalised = value;
		}
	}
	public bool Language_Newfullylocalised
	{
		get
		{
			return this._language_newfullylocalised;
		}
		set
		{
			this._language_newfullylocalised = value;
		}
	}
    public bool ReportResourceConflicts
    {
        get
        {
            return this._reportresourceconflicts;
        }
        set
        {
            this._reportresourceconflicts = value;
        }
    }
	/// <summary>
	/// Virtos_* flags: only Virtos_Win7 and Virtos_Win8 start true.
	/// </summary>
	public bool Virtos_Server2003
	{
		get
		{
			return this._virtos_server2003;
		}
		set
		{
			this._virtos_server2003 = value;
		}
	}
	public bool Virtos_Server2008
	{
		get
		{
			return this._virtos_server2008;
		}
		set
		{
			this._virtos_server2008 = value;
		}
	}
	public bool Virtos_Server2008R2
	{
		get
		{
			return this._virtos_server2008R2;
		}
		set
		{
			this._virtos_server2008R2 = value;
		}
	}
	public bool Virtos_Server2012
	{
		get
		{
			return this._virtos_server2012;
		}
		set
		{
			this._virtos_server2012 = value;
		}
	}
	public bool Virtos_WinXP
	{
		get
		{
			return this._virtos_winxp;
		}
		set
		{
			this._virtos_winxp = value;
		}
	}
	public bool Virtos_WinVista
	{
		get
		{
			return this._virtos_winvista;
		}
		set
		{
			this._virtos_winvista = value;
		}
	}
	public bool Virtos_Win7
	{
		get
		{
			return this._virtos_win7;
		}
		set
		{
			this._virtos_win7 = value;
		}
	}
	public bool Virtos_Win8
	{
		get
		{
			return this._virtos_win8;
		}
		set
		{
			this._virtos_win8 = value;
		}
	}
	/// <summary>
	/// Hostos_* flags: only Hostos_Server2008 starts true.
	/// </summary>
	public bool Hostos_Server2008
	{
		get
		{
			return this._hostos_server2008;
		}
		set
		{
			this._hostos_server2008 = value;
		}
	}
	public bool Hostos_Server2008R2
	{
		get
		{
			return this._hostos_server2008r2;
		}
		set
		{
			this._hostos_server2008r2 = value;
		}
	}
	public bool Hostos_Server2003
	{
		get
		{
			return this._hostos_server2003;
		}
		set
		{
			this._hostos_server2003 = value;
		}
	}
	public bool Hostos_Server2012
	{
		get
		{
			return this._hostos_server2012;
		}
		set
		{
			this._hostos_server2012 = value;
		}
	}
	/// <summary>
	/// Identifiers are compared ordinally and ignore case: a module reported as "IEMODULE" makes
	/// IsModuleLicensed("IEModule") return true. Being private and having no property, the set is
	/// never written to the XML.
	/// </summary>
	private readonly HashSet<string> _licensedModules = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
	/// <summary>
	/// These initialisers are the first-run defaults. They also apply to any element missing from
	/// saved XML, because deserialisation starts from a newly constructed instance and sets only
	/// the elements it finds.
	/// </summary>
	private bool _doingdesktopmigration = true;
	private bool _desktop_target_windows732bit;
	private bool _desktop_target_windows764bit = true;
	private bool _desktop_target_windows832bit;
	private bool _desktop_target_windows864bit;
	private bool _desktop_legacy_windowsvista;
	private bool _desktop_legacy_windows7;
	private bool _desktop_legacy_windowsxp = true;
	private bool _desktop_legacy_windows2000;
	private bool _doingservermigration = true;
	private bool _server_target_server2012 = true;
	private bool _server_target_server2008r2;
	private bool _server_target_server200832bit;
	private bool _server_target_server200864bit;
	private bool _server_legacy_server2008;
	private bool _server_legacy_server2008R2;
	private bool _server_legacy_server201264bit;
	private bool _server_legacy_server2003 = true;
	private bool _server_legacy_server2000;
	private bool _doingvirtualisationmigration = true;
	private bool _appv42;
	private bool _appv45;
	private bool _appv46sp1;
	private bool _appv5 = true;
	private bool _xenappstreaming6 = true;
	private bool _xenappstreaming65;
	private bool _xenappstreaming5;
	private bool _doingwebapplications = true;
	private bool _ie732bit;
	private bool _ie764bit;
	private bool _ie832bit;
	private bool _ie864bit;
	private bool _ie932bit = true;
	private bool _ie964bit;
	private bool _ie1064bit;
	private bool _ie1032bit;
	private bool _ie1164bit;
	private bool _ie1132bit;
	private bool _firefox = true;
	private bool _webkit = true;
	private bool _doingxenapphosted = true;
	private bool _xenapp3;
	private bool _xenapp4above = true;
	private bool _doinglanguagechange;
	private bool _language_prevfullylocalised;
	private bool _language_newfullylocalised;
	private bool _reportresourceconflicts;
	private bool _virtos_server2003;
	private bool _virtos_server2008;
	private bool _virtos_server2008R2;
	private bool _virtos_server2012;
	private bool _virtos_winxp;
	private bool _virtos_winvista;
	private bool _virtos_win7 = true;
	private bool _virtos_win8 = true;
	private bool _hostos_server2008 = true;
	private bool _hostos_server2008r2;
	private bool _hostos_server2003;
	private bool _hostos_server2012;
	private string _testusersetting;
	/// <summary>
	/// Runs on every construction, including each XML deserialisation, so the licence snapshot
	/// always reflects ModuleFacade at that moment. A null list leaves the set empty, so every
	/// IsModuleLicensed call returns false and the wizard shows only its welcome and progress
	/// pages. Repeated identifiers, in any case, are kept once.
	/// </summary>
	public FirstRunGlobalData()
	{
		List<RuleModule> licensedModules = ModuleFacade.GetLicensedModules();
		this._licensedModules.Clear();
		if (licensedModules != null)
		{
			foreach (RuleModule current in licensedModules)
			{
				if (!this._licensedModules.Contains(current.Identifier))
				{
					this._licensedModules.Add(current.Identifier);
				}
			}
		}
	}
	/// <summary>
	/// Answers from the snapshot taken in the constructor. A licence change made later is seen only
	/// by a newly constructed instance.
	/// </summary>
	public bool IsModuleLicensed(string moduleIdentifier)
	{
		return this._licensedModules.Contains(moduleIdentifier);
	}
	public string TestUserSetting
	{
		get
		{
			return this._testusersetting;
		}
		set
		{
			this._testusersetting = value;
		}
	}
	/// <summary>
	/// Forwards to the typed Clone, so callers using ICloneable and typed callers get the same kind
	/// of copy.
	/// </summary>
	object ICloneable.Clone()
	{
		return this.Clone();
	}
	/// <summary>
	/// MemberwiseClone copies every flag by value but copies only the reference to
	/// _licensedModules, so the original and the copy share one set. The set is filled only in the
	/// constructor, so both answer IsModuleLicensed alike.
	/// </summary>
	public FirstRunGlobalData Clone()
	{
		return (FirstRunGlobalData)base.MemberwiseClone();
	}
}
}
