/*
 * Watches an external process for a VM console view. CreateControl returns a white placeholder
 * labelled with the process and starts a background thread that polls the process and runs the
 * callback once it exits. The _cancel_monitor_console flag is shared by the caller and that
 * thread, and setting it makes the loop return without calling back. CloseProcess stops the thread
 * first, then asks the process to close and kills it after a timeout.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.LanroNia.VMManagement {
    public class ProcessMonitor {
        System.Diagnostics.Process _process;
        Thread _monitor_console_thread;
        bool _cancel_monitor_console;

        public ProcessMonitor(System.Diagnostics.Process process) {
            _process = process;
        }

        public Control CreateControl(ConsoleDisconnectedFn call_on_disconnect) {
            System.Windows.Forms.Control control=new System.Windows.Forms.Control();
            control.BackColor=Color.White;
            Label label=new Label();
            label.BackColor=Color.White;
            if (!String.IsNullOrEmpty(_process.StartInfo.FileName))
                label.Text="Waiting for process: "+_process.StartInfo.FileName;
            else
                label.Text="Waiting for process: "+_process.ProcessName;
            label.TextAlign=ContentAlignment.MiddleCenter;
            label.Dock=DockStyle.Fill;
            control.Controls.Add(label);
            control.Width = 867;
            control.Height=100;

            // Before a new watcher starts, any running one is told to stop and given up to 2000 ms
            // to end.
            if (_monitor_console_thread!=null && _monitor_console_thread.IsAlive) {
                //process is still alive
                _cancel_monitor_console=true;
                _monitor_console_thread.Join(2000);
            }
            _monitor_console_thread=new Thread(monitor_process);
            _cancel_monitor_console=false;
            _monitor_console_thread.Start(call_on_disconnect);
            return control;
        }

        void monitor_process(object argument) {
            while (!_cancel_monitor_console) {
                if (_process==null)
                    return;
                // WaitForExit(200) returns false while the process runs, so the cancel flag is
                // checked about five times a second. The callback runs at most once per thread,
                // and its exceptions are swallowed.
                if (_process.WaitForExit(200)) {
                    try {
                        ConsoleDisconnectedFn fn=(ConsoleDisconnectedFn)argument;
                        fn();
                    }
                    catch { }
                    return;
                }
            }
        }

        public void CloseProcess(TimeSpan kill_timeout) {
            if (_monitor_console_thread!=null) {
                _cancel_monitor_console=true;
                _monitor_console_thread.Join();
                _monitor_console_thread=null;
            }
            if (_process!=null) {
                _process.CloseMainWindow();
                try {
                    // A zero timeout skips both the wait and the kill, so the process only gets a
                    // close request. With five seconds, it waits 5000 ms and then kills the
                    // process if it is still running. Errors from waiting or killing are ignored.
                    if (kill_timeout.TotalMilliseconds!=0 && !_process.WaitForExit((int)kill_timeout.TotalMilliseconds))
                        _process.Kill();
                }
                catch {
                }
                _process=null;
            }
        }
    }
}
