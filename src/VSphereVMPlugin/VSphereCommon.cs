/*
 * Static helpers that drive a vSphere server through the AppUtil connection wrapper and show
 * Windows credential prompts. The VM and snapshot helpers each take an already connected AppUtil.
 * GetVirtualMachineSnapshots reads a VM's snapshot tree, which FindSnapshot searches by name and
 * GetFlatSnapshotList flattens into a list. The Try* methods each open their own AppUtil from the
 * wizard's VMConfig, find the VM named under "virtualmachine", act on it and disconnect, returning
 * an empty string on success and a message string for the failures they handle.
 * PromptForRDPCredentials picks a legacy or newer credential dialog by OS major version and
 * prompts again until the user succeeds or cancels.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VimApi;
using AppUtil;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using VSphereVMPlugin.Properties;
using BriveTor.ASM.Common.VMWrapper;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.VMWrapper.RDP;


namespace VSphereVMPlugin
{
    /// <summary>
    /// Holds no state of its own: every method is static, so each call works only with the AppUtil,
    /// VM reference or wizard host it is given.
    /// </summary>
    public class VSphereCommon
    {
        /// <summary>
        /// [CREDUI_INFO]
        /// Information passed to the credential prompts
        /// </summary>
        #region [CREDUI_INFO]
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct CREDUI_INFO
        {
            public Int32 cbSize;			//Size of the structure, in bytes. Must be set to sizeof(CREDUI_INFO) before the structure is passed to the system
            public IntPtr hwndParent;		//CHAR *HWND value specifying the handle of the parent dialogue so that it can be orientated appropriatley
            public String pszMessageText;	//identifying message text so the user knows which server/names the credentails are destined for
            public String pszCaptionText;	//name/title that the user can see. A default is provided if it is left blank
            public IntPtr hbmBanner;		//only used in XP .. handle to bitmap that indicates success or failure of the supplied credentials
        }
        #endregion

        /// <summary>
        /// [CredUIReturnCodes]
        /// Specifies return codes from credential prompts
        /// </summary>
        #region [CredUIReturnCodes]
        public enum CredUIReturnCodes
        {
            /// <summary>
            /// These values are Win32 error codes as the credential dialogs return them; NO_ERROR
            /// means the user confirmed, and ERROR_CANCELLED is the only code that ends the retry
            /// loops in PromptForRDPCredentials.
            /// </summary>
            NO_ERROR = 0,
            ERROR_CANCELLED = 1223,
            ERROR_NO_SUCH_LOGON_SESSION = 1312,
            ERROR_NOT_FOUND = 1168,
            ERROR_INVALID_ACCOUNT_NAME = 1315,
            ERROR_INSUFFICIENT_BUFFER = 122,
            ERROR_INVALID_PARAMETER = 87,
            ERROR_INVALID_FLAGS = 1004,
            ERROR_UNKNOWN_USERNAME_BAD_PASSWORD = 1326
        };
        #endregion


        /// <summary>
        /// [CREDUI_FLAGS]
        /// flags to determine how the credential prompt works for XP
        /// </summary>
        #region [CREDUI_FLAGS]
        [Flags]
        enum CREDUI_FLAGS
        {
            /// <summary>
            /// Bit values for the legacy prompt, meant to be combined with bitwise OR because of
            /// [Flags]; PromptForRDPCredentials uses only ALWAYS_SHOW_UI.
            /// </summary>
            INCORRECT_PASSWORD = 0x1,
            DO_NOT_PERSIST = 0x2,
            REQUEST_ADMINISTRATOR = 0x4,
            EXCLUDE_CERTIFICATES = 0x8,
            REQUIRE_CERTIFICATE = 0x10,
            SHOW_SAVE_CHECK_BOX = 0x40,
            ALWAYS_SHOW_UI = 0x80,
            REQUIRE_SMARTCARD = 0x100,
            PASSWORD_ONLY_OK = 0x200,
            VALIDATE_USERNAME = 0x400,
            COMPLETE_USERNAME = 0x800,
            PERSIST = 0x1000,
            SERVER_CREDENTIAL = 0x4000,
            EXPECT_CONFIRMATION = 0x20000,
            GENERIC_CREDENTIALS = 0x40000,
            USERNAME_TARGET_CREDENTIALS = 0x80000,
            KEEP_USERNAME = 0x100000,
        }

        #endregion

        /// <summary>
        /// [PromptForWindowsCredentialsFlags]
        /// Vista flags for the API calls
        /// </summary>
        #region [PromptForWindowsCredentialsFlags]

        [Flags]
        enum PromptForWindowsCredentialsFlags
        {
            /// <summary>
            /// Bit values for the newer prompt; PromptForRDPCredentials passes only
            /// CREDUIWIN_ENUMERATE_CURRENT_USER.
            /// </summary>
            CREDUIWIN_GENERIC = 0x1,
            CREDUIWIN_CHECKBOX = 0x2,
            CREDUIWIN_AUTHPACKAGE_ONLY = 0x10,
            CREDUIWIN_IN_CRED_ONLY = 0x20,
            CREDUIWIN_ENUMERATE_ADMINS = 0x100,
            CREDUIWIN_ENUMERATE_CURRENT_USER = 0x200,
            CREDUIWIN_SECURE_PROMPT = 0x1000,
            CREDUIWIN_PACK_32_WOW = 0x10000000,
        }
        #endregion

        /// <summary>
        /// [CredUIPromptForCredentials]
        /// faceless (windowless) method of gathering username and password facility for XP only
        /// </summary>
        #region [CredUIPromptForCredentials]
        [DllImport("credui")]
        static extern CredUIReturnCodes CredUIPromptForCredentials(
        ref CREDUI_INFO creditUR,
        string targetName,
        IntPtr reserved1,
        int iError,
        StringBuilder userName,
        int maxUserName,
        StringBuilder password,
        int maxPassword,
        [MarshalAs(UnmanagedType.Bool)] ref bool pfSave,
        CREDUI_FLAGS flags);
        #endregion

    /// <summary>
    /// [CoTaskMemFree]
    /// internal windows call for credential buffer clearing
    /// </summary>
    #region CoTaskMemFree
        [DllImport("ole32.dll")]
        public static extern void CoTaskMemFree(IntPtr ptr);
        #endregion

    /// <summary>
    /// [CredUIPromptForWindowsCredentials]
    /// build the OS credential gathering model
    /// </summary>
    #region CredUIPromptForWindowsCredentials
        [DllImport("credui.dll", CharSet = CharSet.Unicode)]
        private static extern CredUIReturnCodes CredUIPromptForWindowsCredentials(
        ref CREDUI_INFO notUsedHere,
        int authError,
        ref uint authPackage,
        IntPtr InAuthBuffer,
        uint InAuthBufferSize,
        out IntPtr refOutAuthBuffer,
        out uint refOutAuthBufferSize,
        ref bool fSave,
        PromptForWindowsCredentialsFlags flags
    );
        #endregion

        /// <summary>
        /// [CredUnPackAuthenticationBuffer]
        /// Unpack the buffer returned via this crule call pattern
        /// </summary>
        #region CredUnPackAuthenticationBuffer
        [DllImport("credui.dll", CharSet = CharSet.Auto)]
        static extern bool CredUnPackAuthenticationBuffer(int dwFlags,
        IntPtr pAuthBuffer,
        uint cbAuthBuffer,
        StringBuilder pszUserName,
        ref int pcchMaxUserName,
        StringBuilder pszDomainName,
        ref int pcchMaxDomainame,
        StringBuilder pszPassword,
        ref int pcchMaxPassword
    );
        #endregion


        /// <summary>
        /// Lists the direct children of the "vm" folder and wraps each child reference as a
        /// VSphereVMReference; children of nested folders are not visited, and an empty list rather
        /// than null comes back when nothing is found.
        /// </summary>
        public static List<VSphereVMReference> GetVirtualMachines(Dictionary<string, string> config, AppUtil.AppUtil util)
        {
            List<VSphereVMReference> vms = new List<VSphereVMReference>();
            // Looks up the Folder named "vm"; its childEntity property then supplies the
            // references to wrap.
            VimApi.ManagedObjectReference rootfolder = util.getServiceUtil().GetDecendentMoRef(null, "Folder", "vm");
            VimApi.ManagedObjectReference[] entities = util.getServiceUtil().GetDynamicProperty(rootfolder, "childEntity") as VimApi.ManagedObjectReference[];
            // The as-cast gives null when the property is not a reference array, which is handled
            // the same way as a folder with no children.
            if (entities != null && entities.Length > 0)
            {
                for (int i = 0; i < entities.Length; i++)
                {
                    vms.Add(new VSphereVMReference(entities[i], util));
                }
            }

            return vms;
        }

        /// <summary>
        /// Resolves a VM by name through a descendant search of type "VirtualMachine" and wraps the
        /// resulting reference together with the connection.
        /// </summary>
        public static VSphereVMReference FindVirtualMachineByName(string name, Dictionary<string, string> config, AppUtil.AppUtil util)
        {
            ManagedObjectReference vmmor = util.getServiceUtil().GetDecendentMoRef(null, "VirtualMachine", name);
            VSphereVMReference vm = new VSphereVMReference(vmmor, util);
            return vm;
        }

        /// <summary>
        /// Returns the managed reference of the first snapshot named snapshotname in a depth-first,
        /// parent-before-children walk of the VM's tree, or null when nothing matches or the VM has
        /// no snapshot tree.
        /// </summary>
        public static  VimApi.ManagedObjectReference FindSnapshot( AppUtil.AppUtil util, VSphereVMReference vm, string snapshotname)
        {
            VimApi.ManagedObjectReference findmor = null;
            VimApi.VirtualMachineSnapshotTree[] snaptree = GetVirtualMachineSnapshots(util, vm);

            findmor = recursiveSnapshotFind(snaptree, snapshotname);
            return findmor;
        }


        /// <summary>
        /// Flattens the VM's whole snapshot tree into one list in pre-order: for example, a root A
        /// with children B and C, where C has a child D, gives [A, B, C, D]. A VM with no snapshot
        /// tree gives an empty list.
        /// </summary>
        public static List<VimApi.VirtualMachineSnapshotTree> GetFlatSnapshotList(AppUtil.AppUtil util, VSphereVMReference vm)
        {
            VimApi.VirtualMachineSnapshotTree[] snaptree = GetVirtualMachineSnapshots(util, vm);
            List<VimApi.VirtualMachineSnapshotTree> snaplist = new List<VimApi.VirtualMachineSnapshotTree>();
            EnumerateSnapshots(snaptree, snaplist);
            return snaplist;
        }

        /// <summary>
        /// Appends each node, then recurses into its children before moving to the next sibling, so
        /// the order is pre-order. Nodes are added to the caller's list, which is not cleared
        /// first, and a null tree adds nothing.
        /// </summary>
        public static void EnumerateSnapshots(VimApi.VirtualMachineSnapshotTree[] tree, List<VimApi.VirtualMachineSnapshotTree> flatlist)
        {
            if (tree != null)
            {
                foreach(VimApi.VirtualMachineSnapshotTree snap in tree)
                {
                    flatlist.Add(snap);
                    if (snap.childSnapshotList != null)
                    {
                        EnumerateSnapshots(snap.childSnapshotList, flatlist);
                    }
                }
            }
        }

        /// <summary>
        /// Reads only the VM's "snapshot" property and returns its rootSnapshotList, or null if the
        /// server returns no object or no property.
        /// </summary>
        public static VimApi.VirtualMachineSnapshotTree[] GetVirtualMachineSnapshots(AppUtil.AppUtil util, VSphereVMReference vm)
        {
            VimApi.VirtualMachineSnapshotTree[] snaptree = null;
            ServiceUtil su = util.getServiceUtil();
            ManagedObjectReference vmref = vm.Mor;

            // Because only the single property "snapshot" is requested, the code below can take
            // ocs[0] and propSet[0] without searching by name.
            ObjectContent[] ocs = su.GetObjectProperties(null, vmref, new string[] { "snapshot" });
            VimApi.VirtualMachineSnapshotInfo snapinfo;
            if ((ocs!=null) && ocs.Length > 0)
            {
                ObjectContent oc = ocs[0];
                VimApi.DynamicProperty[] dps = oc.propSet;
                if ((dps != null) && dps.Length > 0)
                {
                    // The property value is a VirtualMachineSnapshotInfo; its rootSnapshotList
                    // holds the top-level snapshots, and each of them carries its own
                    // childSnapshotList.
                    snapinfo = (VimApi.VirtualMachineSnapshotInfo)dps[0].val;
                    snaptree = snapinfo.rootSnapshotList;
                }
            }

            return snaptree;
        }


        /// <summary>
        /// Depth-first search used by FindSnapshot. For each node it checks the name, then searches
        /// that node's children before moving to the next sibling, and it stops at the first match.
        /// </summary>
        private static  ManagedObjectReference recursiveSnapshotFind(VimApi.VirtualMachineSnapshotTree[] snapshotTree, string snapshotName)
        {
            ManagedObjectReference retMOR = null;

            if (snapshotTree == null)
                return retMOR;

            foreach (VimApi.VirtualMachineSnapshotTree node in snapshotTree)
            {
                // The name comparison uses string.Equals, so it is case-sensitive. A null
                // snapshotName never matches, so the whole tree is walked and null is returned.
                if ((snapshotName != null) && node.name.Equals(snapshotName))
                {
                    retMOR = node.snapshot;
                    break;
                }

                VimApi.VirtualMachineSnapshotTree[] childTree = node.childSnapshotList;

                // Example: with roots A and B, where A has a child X named "Base", the search
                // visits A, then X, finds "Base" and returns before B is checked.
                retMOR = recursiveSnapshotFind(childTree, snapshotName);
                if (retMOR != null)
                    break;
            }

            return retMOR;
        }

        public static string ConstructSdkUrl(string hostname)
        {
            return string.Format("https://{0}/sdk", hostname);
        }

        /// <summary>
        /// Checks that the settings in config allow a login by connecting, listing the VMs once and
        /// disconnecting. It returns an empty string only if all three steps succeed; any failure
        /// reaches the caller as an exception rather than a message.
        /// </summary>
        public static string TryVSphereLogin(Dictionary<string,string> config)
        {          
                AppUtil.AppUtil util = new AppUtil.AppUtil("LoginAttempt", config);
                util.connect();
                GetVirtualMachines(config, util);
                util.disConnect();
            return string.Empty;
        }

        /// <summary>
        /// Opens its own connection from the wizard's VMConfig, powers off the VM named under
        /// "virtualmachine" and disconnects. It returns an empty string on success, a localized
        /// message when the VM is not found, or the exception's message for any other failure.
        /// </summary>
        public static string TryPowerOffVM(BriveTor.LanroNia.VMManagement.IWizard wizardhost)
        {
            try
            {
                AppUtil.AppUtil util = new AppUtil.AppUtil("Poweroff and Snapshot", wizardhost.VMConfig);
                util.connect();
                VSphereVMReference vm = VSphereCommon.FindVirtualMachineByName(wizardhost.VMConfig["virtualmachine"], wizardhost.VMConfig, util);
                if (vm != null)
                {
                    // Refreshes the VM's summary before acting on it, the same first step that
                    // TryRevertVM and TrySaveVM take.
                    vm.UpdateSummary(util);
                    vm.PowerOff(util);
                    util.disConnect();
                    return string.Empty;
                }
                util.disConnect();
                return Resources.VSphereManagement_Cannot_shut_down_the_virtual_machine___the_virtual_machine_could_not_be_found;
            }
            catch (Exception exc)
            {

                // Any exception from connecting, finding the VM or powering it off becomes the
                // returned text, so callers only need to test for an empty string.
                return exc.Message;
            }
        }

        /// <summary>
        /// Takes a snapshot named with the configured base name plus the current local time; for
        /// example, base "Clean" becomes "Clean - " followed by DateTime.Now formatted in the
        /// current culture.
        /// </summary>
        public static string TrySnapshotWithNewName(BriveTor.LanroNia.VMManagement.IWizard wizardhost)
        {
            string snapshotBaseName = wizardhost.VMConfig["snapshot"];
            string name = snapshotBaseName + " - " + DateTime.Now.ToString();
            //set up the snapshot name based on the snapshot name:=date


            string retstr = TryTakeSnapshot(name, wizardhost);
            // The config key is overwritten only when the snapshot was taken, so later reads of
            // "snapshot", such as a revert, target the newly created snapshot. On failure the base
            // name stays and the error text is returned.
            if (retstr == "")
                wizardhost.VMConfig["snapshot"] = name;

            return retstr;
        }
        /// <summary>
        /// Connects with the wizard's VMConfig, takes a snapshot with the given name and a
        /// localized description on the VM named under "virtualmachine", then disconnects. An empty
        /// string means success, and any exception is returned as its message.
        /// </summary>
        public static string TryTakeSnapshot(string snapshotname, BriveTor.LanroNia.VMManagement.IWizard wizardhost)

        {
            try
            {
                AppUtil.AppUtil util = new AppUtil.AppUtil("TakingSnapshot", wizardhost.VMConfig);
                util.connect();
                VSphereVMReference vm = VSphereCommon.FindVirtualMachineByName(wizardhost.VMConfig["virtualmachine"], wizardhost.VMConfig, util);
                // take a non VSS snap shot of the machine
                vm.TakeSnapshot(util, snapshotname, Resources.VSphereManagement_Taken_automatically_by_BriveTor, true, false);
                util.disConnect();
                return string.Empty;

            }
            catch (Exception exc)
            {

                return exc.Message;
            }
        }

        /// <summary>
        /// Reverts the VM named under "virtualmachine" to the snapshot named under "snapshot",
        /// after confirming that snapshot exists. It has no catch, so connection or revert failures
        /// reach the caller as exceptions.
        /// </summary>
        public static string TryRevertVM(BriveTor.LanroNia.VMManagement.IWizard wizardhost)
        {
          AppUtil.AppUtil util = new AppUtil.AppUtil("Revert Snapshot", wizardhost.VMConfig);
                util.connect();
                VSphereVMReference vm = VSphereCommon.FindVirtualMachineByName(wizardhost.VMConfig["virtualmachine"], wizardhost.VMConfig, util);

                if (vm != null)
                {
                    // Must update to get the state correct
                    vm.UpdateSummary(util);

                    // Check the snapshot exists and raise an error if it doesnt
                    VimApi.ManagedObjectReference snapRef = VSphereCommon.FindSnapshot(util, vm, wizardhost.VMConfig["snapshot"]);
                    if (snapRef == null)
                    {
                        // The missing snapshot name is passed as the format argument of the
                        // localized message.
                        return string.Format(Resources.VSphereManagement_Cannot_revert_the_virtual_machine__the_snapshot_named_____cannot_be_found, wizardhost.VMConfig["snapshot"]);
                    }

                    // don't check if it is active - just revert to the named snapshot - 
                    vm.Revert(util, wizardhost.VMConfig["snapshot"]);


                    util.disConnect();
                    return string.Empty;
                }
                util.disConnect();
            return Resources.VSphereManagement_Cannot_revert_the_virtual_machine___the_virtual_machine_could_not_be_found;
        }

        /// <summary>
        /// Suspends the VM named under "virtualmachine" over a fresh connection. It returns an
        /// empty string on success, a localized not-found message, or an exception's message.
        /// </summary>
        public static string TrySaveVM(BriveTor.LanroNia.VMManagement.IWizard wizardhost)
        {
            try
            {
                AppUtil.AppUtil util = new AppUtil.AppUtil("Poweroff and Snapshot", wizardhost.VMConfig);
                util.connect();
                VSphereVMReference vm = VSphereCommon.FindVirtualMachineByName(wizardhost.VMConfig["virtualmachine"], wizardhost.VMConfig, util);
                if (vm != null)
                {
                    vm.UpdateSummary(util);

                    vm.Suspend(util);

                    util.disConnect();
                    return string.Empty;
                }
                util.disConnect();
            return Resources.VSphereManagement_Cannot_pause_the_virtual_machine_the_virtual_machine_could_not_be_found;
            }
            catch (Exception exc)
            {

                return exc.Message;
            }
        }

        #region [VMConfigUpdateEventArgs]
        /// <summary>
        /// Carries a configuration dictionary to event handlers.
        /// </summary>
        public class VMConfigUpdateEventArgs
        {
            public Dictionary<string, string> cfg;

            public VMConfigUpdateEventArgs(Dictionary<string, string> c)
            {
                // Stores the caller's dictionary reference, not a copy, so changes made through
                // cfg are seen by everyone holding that dictionary.
                cfg = c;
            }

        }
        #endregion

        #region [windowless Username & Password prompting]

        /// <summary>
        /// [PromptForRDPCredentials]
        /// </summary>
        /// <param name="retUser">username for logins</param>
        /// <param name="retPassword">password associated with login purpose</param>
        /// <param name="errorCode">
        ///		default 100 when first invoked
        ///		1326 (WIN32 ERROR_UNKNOWN_USERNAME_BAD_PASSWORD) if previous attempts have failed
        /// </param>
        /// <param name="captionText">Caption to be shown in the credentials prompt</param>
        /// <param name="messageText">Warning or information message regarding expected credentials</param>
        /// <param name="windowHandle">Parent windows Handle</param>
        /// <returns></returns>
        static internal bool PromptForRDPCredentials(out  string retUser, out  string retPassword, int errorCode, string captionText, string messageText, IntPtr windowHandle)
        {
            // set up the OS to decide how to prompt the user
            OperatingSystem os = Environment.OSVersion;

            // Each 100-character size matches the builder lengths set below and the maxima passed
            // to the native calls.
            int sizeUseridName = 100;
            int sizedomainName = 100;
            int sizePassword = 100;


            StringBuilder userid = new StringBuilder();
            StringBuilder domainName = new StringBuilder();
            StringBuilder password = new StringBuilder();
            // Setting Length pads each builder with 100 null characters, giving the native call
            // room to write its text.
            userid.Length = sizeUseridName;
            domainName.Length = sizedomainName;
            password.Length = sizePassword;

            CREDUI_INFO creditUR = new CREDUI_INFO();
            // A null or empty caption or message falls back to a localized default text.
            creditUR.pszCaptionText = (String.IsNullOrEmpty(captionText) == true)? Resources.VSphereManaegment_Remote_Desktop_Connection_Credentials : captionText ;
            creditUR.pszMessageText = (String.IsNullOrEmpty(messageText) == true)? Resources.VSphereManagement_Enter_the_username_and_password_to_connect_to_the_virtual_machine_via_RDP : messageText ;
            creditUR.cbSize = Marshal.SizeOf(creditUR);
            creditUR.hwndParent = windowHandle;

            // Passed by reference to both prompts as the state of the save check box; neither
            // prompt's flags request that box, and the value is not read afterwards.
            bool checkBox = false;

            // decide what prompt logic to use


            if (os.Version.Major < 6) // then whatever it is, it ismore ancient than Vista | W7

            {

                // define the (faceless) behaviour
                CREDUI_FLAGS flags;
                CredUIReturnCodes retVal;

                do
                {
                    // A major version below 6 means a release before Vista: for example, XP
                    // reports 5 and takes this branch, while Vista and Windows 7 report 6 and take
                    // the other. The legacy dialog is forced visible on every pass.
                    flags = CREDUI_FLAGS.ALWAYS_SHOW_UI;

                    // errorCode starts as the caller's value and is then replaced by each return
                    // code, which lets the dialog show that the last attempt failed;
                    // Application.ProductName is used as the target name.
                    retVal = CredUIPromptForCredentials(ref creditUR, Application.ProductName, IntPtr.Zero, errorCode, userid, 100, password, 100, ref checkBox, flags);
                    // Both out parameters are assigned on every pass, including failed ones, so
                    // they are set before any return. The entered text goes through
                    // TokenStore.Encrypt, and the builders are replaced afterwards.
                    retUser = TokenStore.Encrypt(userid.ToString());
                    userid = new StringBuilder();
                    retPassword = TokenStore.Encrypt(password.ToString());
                    password = new StringBuilder();
                    // Loop outcome: NO_ERROR returns true at once, ERROR_CANCELLED leaves the loop
                    // and returns false, and any other code prompts again.
                    errorCode = (int)retVal;
                    if (retVal == CredUIReturnCodes.NO_ERROR)
                    {
                        return true;
                    }
                } while (retVal != CredUIReturnCodes.ERROR_CANCELLED); // 1223 Operation was cancelled by the end user
                return false;
            }
            else  // its  Vista or higher - default to this - seems to work on Windows XP, Windows 7 and later 32 and 64 bit operating systems
            {
                // define the (faceless) behaviour
                PromptForWindowsCredentialsFlags vsflags = PromptForWindowsCredentialsFlags.CREDUIWIN_ENUMERATE_CURRENT_USER;

                // authPackage starts at 0 and is passed by reference. No input buffer is supplied
                // below, so the dialog opens empty.
                uint authPackage = 0;
                IntPtr outCredBuffer = new IntPtr();
                uint outCredBufferSize;
                CredUIReturnCodes retVal;
                do
                {
                    // The same CREDUI_INFO is passed in on each pass, and errorCode carries the
                    // previous outcome into each new prompt.
                    retVal = CredUIPromptForWindowsCredentials(
                        ref creditUR, // not used in Windows 7.. 
                        errorCode,
                        ref authPackage,
                        IntPtr.Zero,
                        0,
                        out outCredBuffer,
                        out outCredBufferSize,
                        ref checkBox,
                        vsflags);

                    // Unpacks the dialog's output buffer into the user, domain and password
                    // builders, with the 100-character sizes as the limits.
                    if (CredUnPackAuthenticationBuffer(0, outCredBuffer, outCredBufferSize,
                        userid, ref sizeUseridName,
                        domainName, ref sizedomainName,
                        password, ref sizePassword))
                    {
                        // The buffer is freed only after a successful unpack, once its contents
                        // have been copied into the builders.
                        CoTaskMemFree(outCredBuffer);
                        retUser = TokenStore.Encrypt(userid.ToString());
                        retPassword = TokenStore.Encrypt(password.ToString());
                        errorCode = (int)retVal;
                    }
                    else
                    {
                        // A failed unpack is shown on the next prompt as a bad user name or
                        // password, and the out parameters are set to null so they are still
                        // assigned.
                        errorCode = (int) CredUIReturnCodes.ERROR_UNKNOWN_USERNAME_BAD_PASSWORD;
                        retUser = null;
                        retPassword = null;
                    }

                    // Whether this returns true depends only on retVal from the prompt;
                    // ERROR_CANCELLED ends the loop, and any other code prompts again.
                    if (retVal == CredUIReturnCodes.NO_ERROR)
                    {  // success - return 
                        return true;
                    }


                } while (retVal != CredUIReturnCodes.ERROR_CANCELLED); //  NOTE - this was 1223 Operation was cancelled by the end user.
            }

            return false;   // raw credentials failure (the RDP server  does not like the supplied credentails)

        }



        #endregion
    }
}
