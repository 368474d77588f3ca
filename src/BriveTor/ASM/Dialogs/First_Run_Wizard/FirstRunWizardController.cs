/*
 * Drives the first-run wizard. It loads the user's saved choices into a FirstRunGlobalData, wraps
 * them in a FirstRunDataDoer, and builds the page sequence from the licensed modules. As the user
 * moves forward, OnNext reads decisions from the current page and replaces the pages after it,
 * inserting language, virtual-OS or hosted-OS pages only when those choices call for them.
 * Reaching the progress page saves the choices as XML in the user profile and raises
 * OnWizardFinished; cancelling raises it without saving. Initialise must run before AsmParent is
 * set, because that setter passes the parent to the data doer that Initialise creates.
 */
using System;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Dialogs.First_Run_Wizard;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
public class FirstRunWizardController : WizardControllerBase
{
	public delegate void WizardFinished();
	/// <summary>
	/// Copied from the desktop and server pages when the user leaves them. Each stays false if its
	/// page is never shown, for example when the module is unlicensed, and that false then counts
	/// as "not migrating" in the virtualisation and hosted branches.
	/// </summary>
	private bool _doingdesktopmigration;
	private bool _doingservermigration;
	private FirstRunWizardController.WizardFinished td;
    private ASMParent _asmparent;
	/// <summary>
	/// Add and remove are lock-free: each combines or removes against the delegate it last read,
	/// and retries if CompareExchange finds that another thread changed td in the meantime.
	/// </summary>
	public event FirstRunWizardController.WizardFinished OnWizardFinished
	{
		add
		{
			FirstRunWizardController.WizardFinished wizardFinished = this.td;
			FirstRunWizardController.WizardFinished wizardFinished2;
			do
			{
				wizardFinished2 = wizardFinished;
				FirstRunWizardController.WizardFinished value2 = (FirstRunWizardController.WizardFinished)System.Delegate.Combine(wizardFinished2, value);
				wizardFinished = System.Threading.Interlocked.CompareExchange<FirstRunWizardController.WizardFinished>(ref this.td, value2, wizardFinished2);
			}
			while (wizardFinished != wizardFinished2);
		}
		remove
		{
			FirstRunWizardController.WizardFinished wizardFinished = this.td;
			FirstRunWizardController.WizardFinished wizardFinished2;
			do
			{
				wizardFinished2 = wizardFinished;
				FirstRunWizardController.WizardFinished value2 = (FirstRunWizardController.WizardFinished)System.Delegate.Remove(wizardFinished2, value);
				wizardFinished = System.Threading.Interlocked.CompareExchange<FirstRunWizardController.WizardFinished>(ref this.td, value2, wizardFinished2);
			}
			while (wizardFinished != wizardFinished2);
		}
	}
	/// <summary>
	/// Initialise runs here, so _data and _dataDoer exist before any caller can set AsmParent.
	/// </summary>
	public FirstRunWizardController(IWizardHostBase wizardHost)
	    : base(wizardHost, WebServiceFactory.WebServicesBaseUrl)
	{
		this._wizardHost = wizardHost;
		this.Initialise();
	}
    //Need to set pointer to AsmParent in Datadoer also.
    public ASMParent AsmParent
    {
        get { return _asmparent; }
        set 
        { 
            _asmparent = value;
            ((FirstRunDataDoer)_dataDoer).AsmParent = AsmParent;  
        }
    }

