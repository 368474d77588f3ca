/*
 * Represents one solution: its name, identifier and description, the source platforms, a single
 * target platform, and an optional provider that produces analysis data for it. The template,
 * provider, validity flag and removed platforms are excluded from XML serialization.
 * RestoreFromSettings builds a bare instance from a settings dictionary, and Clone produces a copy
 * with cloned platforms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Extensions.Analysis;
using BriveTor.ASM.Common.ViewModel;

namespace BriveTor.ASM.Solutions.XenUpgrade.Common
{
    [Serializable]
    public class SolutionConfig : ModelBase, ISolution, ICloneable
    {
        public string Name { get; set; }
        public string Identifier { get; set; }
        public string Description { get; set; }

        [XmlIgnore]
        public bool IsValid
        {
            get
            {
                // All returns true for an empty list, so a solution with no current platforms is
                // valid as long as it has a valid target.
                return CurrentPlatforms.All(x => x.IsValid) && TargetPlatform != null && TargetPlatform.IsValid;
            }
        }

        [XmlIgnore]
        public string TemplateName { get { return SolutionTemplate.Name; } }

        [XmlIgnore]
        public string TemplateId{ get { return SolutionTemplate.Id; } }

        [XmlIgnore]
        public ISolutionTemplate SolutionTemplate { get; set; }

        public bool LatestAnalyzedState { get; private set; }

        public List<SolutionPlatform> CurrentPlatforms { get; set; }

        /// <summary>
        /// The setter replaces the list contents with the one value, even null, so the list never
        /// holds more than one item and SingleOrDefault never throws.
        /// </summary>
        public SolutionPlatform TargetPlatform
        {
            get
            {
                return _targetPlatforms.SingleOrDefault();
            }
            set
            {
                _targetPlatforms.Clear();
                _targetPlatforms.Add(value);
            }
        }

        private List<SolutionPlatform> _targetPlatforms;

        private IAnalysisDataProvider analysisDataProvider; 

        [XmlIgnore]
        public IAnalysisDataProvider AnalysisDataProvider
        {
            get { return analysisDataProvider; }
        }

        [XmlIgnore]
        public List<SolutionPlatform> RemovedPlatforms { get; set; }

        public SolutionConfig()
        {
            CurrentPlatforms = new List<SolutionPlatform>();
            _targetPlatforms = new List<SolutionPlatform>();
            RemovedPlatforms = new List<SolutionPlatform>();
        }

        public SolutionConfig(IAnalysisDataProvider analysisDataProvider) : this()
        {
            this.analysisDataProvider = analysisDataProvider;
        }

        public AnalysisData GetAnalysisData()
        {
            if (analysisDataProvider == null)
            {
                return null;
            }

            // Expects a non-null result from the provider; its Analyzed flag is kept in
            // LatestAnalyzedState.
            var data = analysisDataProvider.GetAnalysisData(this);
            LatestAnalyzedState = data.Analyzed;

            return data;
        }

        public List<int> GetSelectionScope()
        {
            // Example: platforms with applications {1,2} and {2,3} give {1,2,3}; each platform's
            // Applications must be non-null.
            return CurrentPlatforms.SelectMany(x => x.Applications).Distinct().ToList();
        }

        public static SolutionConfig RestoreFromSettings(Dictionary<string, string> settings, IAnalysisDataProvider analysisDataProvider = null)
        {
            const string solutionIdSetting = "Solution.Id";
            const string solutionNameSetting = "Solution.Name";

            SolutionConfig solution = null;

            // Returns null unless ListHelper.CheckKeys accepts both the id and name entries with
            // the non-empty test.
            if (ListHelper.CheckKeys(settings, s => !string.IsNullOrEmpty(s),  solutionIdSetting, solutionNameSetting))
            {
                solution = new SolutionConfig(analysisDataProvider);
                solution.Identifier = settings[solutionIdSetting];
                solution.Name = settings[solutionNameSetting];
                // The description key is read with the indexer but is not part of the check, so it
                // must be present; platforms and template are left unset here.
                solution.Description = settings[Constants.SolutionDescription];
            }
            return solution;
        }

        public object Clone()
        {
            var clone = new SolutionConfig(analysisDataProvider);
            clone.Name = Name;
            clone.Description = Description;
            clone.Identifier = Identifier;
            clone.SolutionTemplate = SolutionTemplate;
            // Platforms are cloned one by one, while the template and provider are shared;
            // RemovedPlatforms and LatestAnalyzedState are not copied, leaving an empty list and
            // false.
            clone.CurrentPlatforms = new List<SolutionPlatform>(CurrentPlatforms.Select(p => (SolutionPlatform)p.SmartClone(false, true)));
            if (TargetPlatform != null)
            {
                clone.TargetPlatform = (SolutionPlatform)TargetPlatform.SmartClone(false, true);
            }

            return clone;
        }
    }
}
