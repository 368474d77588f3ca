/*
 * Provides a tool strip with a fixed look: a renderer that draws no border or grip, a hidden grip,
 * 16-pixel images and 3-pixel padding.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace BriveTor.ASM.Common.Controls
{
	public class GALNORIOToolStrip : ToolStrip
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();		
		}
		#endregion

		public GALNORIOToolStrip()
		{
			InitializeComponent();

			// These base values are set once here. The get-only properties below hide them from
			// the designer and from code that holds the object as a GALNORIOToolStrip.
			this.Renderer = new GALNORIOToolStripRenderer();			
			base.GripStyle = ToolStripGripStyle.Hidden;
			base.ImageScalingSize = new Size(16, 16);
			base.Padding = new Padding(3);
		}

		/// <summary>
		/// Hidden from the property grid and not serialized, so designer files cannot override the
		/// value set in the constructor.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size ImageScalingSize 
		{
			get
			{
				return base.ImageScalingSize;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ToolStripGripStyle GripStyle
		{
			get 
			{
				return base.GripStyle;				
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Padding Padding
		{
			get
			{
				return base.Padding;
			}
		}
	}

    /// <summary>
    /// The empty overrides draw nothing, so the professional renderer's border line and grip never
    /// appear.
    /// </summary>
    internal class GALNORIOToolStripRenderer: ToolStripProfessionalRenderer
    {
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }

        protected override void OnRenderGrip(ToolStripGripRenderEventArgs e)
        {
        }
    }
}
