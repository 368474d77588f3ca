/*
 * A user control row that runs one system check operation, shows its outcome as an icon, and
 * offers a fix button when the result is Error or Warning and the operation has a fix. After
 * construction, every change to its controls goes through UIHelper.SafeInvoke, so Check and Fix
 * can run off the UI thread. Clicking the fix button queues Fix on the thread pool. Fix raises
 * OnBeforeFixImplemented, runs the operation's fix, then either marks a reboot or re-checks, and
 * raises OnFixImplemented with the fix outcome. The latest outcome is kept in Result.
 */
namespace ZenraDex.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using ZenraDex.Classes;
    using System.Collections.Generic;
    using System.Threading;
    using BriveTor.ASM.Common;
    using Images = ZenraDex.Images;


    public partial class SystemCheckItem : UserControl
    {
        private const string CheckError = "Unable to perform system check";
        private const string NoFixAvailable = "No fix available";
        private const string UnableToFixAutomatically = "Unable to automatically fix";
        private const string RebootRequired = "Reboot required";

        private SystemCheckOperation check;
        /// <summary>
        /// Null until Check or Fix assigns it, meaning the check has not run yet.
        /// </summary>
        private SystemCheckResult? result;

        public event Action<SystemCheckItem, bool> OnFixImplemented;

        public event Action<SystemCheckItem> OnBeforeFixImplemented;

        public SystemCheckResult? Result
        {
            get
            {
                return result;
            }
        }

        public bool IsCrucial
        {
            get
            {
                return check.IsCrucial;
            }
        }

        public string FixDescription
        {
            get
            {
                return check.FixDescription;
            }
        }

        public bool IsFixAvailable
        {
            get
            {
                return check.IsFixAvailable;
            }
        }

        /// <summary>
        /// Maps each outcome to its status icon; FailedToExecute uses the same icon as Error. A
        /// result missing from this map would throw KeyNotFoundException when the icon is looked
        /// up.
        /// </summary>
        Dictionary<SystemCheckResult, Image> resultToImage =
            new Dictionary<SystemCheckResult, Image>()
            {
                {SystemCheckResult.Ok, Images.tick_on},
                {SystemCheckResult.Warning, Images.warning},
                {SystemCheckResult.Error, Images.fail},
                {SystemCheckResult.FailedToExecute, Images.fail}
            };

        /// <summary>
        /// The description is shown as given, and no check runs here, so Result starts as null.
        /// </summary>
        public SystemCheckItem(string Description, SystemCheckOperation check)
        {
            this.InitializeComponent();

            this.lblCheckDescription.Text = Description;

            this.check = check;
            result = null;
        }

        /// <summary>
        /// Runs the check synchronously on the calling thread, showing a spinner in the meantime.
        /// If the operation throws, the exception is logged rather than rethrown. The result
        /// becomes FailedToExecute, the status icon is cleared and the error text is shown, so
        /// callers always get a value back.
        /// </summary>
        public SystemCheckResult Check()
        {
            bool checkFailed = false;

            UIHelper.SafeInvoke(pbCheckStatus, () =>
            {
                pbCheckStatus.Image = Images.loading16;
            });

            try
            {
                result = check.Check();
            }
            catch (Exception exc)
            {
                checkFailed = true;
                Logger.AppendToLogFile(String.Format("System check error: {0}", exc.Message), System.Diagnostics.TraceLevel.Info);
                result = SystemCheckResult.FailedToExecute;
                UIHelper.SafeInvoke(this, () =>
                {
                    SetInfoText(SystemCheckItem.CheckError);
                });
                UIHelper.SafeInvoke(this, () =>
                {
                    pbCheckStatus.Image = null;
                });
            }

            // The fix button is shown only for Error or Warning when a fix exists. A non-Ok result
            // with no fix shows "No fix available", unless the check itself threw, in which case
            // the error text stays. For example, Warning with IsFixAvailable false hides the
            // button and shows "No fix available".
            UIHelper.SafeInvoke(this, () =>
            {
                if (!checkFailed)
                    pbCheckStatus.Image = resultToImage[result.Value];

                fixButton.Visible = check.IsFixAvailable && (result.Value == SystemCheckResult.Error || result.Value == SystemCheckResult.Warning);

                if (result.Value != SystemCheckResult.Ok && !check.IsFixAvailable && !checkFailed)
                {
                    UIHelper.SafeInvoke(this, () =>
                    {
                        SetInfoText(NoFixAvailable);
                    });
                }
            });

            return result.Value;
        }

        private void SetInfoText(string text)
        {
            infoText.Visible = true;
            infoText.Text = text;
        }

        /// <summary>
        /// Enables or disables the fix button from any thread; its visibility is left unchanged.
        /// </summary>
        public void SetFixAvailability(bool available)
        {
            UIHelper.SafeInvoke(this, delegate()
            {
                this.fixButton.Enabled = available;
            });
        }

        /// <summary>
        /// The fix outcome reaches callers only through OnFixImplemented; this method returns false
        /// on every path.
        /// </summary>
        public bool Fix()
        {
            bool fixResult = false;

            // This event fires even when no fix is available; in that case nothing else runs and
            // OnFixImplemented is not raised.
            FireOnBeforeFixEvent();

            if (check.IsFixAvailable)
            {
                UIHelper.SafeInvoke(this, () => ShowFixProgress());

                try
                {
                    try
                    {
                        // If the fix throws, the item is marked FailedToExecute with the fail icon
                        // and the "Unable to automatically fix" text, and fixResult stays false.
                        fixResult = check.Fix();
                    }
                    catch (Exception exc)
                    {
                        Logger.AppendToLogFile(String.Format("Performing fix failed: Error: {0}", exc.Message), System.Diagnostics.TraceLevel.Info);
                        result = SystemCheckResult.FailedToExecute;
                        UIHelper.SafeInvoke(this, () =>
                        {
                            pbCheckStatus.Image = resultToImage[SystemCheckResult.FailedToExecute];
                        });
                        UIHelper.SafeInvoke(this, () =>
                        {
                            SetInfoText(SystemCheckItem.UnableToFixAutomatically);
                        });
                    }

                    // A reported success is not taken as final. If a reboot is required, the item
                    // is marked Ok and the reboot text is shown without checking again. Otherwise
                    // the check is run again, and only an Ok re-check updates Result and the icon.
                    // Any other re-check result leaves Result unchanged and shows the
                    // unable-to-fix text.
                    if (fixResult)
                    {
                        if (check.RebootRequired)
                        {
                            result = SystemCheckResult.Ok;
                            UIHelper.SafeInvoke(this, () =>
                                {
                                    pbCheckStatus.Image = resultToImage[SystemCheckResult.Ok];
                                    SetInfoText(SystemCheckItem.RebootRequired);
                                });
                        }

                        else if (check.Check() == SystemCheckResult.Ok)
                        {
                            result = SystemCheckResult.Ok;
                            UIHelper.SafeInvoke(this, () =>
                                {
                                    pbCheckStatus.Image = resultToImage[SystemCheckResult.Ok];
                                });
                        }

                        else
                        {
                            UIHelper.SafeInvoke(this, () =>
                                {
                                    SetInfoText(SystemCheckItem.UnableToFixAutomatically);
                                });
                        }
                    }
                }

                catch (Exception exc)
                {
                    // Catches exceptions from the re-check or the reboot query and only logs them;
                    // Result and the icon stay as they were.
                    Logger.AppendToLogFile(String.Format("System check error. Failed to fix. Error:  {0}", exc.Message), System.Diagnostics.TraceLevel.Info);
                }

                finally
                {
                    // The spinner is hidden whatever happened. ShowFixProgress hid the fix button,
                    // and it is not shown again here.
                    UIHelper.SafeInvoke(this, () =>
                    {
                        HideFixProgress(fixResult);
                    });
                }

                FireOnFixEvent(fixResult);
            }

            return false;
        }

        private void ShowFixProgress()
        {
            pbFixStatus.Visible = true;
            fixButton.Visible = false;
        }

        private void HideFixProgress(bool fixResult)
        {
            pbFixStatus.Visible = false;
        }

        private void fixButton_Click(object sender, EventArgs e)
        {
            // Fix runs on a thread pool thread, so both fix events are raised on that worker
            // thread rather than the UI thread.
            ThreadPool.QueueUserWorkItem((state) =>
            {
                Fix();
            });
        }

        private void FireOnFixEvent(bool result)
        {
            if (this.OnFixImplemented != null)
            {
                this.OnFixImplemented(this, result);
            }
        }

        private void FireOnBeforeFixEvent()
        {
            if (this.OnBeforeFixImplemented != null)
            {
                this.OnBeforeFixImplemented(this);
            }
        }

        private void infoButton_Click(object sender, EventArgs e)
        {
            CheckInfo.Show(this);
        }

    }

}
