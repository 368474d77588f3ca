/*
 * Receives task status updates, possibly from another application domain, and mirrors them onto a
 * ForwardPathPostProcessing form as status text, progress bar state and the text of a log stream.
 * StatusChanged re-runs itself on the form's UI thread when needed. It reloads the log only when
 * the stream length differs from the length it saw on the previous call, which it keeps in
 * _last_log_length. ActionScriptParams is a plain holder of a base URL, application details and
 * source code.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BriveTor.LanroNia.Scripting;
using BriveTor.ASM.Common.Facades;
using BriveTor.ASM.Common.WebServices;
using System.Text;
using BriveTor.MSI;
using MarshalByRefObject = System.MarshalByRefObject;

namespace BriveTor.ASM.Administration
{
    internal class ActionScriptParams
    {
        public string BaseURL;
        public ApplicationDetails app_details = new ApplicationDetails();
        public string SourceCode;
    }

    /// <summary>
    /// Deriving from MarshalByRefObject lets callers in another application domain hold a proxy, so
    /// their calls run against this instance and its form.
    /// </summary>
    internal class HandlesStatusChange : MarshalByRefObject, IAcceptScriptStatus
    {
        private delegate void StatusChangedDelegate(TaskStatus status);

        private readonly ForwardPathPostProcessing _frm;
        private long _last_log_length;

        public HandlesStatusChange(ForwardPathPostProcessing frm)
        {
            _frm = frm;
        }

        public void StatusChanged(TaskStatus status)
        {
            if (_frm.InvokeRequired)
            {
                // Invoke blocks until the UI thread has run this method with the same status, so
                // the code below only ever runs on the form's thread.
                _frm.Invoke(new StatusChangedDelegate(StatusChanged), status);

                return;
            }

            _frm.StatusText = status.Status.ToString();
            _frm.StatusText = status.StatusText;

            // A zero percentage leaves the bar's style and value unchanged.
            if (status.PercentComplete != 0)
            {
                _frm.progressBar1.Style = ProgressBarStyle.Continuous;
                _frm.progressBar1.Value = status.PercentComplete;
            }
            _frm.SetStatus(status.Status.ToString());

            Stream log = null;

            try
            {
                log = status.OpenLogStream();
            }
            catch
            {

            }

            // If the log cannot be opened, str stays empty and the log box is cleared below.
            string str = "";

            if (log != null)
            {
                using (log)
                using (StreamReader reader = new StreamReader(log, Encoding.Unicode))
                {
                    long new_log_length = log.Length;

                    // Example: if two calls both see a length of 4096, the second returns without
                    // touching the text box, so it keeps the earlier text.
                    if (new_log_length != _last_log_length)
                    {
                        _last_log_length = new_log_length;

                        str = reader.ReadToEnd();
                    }
                    else
                    {
                        return;
                    }
                }
            }

            _frm.txtLog.Text = str;
            _frm.CurrentLog = _frm.txtLog.Text;
        }
    }
}
