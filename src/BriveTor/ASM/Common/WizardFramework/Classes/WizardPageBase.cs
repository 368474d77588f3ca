/*
 * Serves as the base user control for wizard pages. The public constructor stores a name, a
 * description, help link text and a help context after the internal constructor fixes font,
 * scaling, margin and size. Pages carry an untyped Data object and a DataDoer, and receive their
 * host through the Host property. DefaultActivate uses Host to push the page's initial button
 * configuration and help text. OnHelp finds a localized help folder under a root read from the
 * registry and opens its index page in iexplore.exe. Layout properties are redeclared get-only and
 * hidden from the designer.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Interfaces;

#endregion

namespace BriveTor.ASM.Common.WizardFramework.Classes {
    /// <summary>
    ///   This is the WizardPage Wrapper for any UserControls that want to act as a wizard page
    /// </summary>
    public partial class WizardPageBase : UserControl {
        /// <summary>
        /// _name and _helptext are set only by the four-argument constructor, so a page built
        /// through the parameterless path has null name and help text.
        /// </summary>
        private readonly String _name;
        protected String _description;
        private readonly String _helptext;
        private UIHelper.HelpMapping _helpContext;

        public UIHelper.HelpMapping HelpContext {
            get { return _helpContext; }
            set { _helpContext = value; }
        }

        #region IWizardPage Members
        public IDataDoer DataDoer { get; set; }

        /// <summary>
        /// The default is BackNextCancel; DefaultActivate sends this value to the host, so
        /// overriding it changes the buttons a page starts with.
        /// </summary>
        public virtual ButtonConfiguration InitialButtonConfiguration {
            get { return ButtonConfiguration.BackNextCancel; }
        }

        public Object Data { get; set; }

        public virtual String PageName {
            get { return _name; }
        }

        /// <summary>
        /// With no override, the title is the same as PageName.
        /// </summary>
        public virtual String PageTitle {
            get { return PageName; }
        }

        public virtual String PageDescription {
            get { return _description; }
            protected set { _description = value; }
        }
        #endregion
        #region SubContainer Members
        //hide the size property
        internal WizardPageBase() {
            // Base members are set through base because this class redeclares Font, AutoSize,
            // Margin and the other layout properties with get-only new versions. Every page
            // therefore starts with Segoe UI 8.25pt, font scaling at 6x13, auto-sizing, zero
            // margin and a 500x300 size.
            InitializeComponent();
            base.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.AutoSize = true;
            base.Margin = new Padding(0);

            base.Size = new System.Drawing.Size(500, 300);
        }

        #region Remove "Extra" members/properties

        /// <summary>
        /// These new get-only properties hide the setters only when a page is used through its own
        /// type; a Control reference still reaches the setters. Browsable(false) and Hidden keep
        /// them out of the property grid and out of designer-serialized code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Drawing.Size MinimumSize {
            get { return base.MinimumSize; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new System.Drawing.Size Size {
            get { return base.Size; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DockStyle Dock {
            get { return base.Dock; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new Padding Margin {
            get { return base.Margin; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new bool AutoSize {
            get { return base.AutoSize; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new System.Drawing.SizeF AutoScaleDimensions {
            get { return base.AutoScaleDimensions; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new AutoScaleMode AutoScaleMode {
            get { return base.AutoScaleMode; }
        }
        #endregion

        #endregion

        /// <summary>
        /// Chaining to the internal constructor applies the layout defaults before the page text
        /// and help context are stored.
        /// </summary>
        public WizardPageBase(string name, string description, string helplink, UIHelper.HelpMapping helpContext)
            : this() {
            _name = name;
            _description = description;
            _helptext = helplink;
            _helpContext = helpContext;
        }

        #region Disable unused properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Padding Padding {
            get { return base.Padding; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Drawing.Font Font {
            get { return base.Font; }
        }

        #endregion

        /// <summary>
        /// Docking to Fill takes effect against whatever parent the page sits in, for example the
        /// host's page panel. Activate does not call DefaultActivate, so the host's buttons are not
        /// updated here.
        /// </summary>
        public virtual void Activate() {
            base.Dock = DockStyle.Fill;
            Focus();
        }

        #region dependancy injection

        public IWizardHostBase Host { get; set; }

        #endregion

        #region Boilerplate code

        /// <summary>
        /// Each default hook returns true without looking at page state.
        /// </summary>
        public virtual Boolean OnPrevious() {
            return true;
        }

        public virtual Boolean OnNext() {
            return true;
        }

        public virtual Boolean OnCancel() {
            return true;
        }

        /// <summary>
        /// Host must be assigned before this is called; a null Host throws NullReferenceException.
        /// The help link text sent may be null, as noted on _helptext.
        /// </summary>
        public virtual void DefaultActivate() {
            Host.SetButtonStates(InitialButtonConfiguration);
            Host.SetHelpLinkText(_helptext);
        }

        public virtual Boolean IsDataValid() {
            return true;
        }

        public virtual void OnHelp() {
            // CompareInfo.Name gives a culture name such as "fr-FR", which becomes the help
            // subfolder.
            var localeName = System.Threading.Thread.CurrentThread.CurrentCulture.CompareInfo.Name;

            var commonRoot = Registry.LoadSetting(Registry.RegistrySetting.CommonRoot);
            // A missing root is the one failure that throws; a missing help folder or index page
            // only returns quietly below.
            if (commonRoot == null) {
                throw new Exception("Cannot show help because the registry value " + Registry.GetCommonRootRegistryPath(Registry.RegistrySetting.CommonRoot) + " could not be loaded. Please ensure that your installation of BriveTor has been correctly configured.");
            }

            // For example, root C:\Root and locale de-DE give C:\Root\help/de-DE.
            var helpClientPath = Path.Combine(commonRoot, String.Format("help/{0}", localeName));

            // If the localized folder is missing, the code falls back to en-US. If that folder is
            // missing too, or either folder has no index.html, no help is shown.
            if (!Directory.Exists(helpClientPath)) {
                helpClientPath = helpClientPath.Replace(localeName, "en-US");
            }
            if (!Directory.Exists(helpClientPath)) {
                return;
            }

            if (!File.Exists(Path.Combine(helpClientPath, "index.html"))) {
                return;
            }

            var proc = new Process {
                                       StartInfo = {
                                                       FileName =
                                                           "iexplore.exe",
                                                       Arguments =
                                                           String.Format("file://{0}/index.html?context={1}",
                                                                         helpClientPath,
                                                                         (int) _helpContext)
                                                   }
                                   };

            // Process.Start throws if iexplore.exe cannot be launched.
            proc.Start();
        }

        #endregion

        #region Keyboard Handling
        /// <summary>
        ///   Used by a child class to handle any keyboard shortcuts it may have defined
        /// </summary>
        /// <param name = "keys">Keyboard key pressed on the form</param>
        public void HandleKeys(Keys keys) {
            // Wrapping the key in KeyEventArgs and calling OnKeyDown lets overrides of OnKeyDown
            // and KeyDown subscribers handle it as if it were pressed on this page.
            OnKeyDown(new KeyEventArgs(keys));
        }
        #endregion
    }

}
