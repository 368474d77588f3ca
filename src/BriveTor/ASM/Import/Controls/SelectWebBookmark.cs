using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BriveTor.ASM.Import.Controls
{
    /// <summary>
    /// Lists the user's browser favourites (the .url files of the Favorites folder); the checked ones are captured.
    /// </summary>
    internal class SelectWebBookmark : Form
    {
        private readonly CheckedListBox lstBookmarks = new CheckedListBox { CheckOnClick = true };
        /// <summary>
        /// Index i of this list belongs to item i of lstBookmarks. Urls depends on that, so both
        /// must be added together and never reordered.
        /// </summary>
        private readonly List<ProcessingFile.WebApplicationData> bookmarks = new List<ProcessingFile.WebApplicationData>();

        public SelectWebBookmark()
        {
            Text = "Select bookmarks";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(480, 360);

            lstBookmarks.Location = new Point(12, 12);
            lstBookmarks.Size = new Size(456, 300);
            lstBookmarks.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(312, 325), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(393, 325), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.AddRange(new Control[] { lstBookmarks, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            LoadBookmarks(Environment.GetFolderPath(Environment.SpecialFolder.Favorites));
        }

        /// <summary>
        /// The bookmarks checked
        /// </summary>
        public IEnumerable<ProcessingFile.WebApplicationData> Urls
        {
            // ToList takes a snapshot of the checked items at the moment the property is read.
            get { return lstBookmarks.CheckedIndices.Cast<int>().Select(i => bookmarks[i]).ToList(); }
        }

        private void LoadBookmarks(string folder)
        {
            // A missing or unresolved Favorites folder leaves the list empty instead of throwing.
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(folder, "*.url", SearchOption.AllDirectories))
            {
                // Subfolders are searched too. The URL is the text after the 4-character "URL="
                // prefix of the first line that has it (any case). Files with no such line are
                // skipped.
                string url = File.ReadAllLines(file).Where(l => l.StartsWith("URL=", StringComparison.OrdinalIgnoreCase)).Select(l => l.Substring(4)).FirstOrDefault();
                if (url != null)
                {
                    var bookmark = new ProcessingFile.WebApplicationData { name = Path.GetFileNameWithoutExtension(file), url = url };
                    bookmarks.Add(bookmark);
                    lstBookmarks.Items.Add(bookmark.name + " (" + url + ")");
                }
            }
        }
    }
}
