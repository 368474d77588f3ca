using System;
using System.Drawing;
using Size = System.Drawing.Size;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Controls
{
    /// <summary>
    /// The queue processor's events of the last day, as the server logged them (opened from the processing
    /// queue's task list).
    /// </summary>
    public class QueueProcessorEventsWindow : Form
    {
        private readonly ListView _events = new ListView();

        /// <summary>
        /// A details view with four columns that fills the window; rows are added by RefreshEvents.
        /// </summary>
        public QueueProcessorEventsWindow()
        {
            Text = "Queue processor events";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(640, 360);
            _events.Dock = DockStyle.Fill;
            _events.View = View.Details;
            _events.FullRowSelect = true;
            _events.Columns.Add("Time", 130);
            _events.Columns.Add("Type", 80);
            _events.Columns.Add("Source", 120);
            _events.Columns.Add("Message", 300);
            Controls.Add(_events);
        }

        /// <summary>
        /// Reads the events again from the server.
        /// </summary>
        public void RefreshEvents()
        {
            bool success;
            string exception;
            EventLogItem[] items = ProcessingQueueFacade.GetQueueProcessorEvents(1, 0, 0, out success, out exception);
            // The list is cleared before success is checked, so a failed read never leaves older
            // events beside the error row.
            _events.Items.Clear();
            if (!success)
            {
                // On failure one row shows the local time, "Error" and the exception text in the
                // Message column.
                _events.Items.Add(new ListViewItem(new[] { DateTime.Now.ToString(), "Error", "", exception }));
                return;
            }
            // A null array from a successful call gives an empty list.
            foreach (EventLogItem item in items ?? new EventLogItem[0])
                _events.Items.Add(new ListViewItem(new[] { item.EventDateTime.ToString(), item.LogType.ToString(), item.EventSource, item.EventMessage }));
        }
    }
}
