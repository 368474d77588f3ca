/*
 * A rule whose cells come from a list of data generators. ProcessApplications stores the
 * transaction and report, then Process runs each generator in the order added and pools their
 * per-application data into one ReportData. It then writes one cell per application entry to the
 * report, under the parent group's identifier and this rule's identifier, rated with this rule's
 * RAG.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules.Auxiliary;

namespace BriveTor.ASM.Common.RuleModules
{
    public class ProcessedRule : RulePropertiesImplementation
    {
        #region variables
        protected Transaction _transaction;
        protected IReportDataGenerator _report;
        protected readonly List<DataGeneratorBase> _generators = new List<DataGeneratorBase>();

        #endregion


        public ProcessedRule(RuleGroup ruleGroup)
            : base(ruleGroup)
        { }

        #region IRule
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // GenerateData and ToReport read these fields, so they are assigned before Process
            // runs.
            _transaction = tran;
            _report = caller;
            this.Process();
        }
        #endregion IRule

        #region public Data Gesteneration/Processing
        public void AddGenerator(DataGeneratorBase generator)
        {
            _generators.Add(generator);
        }

        public void ClearGenerators()
        {
            _generators.Clear();
        }
        #endregion public Data Gesteneration/Processing

        protected void Process()
        {
            var data = GenerateData();

            ToReport(data);
        }

        #region private Data Gesteneration/Processing
        private ReportData<Microcell> GenerateData()
        {
            var data = new ReportData<Microcell>();

            foreach (var generator in _generators)
            {
                var d = generator.Generate(_transaction, _report);

                // Each generator's output is re-added application by application, so several
                // generators can feed the same rule's data.
                foreach (var report in d)
                {
                    data.AddDataForApplication(report.ApplicationId, report.Data);
                }
            }

            return data;
        }

        private void ToReport(ReportData<Microcell> data)
        {
            foreach (var report in data)
            {
                // A fresh cell per entry keeps microcells of different applications apart.
                var cell = new Cell() { RAG = this.rag };
                foreach (var microcell in report.Data)
                {
                    cell.Add(microcell);
                }

                _report.SetCell(_transaction, report.ApplicationId
                    , this.Parent.Identifier, this.Identifier, cell);

            }
        }

        [Obsolete]
        private static Microcell DictionaryToMicrocell(Dictionary<string, string> record)
        {
            CellFields cellstruct = new CellFields();
            foreach(string key in record.Keys)
                cellstruct.Add(key);

            Microcell mc = new Microcell(cellstruct);


            foreach (KeyValuePair<string, string> kvp in record)
                mc[kvp.Key] = kvp.Value;

            return mc;
        }

        #endregion private Data Gesteneration/Processing
    }
}
