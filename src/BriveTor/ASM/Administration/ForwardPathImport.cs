using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using BriveTor.ASM.Common.WebServices;
using Size = System.Drawing.Size;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Administration
{
    /// <summary>
    /// Reads a file ForwardPathExport wrote and creates the scripts ticked on the server (inactive; a
    /// script whose name is taken is imported as "Copy of" it)
    /// </summary>
    public class ForwardPathImport : Form
    {
        /// <summary>
        /// Raised once, after every ticked script has been created and the window closed.
        /// </summary>
        public delegate void ScenariosImported();

        public event ScenariosImported OnScenariosImported;

        private readonly CheckedListBox lstScripts = new CheckedListBox();

        public ForwardPathImport()
        {
            Text = "Import Forward Path Scripts";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(384, 461);

            var btnOpen = new Button { Text = "Open file...", Location = new Point(12, 6), Size = new Size(100, 23) };
            btnOpen.Click += btnOpen_Click;
            lstScripts.CheckOnClick = true;
            lstScripts.Location = new Point(12, 36);
            lstScripts.Size = new Size(360, 380);
            lstScripts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            var btnImport = new Button { Text = "Import", Location = new Point(216, 426), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnImport.Click += btnImport_Click;
            var btnCancel = new Button { Text = "Cancel", Location = new Point(297, 426), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };

            Controls.AddRange(new Control[] { btnOpen, lstScripts, btnImport, btnCancel });
            CancelButton = btnCancel;
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "Forward Path exports (*.xml)|*.xml|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                List<ForwardPathItem> items;
                using (var stream = File.OpenRead(dialog.FileName))
                {
                    // A file that is not such an export makes Deserialize throw
                    // InvalidOperationException, which is not caught here.
                    items = (List<ForwardPathItem>)new XmlSerializer(typeof(List<ForwardPathItem>)).Deserialize(stream);
                }
                // Opening a file replaces the list, and every script in it starts ticked.
                lstScripts.Items.Clear();
                foreach (ForwardPathItem item in items)
                {
                    lstScripts.Items.Add(new ForwardPathExport.ScriptChoice(item), true);
                }
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // The server list is read once. Scripts created in the loop are added to it as they
            // go.
            List<ForwardPathItem> existing = ReportFacade.RetrieveForwardPathLogicDefinitons() ?? new List<ForwardPathItem>();
            foreach (ForwardPathExport.ScriptChoice choice in lstScripts.CheckedItems)
            {
                ForwardPathItem item = choice.Item;
                // The name is prefixed until no existing name matches in any letter case. With
                // "Tax" and "Copy of Tax" taken, "Tax" becomes "Copy of Copy of Tax".
                while (existing.Any(script => string.Equals(script.Name, item.Name, StringComparison.InvariantCultureIgnoreCase)))
                {
                    item.Name = "Copy of " + item.Name;
                }
                // Imported scripts never become active, so an import does not change which
                // scenario runs.
                item.Active = false;
                ReportFacade.CreateNewForwardPathDefinition(item);
                // Adding the new script means a second ticked script with the same name gets a
                // further prefix.
                existing.Add(item);
            }
            DialogResult = DialogResult.OK;
            Close();
            if (OnScenariosImported != null)
            {
                OnScenariosImported();
            }
        }
    }
}
