/*
 * The form shows, inside one panel, either an application picker or an analysis wizard, and
 * switches between them as the view is activated. On activation it checks for preset modules or a
 * last view that asked for analysis, and if it finds either it builds the wizard from that target
 * info. Otherwise, when no wizard is running, it shows the picker with an Analyze button, whose
 * click turns the picked applications into target info and starts the wizard. Selection commands
 * go to whichever child exists, and the wizard's Back and Finish events remove it.
 */
using BriveTor.ASM.Applications;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.Properties;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Import;
using BriveTor.ASM.Modules;
using BriveTor.ASM.Plugins;
using System;
using System.Linq;
using System.Windows.Forms;

namespace BriveTor.ASM.Analysis
{
    public partial class AnalysisForm : BaseForm, ISelection, ICheckable
    {
        /// <summary>
        /// Non-null exactly while a wizard is in the panel; IsWizardStarted relies on this.
        /// </summary>
        AnalysisWizard analysisWizard;
        /// <summary>
        /// Target info for the next wizard, set either by AnalysisContextExists or from the picker
        /// in HideApplicationSelection.
        /// </summary>
        AnalysisTargetInfo analysisTargetInfo;

        /// <summary>
        /// Preset target info from SetAnalysisTargetInfo, read on the next activation and then
        /// cleared.
        /// </summary>
        AnalysisTargetInfo _customAnalysisTargetInfo;

        /// <summary>
        /// Non-null only while the picker is in the panel.
        /// </summary>
        ApplicationForm applicationView;
        /// <summary>
        /// The view that was active before this one; it decides what Back does, whether selection
        /// is skipped and whether Back leads to applications.
        /// </summary>
        BaseForm analysisContextView;

        public AnalysisForm()
            : base(HelpMapping.AnalysisForm)
        {
            InitializeComponent();
        }

        public override void Activated()
        {
            // AnalysisContextExists must run before the preset is cleared below, since it reads
            // it; a wizard already running is left in place.
            if (AnalysisContextExists())
            {
                StartWizard();
            }
            else if (!IsWizardStarted())
            {
                ShowApplicationSelection();
            }

            // Cleared so a preset drives just one activation.
            _customAnalysisTargetInfo = null;

            base.Activated();
        }

        public override void Deactivated()
        {
            // Leaving while the picker is shown turns its selection into target info and saves it.
            if (applicationView != null)
            {
                HideApplicationSelection();
            }

            base.Deactivated();
        }

        private void btnAnalyze_Click(object sender, EventArgs e)
        {
            // Hiding first builds analysisTargetInfo from the picker, which StartWizard then
            // passes to the new wizard.
            HideApplicationSelection();
            StartWizard();
        }

        public void SelectAll()
        {
            // Both children are checked because either or both may exist at this point.
            if (analysisWizard != null)
            {
                analysisWizard.HandleSelectAll();
            }

            if (applicationView != null)
            {
                applicationView.SelectAll();
            }
        }

        public void DeselectAll()
        {
            if (analysisWizard != null)
            {
                analysisWizard.HandleDeselectAll();
            }

            if (applicationView != null)
            {
                applicationView.DeselectAll();
            }
        }

        public void InvertSelection()
        {
            if (analysisWizard != null)
            {
                analysisWizard.HandleInvertSelection();
            }

            if (applicationView != null)
            {
                applicationView.InvertSelection();
            }
        }

        public void MarkSelection()
        {
            if (analysisWizard != null)
            {
                analysisWizard.HandleMarkSelection();
            }
            if (applicationView != null)
            {
                applicationView.MarkSelection();
            }
        }

        public void UnmarkSelection()
        {
            if (analysisWizard != null)
            {
                analysisWizard.HandleUnmarkSelection();
            }

            if (applicationView != null)
            {
                applicationView.UnmarkSelection();
            }
        }

        public void InvertMarked(bool fullSwitch)
        {
            if (analysisWizard != null)
            {
                analysisWizard.HandleInvertMarked();
            }
            
            if (applicationView != null)
            {
                // Only the picker receives fullSwitch; the wizard's handler takes no argument.
                applicationView.InvertMarked(fullSwitch);
            }
        }

        public void DeleteMarked()
        {
            if (analysisWizard != null)
            {
                analysisWizard.HandleDeleteMarked();
            }

            if (applicationView != null)
            {
                applicationView.DeleteMarked();
            }
        }

        public event SelectionChangedHandler SelectionChanged;

        bool AnalysisContextExists()
        {
            analysisTargetInfo = null;
            // Kept in both matching branches so StartWizard and Back can refer to the originating
            // view; nulled only when that view is not an analysis context.
            analysisContextView = TopParent.LastView;

            if (AreThereModulesToAnalyse())
            {
                // Preset modules win over any request from the last view. For example, a preset
                // with two modules starts the wizard even if LastView never requested analysis.
                analysisTargetInfo = _customAnalysisTargetInfo;
            }
            else if (TopParent.LastView is IAnalysisContext)
            {
                var ctx = TopParent.LastView as IAnalysisContext;
                // A context view that has not requested analysis leaves analysisTargetInfo null,
                // so the method returns false but analysisContextView stays set.
                if (ctx.AnalysisRequested)
                {
                    analysisTargetInfo = ctx.GetAnalysisContext();
                }
            }
            else
            {
                analysisContextView = null;
            }

            return analysisTargetInfo != null;
        }

