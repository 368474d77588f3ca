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
    /// Saves the Forward Path scripts ticked (scenario and task scripts, as the server holds them) to an
    /// XML file that ForwardPathImport reads
    /// </summary>
    public class ForwardPathExport : Form
    {
        /// <summary>
        /// Each entry is a ScriptChoice, so the list shows the name and kind while keeping the
        /// whole item.
        /// </summary>
        private readonly CheckedListBox lstScripts = new CheckedListBox();

        public ForwardPathExport()
        {
            Text = "Export Forward Path Scripts";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(384, 461);

            var lblScripts = new Label { Text = "Select the scripts to export:", Location = new Point(12, 9), Size = new Size(360, 20) };
            lstScripts.CheckOnClick = true;
            lstScripts.Location = new Point(12, 32);
            lstScripts.Size = new Size(360, 384);
            lstScripts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            var btnExport = new Button { Text = "Export", Location = new Point(216, 426), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnExport.Click += btnExport_Click;
            var btnCancel = new Button { Text = "Cancel", Location = new Point(297, 426), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };

            Controls.AddRange(new Control[] { lblScripts, lstScripts, btnExport, btnCancel });
            CancelButton = btnCancel;

            // The scripts are read from the server once, when the window is built. A null answer
            // gives an empty list.
            foreach (ForwardPathItem item in ReportFacade.RetrieveForwardPathLogicDefinitons() ?? new List<ForwardPathItem>())
            {
                lstScripts.Items.Add(new ScriptChoice(item));
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Only ticked scripts are written, in the order they are listed.
            List<ForwardPathItem> items = lstScripts.CheckedItems.Cast<ScriptChoice>().Select(choice => choice.Item).ToList();
            if (items.Count == 0)
            {
                MessageBox.Show(this, "Please select some scripts to export.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            using (var dialog = new SaveFileDialog { Filter = "Forward Path exports (*.xml)|*.xml|All files (*.*)|*.*", FileName = "ForwardPathExport.xml" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // File.Create overwrites an existing file of the same name.
                using (var stream = File.Create(dialog.FileName))
                {
                    // The whole selection is written as one XML document. ForwardPathImport reads
                    // it back with the same List<ForwardPathItem> serializer, so both sides must
                    // keep that type.
                    new XmlSerializer(typeof(List<ForwardPathItem>)).Serialize(stream, items);
                }
            }
            // The window closes only after the file is written. Cancelling the save dialog leaves
            // it open.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// A script listed by its name and kind
        /// </summary>
        internal class ScriptChoice
        {
            public ScriptChoice(ForwardPathItem item)
            {
                Item = item;
            }

            public ForwardPathItem Item { get; private set; }

            /// <summary>
            /// The text shown in the list. A script "Main" of kind UserDefined shows as "Main
            /// (UserDefined)".
            /// </summary>
            public override string ToString()
            {
                return Item.Name + " (" + Item.Type + ")";
            }
        }
    }
}
