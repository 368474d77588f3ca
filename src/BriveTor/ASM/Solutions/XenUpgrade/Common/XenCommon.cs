using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Reporting;

namespace BriveTor.ASM.Solutions.XenUpgrade.Common
{
    /// <summary>
    /// The Xen solution template that the client's solutions (XenClientCommon) and the server's (XenServerCommon)
    /// derive from: the XenDesktop 7 Upgrade template unless a derived one names itself otherwise.
    /// </summary>
    public abstract class XenCommon : ISolutionTemplate
    {
        /// <summary>
        /// Derived templates may replace Name and Description; Id can only be set here or in a
        /// derived class.
        /// </summary>
        protected XenCommon()
        {
            Id = Constants.XenSolutionId;
            Name = Constants.XenUpgradeSolutionName;
            Description = Constants.XenUpgradeSolutionDescription;
        }

        #region ISolutionTemplate

        public string Id { get; protected set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string TitleDescription { get; set; }

        public abstract bool Enable { get; }
        public abstract ReadOnlyCollection<ISolution> Solutions { get; }

        public IAnalysisDataProvider AnalysisDataPovider { get; protected set; }

        /// <summary>
        /// No holder unless a derived template overrides this; the other virtual members below do
        /// nothing by default.
        /// </summary>
        public virtual IPluginHolder Holder
        {
            get { return null; }
        }

        public virtual void Activate()
        {
        }

        public virtual void Instantiate(IPluginHolder form)
        {
        }

        public virtual void PopulateMenu(IMenu menu)
        {
        }

        /// <summary>
        /// Null by default, meaning that no solution was created.
        /// </summary>
        public virtual ISolution Create(Form owner)
        {
            return null;
        }

        public virtual void Edit(ISolution solution)
        {
        }

        public virtual void Delete(ISolution solution)
        {
        }

        public virtual void AddSolution(ISolution solution)
        {
        }

        public virtual void DeleteSolution(ISolution solution)
        {
        }

        public abstract void SaveSelection(List<int> selection, ISolution forSolution);
        public abstract List<int> GetSelection(ISolution targetSolution);
        public abstract List<CoreReportData> GetReportsData(ISolution forSolution);

        /// <summary>
        /// Every Xen template shows the XenDesktop 7 icon.
        /// </summary>
        public Image GetIcon()
        {
            return Images.XenDesktop7_16;
        }

        public event EventHandler Config;
        public event EventHandler Activated;

        #endregion

        /// <summary>
        /// Raised only when something is subscribed, with the template itself as the sender.
        /// </summary>
        protected void OnConfig()
        {
            if (Config != null)
            {
                Config(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Same pattern for Activated.
        /// </summary>
        protected void OnActivated()
        {
            if (Activated != null)
            {
                Activated(this, EventArgs.Empty);
            }
        }
    }
}
