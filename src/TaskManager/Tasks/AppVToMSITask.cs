/*
 * Converts a .appv package into an installer through AppVMsiCreator, reusing the ASMSFTToMSITask
 * configuration format. perform parses the configuration into a field, builds a per-input output
 * folder and runs the conversion while updating the status line. It then prefixes input_file and
 * output_file with the resulting path. perform_post later deletes that folder when the
 * configuration requests it.
 */
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Security;
using System.Security.Permissions;

using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Security.Cryptography;
using System.IO.Compression;
using ASMServices;
using Microsoft.Win32;
using AppVPackage;
using TaskManager;

namespace TaskManager.Tasks
{
    public class AppVToMSITask : TaskBase
    {
        // Override the taskbase abstract properties
        public override string name { get { return GetType().Name; } }
        public override string purpose { get { return "Converts App-V package to msi package"; } }
        public override string description { get { return this.purpose; } }

        /// <summary>
        /// Set by perform, together with its output_folder, and read by perform_post. It stays null
        /// if perform never ran or threw while parsing.
        /// </summary>
        ASMSFTToMSITask.Config config;

        public AppVToMSITask(TaskController taskController) : base(taskController)
        { 
        }

        public override bool suits_file(string filename)
        {
            return string.Compare(Path.GetExtension(filename), ".appv", true) == 0;
        }
        
        private void ReconfigureDetails(string newPath)
        {
            // With newPath C:\out\x.msi and input C:\in\x.appv, input_file becomes "C:\out\x.msi :
            // C:\in\x.appv"; output_file is prefixed the same way.
            this.details.input_file = string.Format ("{0} : {1}", newPath, this.details.input_file);
            this.details.output_file = string.Format ("{0} : {1}", newPath, this.details.output_file);
        }

        private ASMSFTToMSITask.Config GetConfig ()
        {
            var xml = new XmlDocument();
            xml.LoadXml (this.config_params);
            return new ASMSFTToMSITask.Config(xml, GetType().Name);
        }

        public override void perform_post()
        {
            if (this.config != null && this.config.remove_output && !string.IsNullOrEmpty (this.config.output_folder))
                ASMSFTToMSITask.DeleteTree (config.output_folder);
        }

        public override void perform ()
        { 
            new SecurityPermission (PermissionState.Unrestricted).Assert ();
        
            try {
                this.config = GetConfig ();

                if (this.suits_file (this.details.input_file)) {
                    var converter = new AppVMsiCreator ();
                    string rawOutFolder = Path.GetFileName(this.details.build_output_file_name2(string.Empty));
                    // The folder name is the last path segment of build_output_file_name2's
                    // result, placed under the configured output folder. perform_post deletes this
                    // same path.
                    config.output_folder = Path.Combine (config.SFTToMSIOutputFolder, rawOutFolder);
                    
                    string output_file = converter.CreateMSI (this.details.input_file, config.output_folder, p => this.details.logger.StatusLineOne=p.Status);

                    this.ReconfigureDetails (output_file);
                }
            } finally {
                CodeAccessPermission.RevertAssert ();
            }
        }  
    }
}