	/// <summary>
	/// XmlTextWriter with Encoding.UTF8 writes a byte-order mark, and GetString decodes it as the
	/// single character U+FEFF. Substring(1) removes that character, so the stored string starts at
	/// "&lt;?xml".
	/// </summary>
	private string SerializeGlobalData()
	{
		string result;
		XmlSerializer xmlSerializer = new XmlSerializer(this._data.GetType());
		MemoryStream memoryStream = new MemoryStream();
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
		xmlSerializer.Serialize(xmlTextWriter, this._data);
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		System.Text.UTF8Encoding uTF8Encoding = new System.Text.UTF8Encoding();
		string @string = uTF8Encoding.GetString(memoryStream.ToArray());
		result = @string.Substring(1);
		return result;
	}
	/// <summary>
	/// The result replaces _data with a new instance built through the parameterless constructor,
	/// so licence data is queried again. Setting XmlResolver to null stops the reader from fetching
	/// external resources named in the XML. Malformed input throws, and the exception leaves
	/// Initialise and the constructor uncaught.
	/// </summary>
	private void DeserializeGlobalData(string xmlstring)
	{
		XmlSerializer xmlSerializer = new XmlSerializer(this._data.GetType());
		System.IO.StringReader stringReader = new System.IO.StringReader(xmlstring);
		XmlTextReader xmlTextReader = new XmlTextReader(stringReader);
		xmlTextReader.XmlResolver = null;
		this._data = xmlSerializer.Deserialize(xmlTextReader);
		xmlTextReader.Close();
		stringReader.Close();
	}
	/// <summary>
	/// Order matters: _data must exist first, because deserialisation takes its type from it. Saved
	/// settings then replace the defaults, and an empty or whitespace setting keeps them. The data
	/// doer is created afterwards so that it wraps the final object, and the pages are set before
	/// base.Initialise.
	/// </summary>
	public override void Initialise()
	{
		this._data = new FirstRunGlobalData();
		string userSetting = BriveTor.ASM.Profiles.UserProfile.Instance.GetUserSetting("FirstRunWizardSettings");
		if (userSetting.Trim() != "")
		{
			this.DeserializeGlobalData(userSetting);
		}
		this._dataDoer = new FirstRunDataDoer((FirstRunGlobalData)this._data);
		this.AddDefaultPages();
		base.Initialise();
	}
	/// <summary>
	/// Example: with only IEModule licensed, the sequence is WelcomePage, WebSelection,
	/// FirstRunProgress.
	/// </summary>
	public void AddDefaultPages()
	{
		List<WizardPageBase> list = new List<WizardPageBase>();
		list.Add(new WelcomePage());
		this.AddDesktopSelectionPage(list);
		this.AddServerSelectionPage(list);
		this.AddVirtualisationSelectionPage(list);
		this.AddWebSelectionPage(list);
		this.AddXenAppHostedSelectionPage(list);
		list.Add(new FirstRunProgress());
		base.SetSubsequentPages(list);
	}
	private void AddDesktopSelectionPage(List<WizardPageBase> pagelist)
	{
		bool? flag = ((FirstRunGlobalData)this._data).IsModuleLicensed("Win7Module");
		if (flag.GetValueOrDefault())
		{
			pagelist.Add(new DesktopSelection());
		}
	}
	/// <summary>
	/// Either module is enough to show the server page.
	/// </summary>
	private void AddServerSelectionPage(List<WizardPageBase> pagelist)
	{
		bool? flag = ((FirstRunGlobalData)this._data).IsModuleLicensed("Win2008RuleModule");
		bool? flag2 = ((FirstRunGlobalData)this._data).IsModuleLicensed("Win2008R2Module");
		if (flag.GetValueOrDefault() || flag2.GetValueOrDefault())
		{
			pagelist.Add(new ServerSelection());
		}
	}
	private void AddVirtualisationSelectionPage(List<WizardPageBase> pagelist)
	{
		bool? flag = ((FirstRunGlobalData)this._data).IsModuleLicensed("VirtualisationRuleModule");
		bool? flag2 = ((FirstRunGlobalData)this._data).IsModuleLicensed("ObrotroAppStreamModule");
		if (flag.GetValueOrDefault() || flag2.GetValueOrDefault())
		{
			pagelist.Add(new VirtualisationSelection());
		}
	}
	private void AddWebSelectionPage(List<WizardPageBase> pagelist)
	{
		bool? flag = ((FirstRunGlobalData)this._data).IsModuleLicensed("IEModule");
		bool? flag2 = ((FirstRunGlobalData)this._data).IsModuleLicensed("FFModule");
		if (flag.GetValueOrDefault() || flag2.GetValueOrDefault())
		{
			pagelist.Add(new WebSelection());
		}
	}
	private void AddXenAppHostedSelectionPage(List<WizardPageBase> pagelist)
	{
		bool? flag = ((FirstRunGlobalData)this._data).IsModuleLicensed("XenAppRuleModule");
		if (flag.GetValueOrDefault())
		{
			pagelist.Add(new XenAppSelection());
		}
	}
	/// <summary>
	/// Uses the same profile key that Initialise reads, so the next run of the wizard starts from
	/// these choices.
	/// </summary>
	public void SaveSettings()
	{
		string userSetting = this.SerializeGlobalData();
		BriveTor.ASM.Profiles.UserProfile.Instance.SetUserSetting("FirstRunWizardSettings", userSetting);
	}
	/// <summary>
	/// On the progress page with a subscriber attached, it saves, raises the event and returns
	/// without advancing. With no subscriber, it saves and falls through to base.OnNext.
	/// </summary>
	public override void OnNext()
	{
		if (base.GetCurrentPage() is FirstRunProgress)
		{
			this.SaveSettings();
			if (this.td != null)
			{
				this.td();
				return;
			}
		}
		// Rebuilds the pages after the desktop page. LanguageSelection goes first only when both
		// language change and desktop migration are chosen.
		if (base.GetCurrentPage() is DesktopSelection)
		{
			this._doingdesktopmigration = (base.GetCurrentPage() as DesktopSelection).DoingDesktopMigration;
			if ((base.GetCurrentPage() as DesktopSelection).DoingLanguageChange && this._doingdesktopmigration)
			{
				List<WizardPageBase> list = new List<WizardPageBase>();
				list.Add(new LanguageSelection());
				this.AddServerSelectionPage(list);
				this.AddVirtualisationSelectionPage(list);
				this.AddWebSelectionPage(list);
				this.AddXenAppHostedSelectionPage(list);
				list.Add(new FirstRunProgress());
				base.SetSubsequentPages(list);
			}
			else
			{
				List<WizardPageBase> list2 = new List<WizardPageBase>();
				this.AddServerSelectionPage(list2);
				this.AddVirtualisationSelectionPage(list2);
				this.AddWebSelectionPage(list2);
				this.AddXenAppHostedSelectionPage(list2);
				list2.Add(new FirstRunProgress());
				base.SetSubsequentPages(list2);
			}
		}
		if (base.GetCurrentPage() is ServerSelection)
		{
			this._doingservermigration = (base.GetCurrentPage() as ServerSelection).DoingServerMigration;
		}
		// Example: desktop and server migration both off and virtualisation migration on gives
		// VirtualisationOSSelection, then the licensed web and hosted pages, then
		// FirstRunProgress. Any other combination omits the OS page.
		if (base.GetCurrentPage() is VirtualisationSelection)
		{
			if (!this._doingdesktopmigration && !this._doingservermigration && ((FirstRunGlobalData)this._data).DoingVirtualisationMigration)
			{
				List<WizardPageBase> list3 = new List<WizardPageBase>();
				list3.Add(new VirtualisationOSSelection());
				this.AddWebSelectionPage(list3);
				this.AddXenAppHostedSelectionPage(list3);
				list3.Add(new FirstRunProgress());
				base.SetSubsequentPages(list3);
			}
			else
			{
				List<WizardPageBase> list4 = new List<WizardPageBase>();
				this.AddWebSelectionPage(list4);
				this.AddXenAppHostedSelectionPage(list4);
				list4.Add(new FirstRunProgress());
				base.SetSubsequentPages(list4);
			}
		}
		// The hosted OS page is added only when server migration was not chosen and the page
		// reports hosted use; otherwise the progress page comes next.
		if (base.GetCurrentPage() is XenAppSelection)
		{
			if (!this._doingservermigration && (base.GetCurrentPage() as XenAppSelection).DoingXenAppHosted)
			{
				List<WizardPageBase> list5 = new List<WizardPageBase>();
				list5.Add(new XenAppHostedOSSelection());
				list5.Add(new FirstRunProgress());
				base.SetSubsequentPages(list5);
			}
			else
			{
				List<WizardPageBase> list6 = new List<WizardPageBase>();
				list6.Add(new FirstRunProgress());
				base.SetSubsequentPages(list6);
			}
		}
		base.OnNext();
	}
	/// <summary>
	/// Raises the finished event so the host closes. It does not save settings and does not call
	/// the base handler.
	/// </summary>
	public override void OnCancel()
	{
		if (this.td != null)
		{
			this.td();
		}
	}
	public override bool IsLastPage()
	{
		return base.GetCurrentPage() is FirstRunProgress;
	}
	public override void Run()
	{
		base.Run();
	}
}
}
