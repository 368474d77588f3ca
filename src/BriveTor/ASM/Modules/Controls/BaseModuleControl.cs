using System.ComponentModel;
using System.Windows.Forms;

namespace BriveTor.ASM.Modules.Controls
{
    /// <summary>
    /// The base of the module panels: a module's description, which each panel lays out beside its own controls.
    /// </summary>
    internal class BaseModuleControl : UserControl
    {
        /// <summary>
        /// Protected so that each derived panel can place the description beside its own controls.
        /// </summary>
        protected RichTextBox rtxtDescription;

        public BaseModuleControl()
        {
            this.rtxtDescription = new RichTextBox();
            this.rtxtDescription.BorderStyle = BorderStyle.None;
            this.rtxtDescription.Name = "rtxtDescription";
            this.rtxtDescription.ReadOnly = true;
            this.Controls.Add(this.rtxtDescription);
        }

        [Category("Appearance")]
        public string ModuleDescription
        {
            // The text box holds the only copy of the description; there is no separate field.
            get { return this.rtxtDescription.Text; }
            set { this.rtxtDescription.Text = value; }
        }
    }
}
