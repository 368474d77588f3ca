using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common.WizardFramework.Interfaces;
using Xunit;

namespace LanroNia.Tests.Common
{
    // The wizards (configuration wizard, first run, export) are pages in a host driven by a WizardControllerBase:
    // Next and Back move through the pages, carrying the data forward; Next on the last page runs the data doer.
    public class WizardFrameworkTests
    {
        class Page : WizardPageBase
        {
            public bool AllowNext = true;
            public int Activations;

            public Page(string name) : base(name, name + " page", "Help", default(UIHelper.HelpMapping)) { }

            public override bool OnNext() { return AllowNext; }

            public override void Activate()
            {
                Activations++;
                base.Activate();
            }
        }

        class Doer : IDataDoer
        {
            public bool Ran;
            public ManualResetEvent Proceed = new ManualResetEvent(true);
            public bool ValidateData() { return true; }
            public bool PreRun() { return true; }
            public void Run()
            {
                Proceed.WaitOne();
                Ran = true;
                WizardControllerBase.exitEvent.Set();
            }
            public string Message { get; set; }
            public string MessageDetails { get; set; }
            public STATE State { get; set; }
            public int NumberOfTasks { get { return 1; } }
        }

        class Controller : WizardControllerBase
        {
            public Controller(IWizardHostBase host, IEnumerable<WizardPageBase> pages, IDataDoer doer) : base(host, "http://localhost/LanroNia")
            {
                host.WizardController = this;
                _dataDoer = doer;
                SetSubsequentPages(pages);
            }
        }

        [Fact]
        public void NextAndBackMoveThroughThePages()
        {
            Page first = new Page("First"), second = new Page("Second"), third = new Page("Third");
            WizardHost host = new WizardHost();
            Controller wizard = new Controller(host, new WizardPageBase[] { first, second, third }, new Doer());

            wizard.Initialise();
            Assert.Same(first, wizard.GetCurrentPage());
            Assert.True(wizard.IsFirstPage());

            first.Data = "entered on the first page";
            wizard.OnNext();
            Assert.Same(second, wizard.GetCurrentPage());
            Assert.Equal("entered on the first page", second.Data);
            Assert.True(second.Visible && !first.Visible);

            wizard.OnNext();
            Assert.True(wizard.IsLastPage());

            wizard.OnBack();
            wizard.OnBack();
            Assert.Same(first, wizard.GetCurrentPage());
            Assert.Equal(2, first.Activations);

            wizard.OnBack();
            Assert.Same(first, wizard.GetCurrentPage());
        }

        [Fact]
        public void PageThatRefusesNextKeepsTheWizardOnIt()
        {
            Page first = new Page("First") { AllowNext = false }, second = new Page("Second");
            Controller wizard = new Controller(new WizardHost(), new WizardPageBase[] { first, second }, new Doer { Message = "" });
            wizard.Initialise();

            wizard.OnNext();

            Assert.Same(first, wizard.GetCurrentPage());
            Assert.Equal(0, second.Activations);
        }

        [Fact]
        public void NextOnTheLastPageRunsTheDataDoer()
        {
            Page only = new Page("Only");
            Doer doer = new Doer { Proceed = new ManualResetEvent(false) };
            Controller wizard = new Controller(new WizardHost(), new WizardPageBase[] { only }, doer);
            wizard.Initialise();
            WizardControllerBase.exitEvent.Reset();

            // the doer runs beside the screen: Next returns while the doer still waits (a held screen is let go after 10 s)
            using (new Timer(state => doer.Proceed.Set(), null, 10000, Timeout.Infinite))
            {
                Stopwatch watch = Stopwatch.StartNew();
                wizard.OnNext();
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(5));
            }
            doer.Proceed.Set();

            Assert.True(WizardControllerBase.exitEvent.WaitOne(10000));
            Assert.True(doer.Ran);
            Assert.Same(only, wizard.GetCurrentPage());
        }
    }
}
