/*
 * Packages a RegexProcessor, or its zone-aware variant when isZoneNeed is true, inside a
 * NonSQLDataGenerator over the given file retriever, and registers that generator with the rule.
 */
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Common.RuleModules
{
    public class RegexRule<TFile> : ProcessedRule where TFile : CaptureFile
    {
        private readonly NonSQLDataGenerator<TFile> _nonSqlDataGenerator;

        /// <summary>
        /// PreFilter, PostFilter and GetZones only forward to the generator created in the
        /// constructor, so subclasses can set them in their own constructor body after the base
        /// constructor has run.
        /// </summary>
        protected List<string> PreFilter
        {
            set { _nonSqlDataGenerator.PreFilter = value; }
        }

        protected System.Predicate<TFile> PostFilter
        {
            set { _nonSqlDataGenerator.PostFilter = value; }
        }

        protected System.Func<Transaction, IReportDataGenerator, string> GetZones
        {
            get { return _nonSqlDataGenerator.GetZones; }
            set { _nonSqlDataGenerator.GetZones = value; }
        }

        public RegexRule(RuleGroup ruleGroup, IFileRetriever<TFile> fileRetriever, string regExpression, bool isZoneNeed = false)
            : this(ruleGroup, fileRetriever, new List<string> { regExpression }, isZoneNeed)
        {
        }

        public RegexRule(RuleGroup ruleGroup, IFileRetriever<TFile> fileRetriever, IEnumerable<string> regExpression, bool isZoneNeed = false) : base(ruleGroup)
        {
            _nonSqlDataGenerator = new NonSQLDataGenerator<TFile>(fileRetriever);
            _nonSqlDataGenerator.AddProcessor(isZoneNeed ? new RegexProcessorWithZones(regExpression) : new RegexProcessor(regExpression));
            AddGenerator(_nonSqlDataGenerator);
        }
    }
}
