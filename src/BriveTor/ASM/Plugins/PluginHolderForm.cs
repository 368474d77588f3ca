/*
 * Hosts one plugin solution template inside the main window and connects it to the host's views.
 * It subscribes to the template's Config and Activated events, shows a loading picture while the
 * template activates, and passes report and analysis requests on to ASMParent. Activated shows the
 * picture and calls Solution.Activate, and the template's Activated event then hides the picture
 * again. Analyze stores a target description and sets AnalysisRequested before switching to the
 * analysis view, and GetAnalysisContext returns that stored description. Solution must be set
 * before SetTitles runs, because SetTitles reads the template.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Extensions.Controls;
using BriveTor.ASM.Plugins;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Applications;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.Extensions.Analysis;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Plugins
{
    public class PluginHolderForm<T> : BaseForm, IAnalysisContext, IPluginHolder where T : class, ISolutionTemplate
    {
        private T _solution;
        private AnalysisTargetInfo _analysisContext;

        private PictureBox _progressPicture;

        ISolutionTemplate IPluginHolder.SolutionTemplate
        {
            get => _solution;
            set
            {
                // Requires an exact runtime type match, so an instance of a subclass of T is
                // rejected even though the cast would succeed.
                if (value.GetType() == typeof(T))
                {
                    Solution = (T) value;
                }
                else
                {
                    throw new ArgumentException("Solution should have {0} type", typeof(T).ToString());
                }
            }
        }
        public T Solution
        {
            get
            {
                return _solution;
            }
            set
            {
                // Unhooks the old template first so it no longer raises events into this form.
                // Assigning null passes this check but then throws on the subscriptions below.
                if (_solution != null)
                {
                    _solution.Config -= SolutionOnConfig;
                    _solution.Activated -= SolutionOnActivated;
                }
                
                _solution = value;

                _solution.Config += SolutionOnConfig;
                _solution.Activated += SolutionOnActivated;
            }
        }
        public bool IsActive
        {
            // True only when the host's current view has exactly this constructed type, so a
            // holder built for a different T does not count as active.
            get { return ASMParent.CurrentView.GetType() == this.GetType(); }
        }

        private void SolutionOnConfig(object sender, EventArgs eventArgs)
        {
            // Does nothing unless the host reports imported applications that match the predicate,
            // which excludes web applications.
            if (!ASMParent.AreApplicationsImported(a => a.SourceCategory != SourceCategoryEnum.WebApplication))
            {
                return;
            }

            // Without a template, the dialog lists every discovered plugin; otherwise it lists
            // only this holder's template. In both cases it also receives all solutions of the
            // listed templates.
            var solutions = Solution == null ? PluginDispatcher.GetSolutions().ToList() : new List<ISolutionTemplate> {Solution};
            new SolutionsForm(solutions, solutions.SelectMany(t => t.Solutions)){StartPosition = FormStartPosition.CenterParent, TopLevel = true}.ShowDialog(Parent);
        }

        private ASMParent ASMParent
        {
            // Prefers the containing form. When the form has no parent form, it falls back to the
            // one open ASMParent, and Single throws if there are none or more than one.
            get { return (ASMParent)ParentForm ?? System.Windows.Forms.Application.OpenForms.OfType<ASMParent>().Single(); }
        }

        public PluginHolderForm() : base(HelpMapping.Solutions)
        {
            // Hidden until ShowProgress is called; OnResize keeps it centred on the form.
            _progressPicture = new PictureBox
            {
                Image = Images.loading48,
                Parent = this,
                Dock = DockStyle.None
            };
            _progressPicture.Visible = false;
            this.Controls.Add(_progressPicture);
        }

        protected override void SetTitles()
        {
            Title = _solution.Name;
            SubTitle = _solution.TitleDescription;
        }

        public UserControl PluginHolder { get; set; }

        public void SwitchForm(Type formType)
        {
            this.ASMParent.SwitchView(formType, false);
        }

        public void ShowReport(ISolution solution)
        {
            var report = ASMParent.GetView(typeof(ReportViewer), false) as ReportViewer;
            // Opens only the first report of the solution; First throws if the template returns no
            // report data for it.
            report.GetReport(solution.SolutionTemplate.GetReportsData(solution).First(), OpenOperation.OPEN, null, null);
            this.ASMParent.SwitchView(report);
        }

        public void RefreshSideMenu()
        {
            ASMParent.RefreshSideMenu();
        }

        public void Analyze(ISolution solution)
        {
            var analysisData = solution.GetAnalysisData();
            var analysisContext = new AnalysisTargetInfo
            {
                ModuleTargetInfos = analysisData.Data
            };

            // An already analysed solution is analysed again only after the user answers Yes, and
            // then ForceReanalysis is set.
            if (analysisData.Analyzed)
            {
                var solutionName = solution.Name;
                var message = string.Format("{0} is up to date. Do you want to force re-analysis?", solutionName);
                var dialogResult = MessageBox.Show(message, "Up to date", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult != DialogResult.Yes)
                {
                    return;
                }
                analysisContext.ForceReanalysis = true; 
            }

            // Both values are stored before the view switch; GetAnalysisContext and
            // AnalysisRequested expose them.
            _analysisContext = analysisContext;
            AnalysisRequested = true;
            // Registers the solution's first report data under its identifier before the analysis
            // view opens.
            ReportHelper.AddUnknownTypeReport(solution.Identifier, solution.SolutionTemplate.GetReportsData(solution).First());
            TopParent.SwitchView(typeof(AnalysisForm), false);
        }

        public override void Activated()
        {
            base.Activated();

            if (Solution != null)
            {
                // The picture is shown before Activate, so the template's Activated event, which
                // calls HideProgress, always runs after the picture is up.
                ShowProgress();
                Solution.Activate();
            }
        }

        public void SolutionOnActivated(object sender, EventArgs args)
        {
            HideProgress();
        }

        public AnalysisTargetInfo GetAnalysisContext()
        {
            return _analysisContext;
        }

        public bool AnalysisRequested { get; set; }

        public IApplicationSelection IApplicationSelection
        {
            get
            {
                // A new short-form application form is built on every read; callers do not get a
                // shared instance.
                return new ApplicationForm
                {
                    HideHeader = true,
                    ButtonStrip = false,
                    IsShortForm = true
                };
            }
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);

            // OnResize can run while the base class is being constructed, before the picture field
            // is assigned.
            if (_progressPicture == null)
            {
                return;
            }

            // Centres the picture. For example, a 600x400 form and a 100x50 picture give Top
            // (400-50)/2=175 and Left (600-100)/2=250.
            _progressPicture.Top = (Height - _progressPicture.Height) / 2;
            _progressPicture.Left = (Width - _progressPicture.Width) / 2;
        }

        public void ShowProgress()
        {
            // Hides every control, including the picture itself, which is then shown on its own.
            foreach (Control control in Controls)
            {
                control.Hide();
            }

            _progressPicture.Show();
        }

        public void HideProgress()
        {
            // Layout is suspended while many controls become visible, then performed once by
            // ResumeLayout(true).
            SuspendLayout();

            _progressPicture.Hide();
            foreach (Control control in Controls)
                if (control != _progressPicture)
                {
                    control.Show();
                }

            ResumeLayout(true);
        }
    }
}
