// Stand-in for Infragistics.Win.UltraWinToolTip (NetAdvantage WinForms), written from
// LanroNia's callers: tool tips per control, shown by a WinForms ToolTip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolTip
{
    /// <summary>A control's tool tip: its title, text and image.</summary>
    public class UltraToolTipInfo
    {
        public UltraToolTipInfo() { }

        public UltraToolTipInfo(string toolTipText, ToolTipImage toolTipImage, string toolTipTitle, DefaultableBoolean enabled)
        {
            ToolTipText = toolTipText;
            ToolTipImage = toolTipImage;
            ToolTipTitle = toolTipTitle;
            Enabled = enabled;
        }

        public string ToolTipText { get; set; }

        public string ToolTipTitle { get; set; }

        public ToolTipImage ToolTipImage { get; set; }

        public DefaultableBoolean Enabled { get; set; }

        public Appearance Appearance
        {
            get { return lazyAppearance ?? (lazyAppearance = new Appearance()); }
            set { lazyAppearance = value; }
        }
        private Appearance lazyAppearance;
    }

    public class UltraToolTipManager : Component
    {
        private readonly Dictionary<Control, UltraToolTipInfo> infos = new Dictionary<Control, UltraToolTipInfo>();
        private readonly ToolTip toolTip = new ToolTip();

        public UltraToolTipManager() { }

        public UltraToolTipManager(IContainer container)
        {
            if (container != null) container.Add(this);
        }

        public Control ContainingControl { get; set; }

        public ToolTipDisplayStyle DisplayStyle { get; set; }

        public UltraToolTipInfo GetUltraToolTip(Control control)
        {
            UltraToolTipInfo info;
            if (!infos.TryGetValue(control, out info))
            {
                info = new UltraToolTipInfo();
                infos[control] = info;
            }
            return info;
        }

        public void SetUltraToolTip(Control control, UltraToolTipInfo info)
        {
            infos[control] = info;
            toolTip.SetToolTip(control, info == null || info.Enabled == DefaultableBoolean.False ? null : info.ToolTipText);
        }

        /// <summary>Shows the control's tool tip now, below the mouse.</summary>
        public void ShowToolTip(Control control)
        {
            UltraToolTipInfo info = GetUltraToolTip(control);
            if (info.Enabled == DefaultableBoolean.False || string.IsNullOrEmpty(info.ToolTipText)) return;
            toolTip.ToolTipTitle = info.ToolTipTitle ?? string.Empty;
            toolTip.ToolTipIcon = info.ToolTipImage == ToolTipImage.Error ? ToolTipIcon.Error
                : info.ToolTipImage == ToolTipImage.Warning ? ToolTipIcon.Warning
                : info.ToolTipImage == ToolTipImage.Info ? ToolTipIcon.Info : ToolTipIcon.None;
            Point point = control.PointToClient(Control.MousePosition);
            toolTip.Show(info.ToolTipText, control, point.X, point.Y + 20, toolTip.AutoPopDelay);
        }

        public void ShowToolTip(Control control, Point location)
        {
            UltraToolTipInfo info = GetUltraToolTip(control);
            if (info.Enabled == DefaultableBoolean.False || string.IsNullOrEmpty(info.ToolTipText)) return;
            toolTip.ToolTipTitle = info.ToolTipTitle ?? string.Empty;
            Point point = control.PointToClient(location);
            toolTip.Show(info.ToolTipText, control, point.X, point.Y, toolTip.AutoPopDelay);
        }

        public void ShowToolTip(Control control, bool useMousePosition, Point location)
        {
            if (useMousePosition) ShowToolTip(control);
            else ShowToolTip(control, location);
        }

        public void HideToolTip()
        {
            foreach (Control control in infos.Keys)
            {
                toolTip.Hide(control);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
