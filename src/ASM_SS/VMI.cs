using System;
using System.IO;
using System.Text.RegularExpressions;

namespace ASM_SS
{
    /// <summary>
    /// Virtual machine information: tells whether this machine is a virtual machine, from its BIOS and system vendor names.
    /// </summary>
    public class VMI
    {
        /// <summary>
        /// A match anywhere in the joined text is enough, in any letter case.
        /// </summary>
        private static readonly Regex _hypervisors = new Regex("VMware|VirtualBox|VBOX|QEMU|KVM|Xen|Hyper-V|Virtual Machine|Parallels|Bochs", RegexOptions.IgnoreCase);

        /// <summary>
        /// Is virtual: true when the BIOS or the system vendor is a hypervisor's.
        /// </summary>
        public bool IV()
        {
            // The registry supplies the Windows BIOS version and the /sys files supply the Linux
            // vendor names. A missing source adds nothing, so when no source is found the result
            // is false.
            string text = "";
            object bios = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\HARDWARE\\DESCRIPTION\\System", "SystemBiosVersion", null);
            if (bios is string[])
            {
                text += string.Join(" ", (string[])bios);
            }
            foreach (string path in new string[] { "/sys/class/dmi/id/sys_vendor", "/sys/class/dmi/id/product_name", "/sys/class/dmi/id/bios_vendor" })
            {
                if (File.Exists(path))
                {
                    text += " " + File.ReadAllText(path);
                }
            }
            return _hypervisors.IsMatch(text);
        }
    }
}