        bool AreThereModulesToAnalyse()
        {
            // A null or empty module list counts as no preset.
            return _customAnalysisTargetInfo != null && _customAnalysisTargetInfo.Modules != null && _customAnalysisTargetInfo.Modules.Count > 0;
        }

        void ShowApplicationSelection()
        {
            applicationView = new ApplicationForm()
            {
                HideHeader = true,
                ButtonStrip = false
            };
            // Subscribed before InitGroupList, so selection events raised while the list loads
            // still reach this form's listeners.
            applicationView.SelectionChanged += new SelectionChangedHandler(applicationView_SelectionChanged);
            applicationView.InitGroupList();

            // These handlers recompute the Analyze button state; the direct call below sets it
            // once for the initial selection.
            applicationView.SelectionChanged += ids => OnApplicationSelection();
            applicationView.DisplayTypeChanged += (o, e) => OnApplicationSelection();
            OnApplicationSelection();

            pnlContent.Controls.Add(applicationView);
            btnAnalyze.Visible = true;
            btnAnalyze.BringToFront();
            btnAnalyze.Focus();
        }

        void applicationView_SelectionChanged(int[] ids)
        {
            // Forwards the picked ids to this form's own SelectionChanged subscribers, if any.
            if (SelectionChanged != null)
            {
                SelectionChanged(ids);
            }
        }
        
        void HideApplicationSelection()
        {
            // Requires applicationView to be set; both callers either check it or run only while
            // the picker and its button are shown.
            analysisTargetInfo = new AnalysisTargetInfo()
            {
                AnalyseSelectedApps = true,
                ModuleType = applicationView.GetAnalysisModuleType()
            };

            applicationView.SaveApplicationSelection();
            pnlContent.Controls.Remove(applicationView);
            applicationView = null;

            btnAnalyze.Visible = false;
        }

        void StartWizard()
        {
            // An existing wizard is removed and unsubscribed before a new one replaces it.
            if (analysisWizard != null)
            {
                RemoveWizard();
            }

            analysisWizard = new AnalysisWizard(analysisTargetInfo)
            {
                UseBackToApplications = IsApplicationContext(),
                SkipSelection = GetSkipSelection(),
                Dock = DockStyle.Fill
            };
            analysisWizard.Back += new EventHandler(OnAnalysisWizardBack);
            analysisWizard.Finish += new EventHandler(OnAnalysisWizardFinish);
            // Evaluated now because Activated clears the preset right after this call.
            analysisWizard.ShowChangeSelection = AreThereModulesToAnalyse();
            // Clearing the request stops the same context from restarting the wizard on the next
            // activation.
            if (analysisContextView is IAnalysisContext)
            {
                (analysisContextView as IAnalysisContext).AnalysisRequested = false;
            }

            pnlContent.Controls.Add(analysisWizard);
        }

        bool IsWizardStarted()
        {
            return analysisWizard != null;
        }

        void OnAnalysisWizardBack(object sender, EventArgs e)
        {
            // Must run before FinishWizard clears analysisContextView; in the other order Back
            // would always show the picker.
            SwitchToContextView();
            FinishWizard();
        }

        void OnAnalysisWizardFinish(object sender, EventArgs e)
        {
            FinishWizard();
        }

        void FinishWizard()
        {
            RemoveWizard();
            analysisContextView = null;
        }

        void RemoveWizard()
        {
            if (analysisWizard == null)
            {
                return;
            }

            pnlContent.Controls.Remove(analysisWizard);
            // Removing a fresh delegate works because delegate equality compares target and
            // method.
            analysisWizard.Back -= new EventHandler(OnAnalysisWizardBack);
            analysisWizard.Finish -= new EventHandler(OnAnalysisWizardFinish);
            analysisWizard = null;
        }

        void SwitchToContextView()
        {
            // With no originating view, or when it is this form itself, Back falls back to the
            // picker here.
            if (analysisContextView != null && !(analysisContextView is AnalysisForm))
            {
                TopParent.SwitchView(analysisContextView);
            }
            else
            {
                ShowApplicationSelection();
            }
        }

        bool IsApplicationContext()
        {
            return analysisContextView is ApplicationForm;
        }

        bool GetSkipSelection()
        {
            // Selection is skipped for an ImportForm with AutoAnalysis set, or for any constructed
            // PluginHolderForm<T>; every other view keeps it.
            if (analysisContextView == null)
            {
                return false;
            }

            if (analysisContextView is ImportForm)
            {
                return (analysisContextView as ImportForm).AutoAnalysis;
            }

            var viewType = analysisContextView.GetType();
            if (viewType.IsGenericType && viewType.GetGenericTypeDefinition() == typeof (PluginHolderForm<>))
            {
                return true;
            }

            return false;
        }

        void OnApplicationSelection()
        {
            if (applicationView != null)
            {
                // Analyze needs at least one selected application and an available license server.
                btnAnalyze.Enabled = applicationView.GetSelectedApplications().Any() && TopParent.IsLicenseServerAvailable;
            }
        }

        void AnalysisForm_Load(object sender, EventArgs e)
        {
            // Initial state depends only on the license server; selection is checked once the
            // picker is shown.
            btnAnalyze.Enabled = TopParent.IsLicenseServerAvailable;
        }

        public void SetAnalysisTargetInfo(AnalysisTargetInfo customAnalysisTargetInfo)
        {
            // Takes effect on the next Activated call, which then clears it.
            _customAnalysisTargetInfo = customAnalysisTargetInfo;
        }
    }

}
