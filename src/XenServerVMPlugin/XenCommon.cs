/*
 * Static helpers that drive a XenServer host through XenAPI for a wizard, shutting down,
 * snapshotting, reverting or pausing one named virtual machine. Each Try method opens and logs
 * into its own session on port 443, using the host from VMConfig and credentials passed through
 * TokenStore.Decrypt. The methods share no state beyond the VMConfig entries "hostname",
 * "username", "password", "virtualmachine" and "snapshot". Results come back as strings: an empty
 * string means success, and any other text is a message for the user. FindSnapshot uses
 * FindVirtualMachine to resolve the parent VM before searching its snapshots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.LanroNia.VMManagement;
using XenAPI;

namespace XenServerVMPlugin
{
	public class XenCommon
	{
        /// <summary>
        /// Fetches every VM record in one call and compares names case-insensitively by
        /// upper-casing both sides. Templates are skipped, so a template with the same name is
        /// never returned. If several VMs share a name, the first one in the dictionary's
        /// enumeration order wins, and null is returned when none match.
        /// </summary>
        public static XenRef<XenAPI.VM> FindVirtualMachine(string vmname, Session session)
        {
            Dictionary<XenRef<XenAPI.VM>, XenAPI.VM> vm_list = XenAPI.VM.get_all_records(session);
            foreach (KeyValuePair<XenRef<XenAPI.VM>, XenAPI.VM> kvp in vm_list)
            {
                XenAPI.VM vm = kvp.Value;
                if (!vm.is_a_template) // don't include templates
                {
                    if (vm.name_label.ToUpper() == vmname.ToUpper())
                        return kvp.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// Throws when the parent VM is missing but returns null when only the snapshot is missing,
        /// so callers can tell the two cases apart. Snapshot names are compared case-insensitively,
        /// with one get_name_label server call per snapshot.
        /// </summary>
        public static XenRef<XenAPI.VM> FindSnapshot(string vmname, string snapshotname, Session session)
        {
            XenRef<XenAPI.VM> vm = FindVirtualMachine(vmname, session);
            if (vm == null)
                throw new Exception("Unable to find Virtual Machine with name: " + vmname);

            List<XenRef<XenAPI.VM>> snapshots = XenAPI.VM.get_snapshots(session, vm);
            foreach (XenRef<XenAPI.VM> snapshot in snapshots)
            {
                if (XenAPI.VM.get_name_label(session, snapshot).ToUpper() == snapshotname.ToUpper())
                    return snapshot;
            }
            return null;
        }

        /// <summary>
        /// Any exception, including a failed login, is caught and returned as its message instead
        /// of being propagated.
        /// </summary>
        public static string TryPowerOffVM(IWizard wizardhost)
        {
            try
            {
                Session session = new Session(wizardhost.VMConfig["hostname"], 443);
                session.login_with_password(TokenStore.Decrypt(wizardhost.VMConfig["username"]), TokenStore.Decrypt(wizardhost.VMConfig["password"]));
                String vmname = wizardhost.VMConfig["virtualmachine"];
                XenRef<XenAPI.VM> vm = FindVirtualMachine(vmname, session);
                if (vm != null)
                {
                    XenAPI.VM.hard_shutdown(session, vm);
                    return "";
                }
                return "Cannot shut down the virtual machine - unable to find virtual machine with the name: " + vmname;
            }
            catch (Exception E)
            {
                return E.Message;
            }
        }
        
        /// <summary>
        /// Appends the current time in the current culture's format, so "Base" becomes "Base - "
        /// followed by DateTime.Now.ToString().
        /// </summary>
        public static string TrySnapshotWithNewName(IWizard wizardhost)
        {
            string snapshotname = wizardhost.VMConfig["snapshot"];
            string newsnapshotname = snapshotname + " - " + DateTime.Now.ToString();
            string result = TryTakeSnapshot(newsnapshotname, wizardhost);
            if (result == "")
            {
                // VMConfig is written only after a successful snapshot, so a failure leaves the
                // stored name on the previous snapshot. After success, TryRevertVM targets the
                // newly created one.
                wizardhost.VMConfig["snapshot"] = newsnapshotname;
            }
            return result;
        }
        
        public static string TryTakeSnapshot(string snapshotname, IWizard wizardhost)
        {
            try
            {
                Session session = new Session(wizardhost.VMConfig["hostname"], 443);
                session.login_with_password(TokenStore.Decrypt(wizardhost.VMConfig["username"]), TokenStore.Decrypt(wizardhost.VMConfig["password"]));
                String vmname = wizardhost.VMConfig["virtualmachine"];
                XenRef<XenAPI.VM> vm = FindVirtualMachine(vmname, session);
                // This exception is caught below and returned as the result message.
                if (vm == null)
                    throw new Exception("Unable to find Virtual Machine with name: " + vmname);

                XenAPI.VM.snapshot(session, vm, snapshotname);

                return "";
            }
            catch (Exception E)
            {
                return E.Message;
            }
        }

        /// <summary>
        /// A missing VM surfaces as the exception message thrown by FindSnapshot, while a missing
        /// snapshot gets the explicit message below.
        /// </summary>
        public static string TryRevertVM(IWizard wizardhost)
        {
            try
            {
                Session session = new Session(wizardhost.VMConfig["hostname"], 443);
                session.login_with_password(TokenStore.Decrypt(wizardhost.VMConfig["username"]), TokenStore.Decrypt(wizardhost.VMConfig["password"]));
                String vmname = wizardhost.VMConfig["virtualmachine"];
                String snapshotname = wizardhost.VMConfig["snapshot"];
                XenRef<XenAPI.VM> snapshot = FindSnapshot(vmname, snapshotname, session);
                if (snapshot != null)
                {
                    XenAPI.VM.revert(session, snapshot);
                    return "";
                }
                return "Unable to revert the virtual machine. Cannot find the snapshot with the name: " + snapshotname;
            }
            catch (Exception E)
            {
                // An authorization failure is recognised by matching the server's error text
                // case-insensitively, and it is replaced with a plainer explanation.
                if (E.Message.ToUpper().Contains("YOUR CURRENT ROLE IS NOT AUTHORIZED TO PERFORM THIS ACTION"))
                {
                    return "BriveTor is unable to revert the virtual machine to the selected snapshot. This is because the user account provided for accessing XenServer is not authorized to perform the operation.";
                }
                return E.Message;
            }
        }
        
        /// <summary>
        /// The session login and VM lookup sit outside the try, so their exceptions reach the
        /// caller. Only a failure of the pause call itself is returned as a message.
        /// </summary>
        public static string TrySaveVM(IWizard wizardhost)
        {
            Session session = new Session(wizardhost.VMConfig["hostname"], 443);
            session.login_with_password(TokenStore.Decrypt(wizardhost.VMConfig["username"]), TokenStore.Decrypt(wizardhost.VMConfig["password"]));
            String vmname = wizardhost.VMConfig["virtualmachine"];
            XenRef<XenAPI.VM> vm = FindVirtualMachine(vmname, session);
            if (vm != null)
            {
                try
                {
                    XenAPI.VM.pause(session, vm);
                    return "";
                }
                catch (Exception E)
                {
                    return E.Message;
                }
            }
            
            return "Cannot save the virtual machine state - unable to find virtual machine with the name: " + vmname;
        }
    }
}
