/*
 * Drives the solution configuration wizard by choosing the page sequence for the mode it was
 * opened in and then rebuilding that sequence as the user moves through it. Each constructor first
 * creates the shared ConfigurationData and the doer, then stores the incoming config and builds
 * the default pages. OnNext and OnBack look at the type of the current page and at the flow value
 * held in the data. From there they either defer to the base controller or swap the remaining
 * pages for source-platform pages, target-platform pages or a single progress page. When the host
 * form closes, platforms that are not in the database are dropped from the solution.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using BriveTor.ASM.Common.Extensions;
using Action = System.Action;

namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    public class ConfigurationController : WizardControllerBase
    {
        protected ISolutionTemplate _solution;

        public event Action OnWizardFinished;
        private ConfigurationWizardMode _mode;

        public ConfigurationData Data { get { return (ConfigurationData)_data; } }

        /// <summary>
        /// The flow lives in the shared data rather than in the controller, so pages reading Data
        /// see the same value.
        /// </summary>
        public WizardFlowType Flow { get { return Data.WizardFlowType; } set { Data.WizardFlowType = value; } }
        public string SolutionId { get { return _solution.Id; } }
        public string SolutionName { get { return _solution.Name; } }
        public SolutionConfig SolutionConfig { get { return Data.SolutionConfig; } }
        public SolutionPlatform ActivePlatform { get { return Data.ActivePlatform; } }

        public ConfigurationController(
            ConfigurationWizard host,
            ISolutionTemplate solution,
            SolutionConfig solutionConfig,
            ConfigurationWizardMode wizardMode)
            : base(host, WebServiceFactory.WebServicesBaseUrl)
        {
            // This runs before Data is touched because Data casts _data, which stays null until
            // BaseInitialize assigns it.
            BaseInitialize(host, solution, wizardMode);

            Data.SolutionConfig = solutionConfig;

            // Pages are built last because AddDefaultPages sets Flow through Data, which needs the
            // data object to exist.
            Initialise();
        }

        public ConfigurationController(
            IWizardHostBase host,
            ISolutionTemplate solution,
            SolutionConfig solutionConfig,
            SolutionPlatform solutionPlatform,
            ConfigurationWizardMode wizardMode)
            : base(host, WebServiceFactory.WebServicesBaseUrl)
        {
            BaseInitialize(host, solution, wizardMode);

            Data.SolutionConfig = solutionConfig;
            // Unlike the other constructor, this one accepts any host and starts with a given
            // active platform, so pages that edit a platform have something to work on.
            Data.ActivePlatform = solutionPlatform;
            
            Initialise();
        }

        #region initialization

        private void BaseInitialize(IWizardHostBase host, ISolutionTemplate solution, ConfigurationWizardMode wizardMode)
        {
            _wizardHost = host;
            _mode = wizardMode;
            _solution = solution;
            ConfigurationData data = new ConfigurationData(solution);
            _data = data;
            _dataDoer = new ConfigurationDoer(data);
        }

        public override void Initialise()
        {
            AddDefaultPages();
            base.Initialise();
        }

        public override void OnBack()
        {
            // From the first platform page, Back skips the normal sequence and returns to the
            // platform list when the solution already has current platforms, or to the name page
            // when it has none.
            if (GetCurrentPage() is XenVersionSelectionPage || GetCurrentPage() is OSVersionSelectionPage)
            {
                if (Data.SolutionConfig.CurrentPlatforms.Any())
                {
                    // Back to "Xen or Desktop OS selection"
                    Flow = WizardFlowType.Normal;
                    AddReturnToTheSolutionConfigPage();
                }
                else
                {
                    // Back to "Please enter name of the solution.."
                    Flow = WizardFlowType.Normal;
                    AddReturnToTheSolutionNamePage();
                }

            }
            else
            {
                // Default
                base.OnBack();
            }
        }

        public override void OnNext()
        {
            if (GetCurrentPage() is EditSolutionNamePage)
            {
                if (Flow == WizardFlowType.AddCurrentPlatform || Flow == WizardFlowType.EditCurrentPlatform)
                {
                    // Moves the index onto the version page before the base OnNext runs.
                    _currentPageIndex = 1; //2nd page is XenVersionSelectionPage
                }
                else if (!Data.SolutionConfig.CurrentPlatforms.Any() && Flow == WizardFlowType.Normal)
                {
                    // At this point, _data is not updated with form's value
                    if (base.GetCurrentPage().OnNext())
                    {
                        var data = base.GetCurrentPage().Data;
                        _currentPageIndex = 1; //2nd page is XenVersionSelectionPage
                        base.SetSubsequentPages(GetSourcePlatformPages());
                        // The data taken before the pages were replaced is put back on the page at
                        // index 1.
                        base.GetCurrentPage().Data = data; // Keep the current page
                        base.GetCurrentPage().Activate();
                        // A new platform is created as a source platform (IsTarget false) with a
                        // generated identifier, and the flow is switched to AddCurrentPlatform, so
                        // later steps treat it as an addition.
                        Data.ActivePlatform = new SolutionPlatform { IsTarget = false, Identifier = XenUpgradeUtilities.GenerateSafeGuid() }; // Create new platform by default
                        Data.WizardFlowType = WizardFlowType.AddCurrentPlatform;
                        base.SetNextPage();
                    }
                    // The method returns whether or not the page accepted, so a failed validation
                    // leaves the user on the name page.
                    return;
                }
            }
            else if (GetCurrentPage() is ConfigureSolutionPlatformsPage)
            {
                if (Flow == WizardFlowType.AddCurrentPlatform || Flow == WizardFlowType.EditCurrentPlatform)
                {
                    // The pages after the platform list are replaced based on the flow that page
                    // set, either source pages or target pages, before the base controller moves
                    // on.
                    base.SetSubsequentPages(GetSourcePlatformPages());
                }
                if (Flow == WizardFlowType.EditTargetPlatform)
                {
                    base.SetSubsequentPages(GetTargetPlatformPages());
                }
            }
            else if (GetCurrentPage() is ApplicationSelectionPage)
            {
                // When the wizard was opened only to add a current platform, the normal sequence
                // already ends in a progress page, so the base handles Next.
                if (_mode == ConfigurationWizardMode.AddCurrentPlatform)
                {
                    base.OnNext();
                    return;
                }
                // In every other flow except editing only the current platform, finishing
                // application selection jumps straight to a progress page.
                if (Flow != WizardFlowType.EditCurrentPlatformOnly)
                {
                    AddProgressPage();
                    return;
                }
            }
            else if (GetCurrentPage() is DesktopHostedModelPage && Flow == WizardFlowType.EditTargetPlatform)
            {
                AddProgressPage();
                return;
            }
            base.OnNext();
        }

        protected virtual List<WizardPageBase> GetSourcePlatformPages()
        {
            return new List<WizardPageBase>
            {
                new XenVersionSelectionPage(),
                new ApplicationSelectionPage(_solution)
            };
        }

        private static List<WizardPageBase> GetTargetPlatformPages()
        {
            return new List<WizardPageBase>
            {
                new XenVersionSelectionPage(),
                new DesktopHostedModelPage()
            };
        }

        private void AddReturnToTheSolutionConfigPage()
        {
            // The same steps as AddProgressPage, except that the current page's OnPrevious has to
            // succeed and the index is left at -1 instead of 0 before SetNextPage.
            if (_pages[_currentPageIndex].OnPrevious())
            {
                _currentPageIndex = 1;
                base.SetSubsequentPages(new BindingList<WizardPageBase> { new ProgressPage() });
                _currentPageIndex = 0; // There is always one page at this stage
                base.SetNextPage();
            }
        }

        private void AddReturnToTheSolutionNamePage()
        {
            if (_pages[_currentPageIndex].OnPrevious())
            {
                _currentPageIndex = 1;
                base.SetSubsequentPages(new BindingList<WizardPageBase> { new ProgressPage() });
                _currentPageIndex = -1; // There is always one page at this stage
                base.SetNextPage();
            }
        }

        private void AddProgressPage()
        {
            // The current page must accept Next first, so its data is saved before the remaining
            // pages are replaced by one progress page.
            if (_pages[_currentPageIndex].OnNext())
            {
                // The index is set to 1 while the pages are replaced and to 0 before SetNextPage,
                // which moves the wizard onto the new progress page.
                _currentPageIndex = 1;
                base.SetSubsequentPages(new List<WizardPageBase> { new ProgressPage() });
                _currentPageIndex = 0; // There is always one page at this stage
                base.SetNextPage();
            }
        }

        public void AddDefaultPages()
        {
            List<WizardPageBase> pages = new List<WizardPageBase>();

            // The mode holds one value, so at most one branch below adds pages, and a mode that
            // matches none of them leaves the list empty.
            if (_mode == ConfigurationWizardMode.EditSolution || _mode == ConfigurationWizardMode.CreateSolution)
            {
                pages.Add(_mode == ConfigurationWizardMode.CreateSolution
                    ? new EditSolutionNamePage(Strings.CreateSolution)
                    : new EditSolutionNamePage(Strings.EditSolution));

                pages.Add(new ConfigureSolutionPlatformsPage());
                pages.Add(new ProgressPage());
            }
            if (_mode == ConfigurationWizardMode.EditTargetPlatform)
            {
                // Target editing uses the version page and the hosted-model page followed by a
                // progress page, and the flow is marked as editing the target only.
                pages.AddRange(GetTargetPlatformPages().Union(new[] { new ProgressPage() }));
                Flow = WizardFlowType.EditTargetPlatformOnly;
            }
            if (_mode == ConfigurationWizardMode.EditCurrentPlatform)
            {
                pages.AddRange(GetSourcePlatformPages().Union(new[] { new ProgressPage() }));
                Flow = WizardFlowType.EditCurrentPlatformOnly;
            }
            if (_mode == ConfigurationWizardMode.AddCurrentPlatform)
            {
                pages.AddRange(GetSourcePlatformPages().Union(new[] { new ProgressPage() }));
                Flow = WizardFlowType.AddCurrentPlatform;
            }
            
            base.SetSubsequentPages(pages);
        }
        #endregion

        /// <summary>
        /// The base handling runs first, then every current platform whose DoesExistInDb is false
        /// is removed, so platforms that were never stored do not stay in the solution.
        /// </summary>
        public override void HostFormClosing(System.Windows.Forms.FormClosingEventArgs formClosingEventArgs)
        {
            // Call base
            base.HostFormClosing(formClosingEventArgs);

            SolutionConfig.CurrentPlatforms.RemoveAll(x => !x.DoesExistInDb);
        }
    }
}
