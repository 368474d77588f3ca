/*
 * Collects the target of an OS snapshot import: an MSI path plus either a new image name and
 * description or an existing non-system image picked from a combo box. OnLoad fills the combo from
 * PlatformFacade.GetLoadedImages, and the two radio buttons switch which inputs are enabled and
 * whether the text boxes mirror the selected image. OnNext validates the path, then name and
 * description, then reads version and product name from the first os-snapshot element of an XML
 * file beside the MSI, and either stores a new ImportOSTargetInfo in data.Info or cancels
 * navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.ViewModel;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Properties;
using Version = System.Version;

namespace BriveTor.ASM.Import.OS
{
    public class OSInfoWizardPage : DesignableImportOSWizardPage
    {
        /// <summary>
        /// Element and attributes read from the snapshot XML that sits next to the MSI (see
        /// GetSnapshotXmlPath).
        /// </summary>
        private const string NameElementSnapshot = @"os-snapshot";
        private const string NameAttributeMajorVersion = @"major-ver";
        private const string NameAttributeMinorVersion = @"minor-ver";
        private const string NameAttributeProductName = @"product-name";

        private const string NameMsiExtension = @".msi";

        private System.ComponentModel.IContainer components;
        private Panel pnlTop;
        private Panel pnlImage;
        private Label lblImportOSMSIHeading;
        private Button btnOSMsiBrowse;
        private TextBox txtOSMsiPath;
        private ComboBox cbImagelist;
        private Label lblImageDescription;
        private TextBox txtImageDescription;
        private Label lblImagename;
        private TextBox txtImageName;
        private BriveTor.ASM.Common.Controls.BriveTorTitleLabel briveTorTitleLabel1;
        private RadioButton rbNewImage;
        private RadioButton rbExistingImage;
        private ErrorProvider imageNameErrorProvider;

        public OSInfoWizardPage()
        {
            InitializeComponent();
        }

        public override void OnLoad(ImportOSData data)
        {
            PopulateOsImages();
        }

        /// <summary>
        /// Every false result has already shown the user a message or question; CancelNext keeps
        /// the wizard on this page.
        /// </summary>
        public override void OnNext(ImportOSData data)
        {
            if (!SetImportOSDataTargetInfo(data))
            {
                this.CancelNext = true;
            }
        }


        private void btnOSMsiBrowse_Click(object sender, EventArgs e)
        {
            OnMsiBrowse();
        }

        /// <summary>
        /// Ignores selection changes while new-image mode has the combo disabled, so a typed name
        /// and description are not overwritten.
        /// </summary>
        private void cbImagelist_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!cbImagelist.Enabled)
                return;

            UpdateSelectedImage();
        }

        /// <summary>
        /// Wired only to rbExistingImage, but it fires both when that button becomes checked and
        /// when it becomes unchecked, so it handles both modes: existing mode fills the disabled
        /// text boxes from the selected image, new mode clears them for typing.
        /// </summary>
        private void rbExistingImage_CheckedChanged(object sender, EventArgs e)
        {
            txtImageName.Enabled = txtImageDescription.Enabled = rbNewImage.Checked;
            cbImagelist.Enabled = rbExistingImage.Checked;
            
            if (rbExistingImage.Checked)
            {
                UpdateSelectedImage();
            }
            else
            {
                txtImageName.Text = string.Empty;
                txtImageDescription.Text = string.Empty;
            }
        }

        /// <summary>
        /// Only non-system images are listed, each wrapped as existing so the combo shows "name
        /// (product)". With none left, the existing-image option is disabled so a new image must be
        /// created; otherwise selecting index 0 raises SelectedIndexChanged.
        /// </summary>
        private void PopulateOsImages()
        {
            OSImageItem[] imageItems = PlatformFacade.GetLoadedImages();

            //  Populate the already existing OS Snapshot User Images
            cbImagelist.Items.AddRange(
                imageItems.Select(i => new WrappedOSImageItem(true, i)).Where(i => !i.ImageItem.IsSystem).ToArray());

            //Lets not allow not to have a single image in the
            //image list - Lets force the creation of a new image
            if (cbImagelist.Items.Count == 0)
            {
                rbExistingImage.Enabled = cbImagelist.Enabled = false;
                return;
            }

            cbImagelist.SelectedIndex = 0;
        }

        /// <summary>
        /// Starts from the current path text; GetDirectoryName throws on malformed paths, and the
        /// empty catch lets the dialog open from its default folder instead.
        /// </summary>
        private void OnMsiBrowse()
        {
            var dialog = new OpenFileDialog();
            dialog.Title = "Select OS Snapshot MSI";
            dialog.Multiselect = false;
            dialog.CheckFileExists = true;
            dialog.Filter = "MSI files (*.msi)|*.msi|All files (*.*)|*.*";
            dialog.FileName = txtOSMsiPath.Text;

            try
            {
                if (txtOSMsiPath.Text.Trim() != "")
                    dialog.InitialDirectory = Path.GetDirectoryName(txtOSMsiPath.Text);
            }
            catch
            {
                
            }

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                txtOSMsiPath.Text = dialog.FileName;
            }
        }

        /// <summary>
        /// The error text is the name-rule message followed by the duplicate-name message; when
        /// both are empty the ErrorProvider clears its icon.
        /// </summary>
        private void txtImageName_Validated(object sender, EventArgs e)
        {
            imageNameErrorProvider.SetError(txtImageName, Validators.IsStrictNameCompliant(txtImageName.Text, lblImagename.Text) + DoesImageNameExist(txtImageName.Text, PlatformFacade.GetLoadedImages()));
        }

        /// <summary>
        /// Compares upper-cased names, so "Base" clashes with an existing "BASE"; any match yields
        /// the message, otherwise an empty string is returned.
        /// </summary>
        public string DoesImageNameExist(string imageName, OSImageItem[] images)
        {
            StringBuilder sb = new StringBuilder(string.Empty); 
 
            int imgNameOccurrencesCnt = images.Count(i=>i.ImageName.ToUpper() == imageName.ToUpper());
            if ( imgNameOccurrencesCnt > 0)
            {
                sb.AppendInNewLine(string.Format("\"{0}\" already exists - please select a unique name for the OS image.",imageName));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: MSI path, name and description, then
        /// version and product name. In existing-image mode with a blank MSI path the XML is not
        /// read and Version and ProductName stay unset. data.Info is replaced only when every check
        /// passes.
        /// </summary>
        private bool SetImportOSDataTargetInfo(ImportOSData data)
        {
            //Figuring out the Version, Snapshot Name, Desc and Path
            //  Get MSI path and also check whether it is a valid path for a msi file
            if (!CheckImageMsiPath(txtOSMsiPath.Text))
            {
                return false;
            }

            var info = new ImportOSTargetInfo();
            info.Name = txtImageName.Text.Trim();
            info.Description = txtImageDescription.Text.Trim();

            if (!CheckNameDescription(info.Name, info.Description))
            {
                return false;
            }

            info.MsiPath = txtOSMsiPath.Text.Trim();

            bool getVersionInfo = true;

            if (rbExistingImage.Checked)
            {
                info.ExistingImage = (cbImagelist.SelectedItem as WrappedOSImageItem).ImageItem;
                if (string.IsNullOrEmpty(info.MsiPath))
                    getVersionInfo = false;
            }

            //  Get Version and Product Name for Import, if required
            if (getVersionInfo)
            {
                // Each call opens and scans the XML file on its own; a null from either means the
                // file was missing or unreadable, lacked the attributes, or held non-numeric
                // version text.
                Version version = GetImageVersion();
                string productName = GetImageProductName();
                
                if (version == null || productName == null)
                {
                    StandardMessageBox.Show(
                        Properties.Resources.OSImportMessageInvalidMsi, 
                        Properties.Resources.OSImportCaptionInvalidMsi);

                    return false;
                }
                
                info.Version = version;
                info.ProductName = productName;                
            }

            data.Info = info;
            return true;
        }

        /// <summary>
        /// Any failure yields null, including a missing file or attribute, since Int32.Parse of a
        /// null string throws; major-ver="6" with minor-ver="1" gives Version 6.1.
        /// </summary>
        private Version GetImageVersion()
        {
            try
            {
                string majorVersionString = null;
                string minorVersionString = null;

                ReadSnapshotAttributesFromXml(r =>
                {
                    majorVersionString = r.GetAttribute(NameAttributeMajorVersion);
                    minorVersionString = r.GetAttribute(NameAttributeMinorVersion);
                });

                return new Version(Int32.Parse(majorVersionString), Int32.Parse(minorVersionString));
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// GetAttribute returns null for an absent attribute, and productName stays null if the
        /// file cannot be read, so null covers both cases.
        /// </summary>
        private string GetImageProductName()
        {
            string productName = null;

            ReadSnapshotAttributesFromXml(r =>
            {
                productName = r.GetAttribute(NameAttributeProductName);
            });

            return productName;
        }

        /// <summary>
        /// Streams the file and hands readAction the reader positioned on the first os-snapshot
        /// element only; later ones are never visited. Exceptions from opening, parsing or
        /// readAction are swallowed and give false.
        /// </summary>
        private bool ReadSnapshotAttributesFromXml(Action<XmlReader> readAction)
        {
            try
            {
                using (var reader = XmlReader.Create(GetSnapshotXmlPath()))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.LocalName == NameElementSnapshot)
                        {
                            readAction(reader);
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Appends to the full path without removing the extension: "image.msi" maps to
        /// "image.msi.xml".
        /// </summary>
        private string GetSnapshotXmlPath()
        {
            return txtOSMsiPath.Text + @".xml";
        }

        /// <summary>
        /// In existing-image mode a blank path is accepted, meaning no new MSI. A non-.msi
        /// extension only asks for confirmation, with No rejecting it, and the file must still
        /// exist. Resource strings hold literal \r\n sequences that are turned into real line
        /// breaks before display.
        /// </summary>
        private bool CheckImageMsiPath(string path)
        {
            if (rbExistingImage.Checked && string.IsNullOrEmpty(path.Trim()))
                return true;

            if (string.IsNullOrEmpty(path.Trim()))
            {
                StandardMessageBox.Show(Properties.Resources.OSImportMessageInvalidFile, Properties.Resources.OSImportCaptionInvalidFile);
                return false;
            }

            if (!path.EndsWith(NameMsiExtension, StringComparison.InvariantCultureIgnoreCase))
            {
                string message = Properties.Resources.OSImportQuestionSpecifyMsi.Replace("\\r\\n", "\r\n");
                if (BriveTor.ASM.Common.StandardMessageBox.Question(message, Properties.Resources.OSImportCaptionSpecifyMsi) == DialogResult.No)
                {
                    return false;
                }
            }

            if (!File.Exists(path))
            {
                string message = Properties.Resources.OSImportMessageFileNotExist.Replace("\\r\\n", "\r\n");
                StandardMessageBox.Show(string.Format(message, path), Properties.Resources.OSImportCaptionInvalidFile);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Both are required in either mode; in existing-image mode they hold the selected image's
        /// values, so an image without a description stops here.
        /// </summary>
        private bool CheckNameDescription(string name, string description)
        {
            if (String.IsNullOrEmpty(name) || String.IsNullOrEmpty(description))
            {
                StandardMessageBox.Show(Properties.Resources.OSImportMessageNoNameDescription, Properties.Resources.OSImportCaptionNoNameDescription);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Combo item pairing an OSImageItem with the text shown for it; this page creates every
        /// instance with existing set to true.
        /// </summary>
        private class WrappedOSImageItem
        {
            public OSImageItem ImageItem;
            public bool IsExistingImage;

            public WrappedOSImageItem(bool existing, OSImageItem imgitem)
            {
                this.ImageItem = imgitem;
                this.IsExistingImage = existing;
            }

            public override string ToString()
            {
                if (IsExistingImage)
                {
                    if (ImageItem != null)
                        return ImageItem.ImageName + " (" + ImageItem.OSProductName + ")";
                    else
                        return "Empty ImageItem";
                }
                else
                    return "<Create new image...>";
            }
        }

        /// <summary>
        /// Copies the selected image's name and description into the text boxes, which
        /// SetImportOSDataTargetInfo later reads even in existing mode.
        /// </summary>
        private void UpdateSelectedImage()
        {
            var item = cbImagelist.SelectedItem as WrappedOSImageItem;
            txtImageName.Text = item.ImageItem.ImageName;
            txtImageDescription.Text = item.ImageItem.ImageDescription;
        }

        #region  Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the ErrorProvider, so disposing the container releases it too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSInfoWizardPage));
            this.pnlTop = new System.Windows.Forms.Panel();
            this.briveTorTitleLabel1 = new BriveTor.ASM.Common.Controls.BriveTorTitleLabel();
            this.lblImportOSMSIHeading = new System.Windows.Forms.Label();
            this.btnOSMsiBrowse = new System.Windows.Forms.Button();
            this.txtOSMsiPath = new System.Windows.Forms.TextBox();
            this.pnlImage = new System.Windows.Forms.Panel();
            this.rbNewImage = new System.Windows.Forms.RadioButton();
            this.rbExistingImage = new System.Windows.Forms.RadioButton();
            this.lblImageDescription = new System.Windows.Forms.Label();
            this.cbImagelist = new System.Windows.Forms.ComboBox();
            this.txtImageName = new System.Windows.Forms.TextBox();
            this.lblImagename = new System.Windows.Forms.Label();
            this.txtImageDescription = new System.Windows.Forms.TextBox();
            this.imageNameErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.pnlTop.SuspendLayout();
            this.pnlImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageNameErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.Controls.Add(this.briveTorTitleLabel1);
            this.imageNameErrorProvider.SetError(this.pnlTop, resources.GetString("pnlTop.Error"));
            this.imageNameErrorProvider.SetIconAlignment(this.pnlTop, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlTop.IconAlignment"))));
            this.imageNameErrorProvider.SetIconPadding(this.pnlTop, ((int)(resources.GetObject("pnlTop.IconPadding"))));
            this.pnlTop.Name = "pnlTop";
            // 
            // briveTorTitleLabel1
            // 
            resources.ApplyResources(this.briveTorTitleLabel1, "briveTorTitleLabel1");
            this.imageNameErrorProvider.SetError(this.briveTorTitleLabel1, resources.GetString("briveTorTitleLabel1.Error"));
            this.imageNameErrorProvider.SetIconAlignment(this.briveTorTitleLabel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("briveTorTitleLabel1.IconAlignment"))));
            this.imageNameErrorProvider.SetIconPadding(this.briveTorTitleLabel1, ((int)(resources.GetObject("briveTorTitleLabel1.IconPadding"))));
            this.briveTorTitleLabel1.Name = "briveTorTitleLabel1";
            // 
            // lblImportOSMSIHeading
            // 
            resources.ApplyResources(this.lblImportOSMSIHeading, "lblImportOSMSIHeading");
            this.imageNameErrorProvider.SetError(this.lblImportOSMSIHeading, resources.GetString("lblImportOSMSIHeading.Error"));
            this.imageNameErrorProvider.SetIconAlignment(this.lblImportOSMSIHeading, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblImportOSMSIHeading.IconAlignment"))));
            this.imageNameErrorProvider.SetIconPadding(this.lblImportOSMSIHeading, ((int)(resources.GetObject("lblImportOSMSIHeading.IconPadding"))));
            this.lblImportOSMSIHeading.Name = "lblImportOSMSIHeading";
            // 
            // btnOSMsiBrowse
            // 
            resources.ApplyResources(this.btnOSMsiBrowse, "btnOSMsiBrowse");
            this.btnOSMsiBrowse.BackColor = System.Drawing.Color.Transparent;
            this.imageNameErrorProvider.SetError(this.btnOSMsiBrowse, resources.GetString("btnOSMsiBrowse.Error"));
            this.btnOSMsiBrowse.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.btnOSMsiBrowse.FlatAppearance.BorderSize = 0;
            this.imageNameErrorProvider.SetIconAlignment(this.btnOSMsiBrowse, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnOSMsiBrowse.IconAlignment"))));
            this.imageNameErrorProvider.SetIconPadding(this.btnOSMsiBrowse, ((int)(resources.GetObject("btnOSMsiBrowse.IconPadding"))));
            this.btnOSMsiBrowse.Image = global::BriveTor.ASM.Import.OS.Images.browse;
            this.btnOSMsiBrowse.Name = "btnOSMsiBrowse";
            this.btnOSMsiBrowse.UseVisualStyleBackColor = true;
            this.btnOSMsiBrowse.Click += new System.EventHandler(this.btnOSMsiBrowse_Click);
            // 
            // txtOSMsiPath
            // 
            resources.ApplyResources(this.txtOSMsiPath, "txtOSMsiPath");
            this.txtOSMsiPath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.txtOSMsiPath.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.imageNameErrorProvider.SetError(this.txtOSMsiPath, resources.GetString("txtOSMsiPath.Error"));
            this.imageNameErrorProvider.SetIconAlignment(this.txtOSMsiPath, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtOSMsiPath.IconAlignment"))));
            this.imageNameErrorProvider.SetIconPadding(this.txtOSMsiPath, ((int)(resources.GetObject("txtOSMsiPath.IconPadding"))));
            this.txtOSMsiPath.Name = "txtOSMsiPath";
            // 
            // pnlImage
            // 
            resources.ApplyResources(this.pnlImage, "pnlImage");
            this.pnlImage.Controls.Add(this.rbNewImage);
            this.pnlImage.Controls.Add(this.rbExistingImage);
            this.pnlImage.Controls.Add(this.btnOSMsiBrowse);
            this.pnlImage.Controls.Add(this.lblImportOSMSIHeading);
            this.pnlImage.Controls.Add(this.txtOSMsiPath);
            this.pnlImage.Controls.Add(this.lblImageDescription);
            this.pnlImage.Controls.Add(this.cbImagelist);
            this.pnlImage.Controls.Add(this.txtImageName);
            this.pnlImage.Controls.Add(this.lblImagename);
            this.pnlImage.Controls.Add(this.txtImageDescription);
            this.imageNameErrorProvider.SetError(this.pnlImage, resources.GetString("pnlImage.Error"));
            this.imageNameErrorProvider.SetIconAlignment(this.pnlImage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlImage.IconAlignment"))));
            this.imageNameErrorProvider.SetIconPadding(this.pnlImage, ((int)(resources.GetObject("pnlImage.IconPadding"))));
            this.pnlImage.Name = "pnlImage";
            // 
            // rbNewImage
            // 
            resources.ApplyResources(this.rbNewImage, "rbNewImage");
            this.rbNewImage.Checked = true;
            this.imageNameErrorProvider.SetError(this.rbNewImage, resources.GetString("rbNewImage.Error"));
            this.imageNameErrorProvider.SetIconAlignment(this.rbNewImage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rbNewImage.IconAlignment"))));
            this.imageNameErrorProvider.SetIconPadding(this.rbNewImage, ((int)(resources.GetObject("rbNewImage.IconPadding"))));
            this.rbNewImage.Name = "rbNewImage";
            this.rbNewImage.TabStop = true;
            this.rbNewImage.UseVisualStyleBackColor = true;
            // 
            // rbExistingImage
            // 
            resources.ApplyResources(this.rbExistingImage, "rbExistingImage");
            this.imageNameErrorProvider.SetError(this.rbExistingImage, resources.GetString("rbExistingImage.Error"));
            this.imageNameErrorProvider.SetIconAlignment(this.rbExistingImage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rbExistingImage.IconAlignment"))));
            this.imageNameErrorProvider.SetIconPadding(this.rbExistingImage, ((int)(resources.GetObject("rbExistingImage.IconPadding"))));
            this.rbExistingImage.Name = "rbExistingImage";
            this.rbExistingImage.TabStop = true;
            this.rbExistingImage.UseVisualStyleBackColor = true;
            this.rbExistingImage.CheckedChanged += new System.EventHandler(this.rbExistingImage_CheckedChanged);
            // 
            // lblImageDescription
            // 
            resources.ApplyResources(this.lblImageDescription, "lblImageDescription");
            this.imageNameErrorProvider.SetError(this.lblImageDescription, resources.GetString("lblImageDescription.Error"));
            this.imageNameErrorProvider.SetIconAlignment(this.lblImageDescription, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblImageDescription.IconAlignment"))));
            this.imageNameErrorProvider.SetIconPadding(this.lblImageDescription, ((int)(resources.GetObject("lblImageDescription.IconPadding"))));
            this.lblImageDescription.Name = "lblImageDescription";
            // 
            // cbImagelist
            // 
            resources.ApplyResources(this.cbImagelist, "cbImagelist");
            this.cbImagelist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImagelist.DropDownWidth = 400;
            this.imageNameErrorProvider.SetError(this.cbImagelist, resources.GetString("cbImagelist.Error"));
            this.cbImagelist.FormattingEnabled = true;
            this.imageNameErrorProvider.SetIconAlignment(this.cbImagelist, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cbImagelist.IconAlignment"))));
            this.imageNameErrorProvider.SetIconPadding(this.cbImagelist, ((int)(resources.GetObject("cbImagelist.IconPadding"))));
            this.cbImagelist.Name = "cbImagelist";
            this.cbImagelist.SelectedIndexChanged += new System.EventHandler(this.cbImagelist_SelectedIndexChanged);
            // 
            // txtImageName
            // 
            resources.ApplyResources(this.txtImageName, "txtImageName");
            this.imageNameErrorProvider.SetError(this.txtImageName, resources.GetString("txtImageName.Error"));
            this.imageNameErrorProvider.SetIconAlignment(this.txtImageName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtImageName.IconAlignment"))));
            this.imageNameErrorProvider.SetIconPadding(this.txtImageName, ((int)(resources.GetObject("txtImageName.IconPadding"))));
            this.txtImageName.Name = "txtImageName";
            this.txtImageName.Validated += new System.EventHandler(this.txtImageName_Validated);
            // 
            // lblImagename
            // 
            resources.ApplyResources(this.lblImagename, "lblImagename");
            this.imageNameErrorProvider.SetError(this.lblImagename, resources.GetString("lblImagename.Error"));
            this.imageNameErrorProvider.SetIconAlignment(this.lblImagename, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblImagename.IconAlignment"))));
            this.imageNameErrorProvider.SetIconPadding(this.lblImagename, ((int)(resources.GetObject("lblImagename.IconPadding"))));
            this.lblImagename.Name = "lblImagename";
            // 
            // txtImageDescription
            // 
            resources.ApplyResources(this.txtImageDescription, "txtImageDescription");
            this.imageNameErrorProvider.SetError(this.txtImageDescription, resources.GetString("txtImageDescription.Error"));
            this.imageNameErrorProvider.SetIconAlignment(this.txtImageDescription, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtImageDescription.IconAlignment"))));
            this.imageNameErrorProvider.SetIconPadding(this.txtImageDescription, ((int)(resources.GetObject("txtImageDescription.IconPadding"))));
            this.txtImageDescription.Name = "txtImageDescription";
            // 
            // imageNameErrorProvider
            // 
            this.imageNameErrorProvider.ContainerControl = this;
            resources.ApplyResources(this.imageNameErrorProvider, "imageNameErrorProvider");
            // 
            // OSInfoWizardPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlImage);
            this.Controls.Add(this.pnlTop);
            this.imageNameErrorProvider.SetError(this, resources.GetString("$this.Error"));
            this.imageNameErrorProvider.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
            this.imageNameErrorProvider.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
            this.Name = "OSInfoWizardPage";
            this.pnlTop.ResumeLayout(false);
            this.pnlImage.ResumeLayout(false);
            this.pnlImage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageNameErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
