/*
 * Produces per-application microcell report data from captured files rather than SQL rows.
 * Generate stores the transaction and caller, asks the file retriever for files matching the
 * caller's application IDs and the PreFilter conditions joined with And, and narrows them with
 * PostFilter. It then runs every registered processor over every file. Processors that implement
 * INeedZones get a zones string fetched once per run through GetZones, so processors must be added
 * before Generate is called.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Linq;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules.Auxiliary;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules.spt;

namespace BriveTor.ASM.Common.RuleModules
{
    public class NonSQLDataGenerator<TFile> : DataGeneratorBase where TFile : CaptureFile
    {
        #region properties
        /// <summary>
        /// Invoked only when at least one registered processor implements INeedZones, so it may
        /// stay unset otherwise.
        /// </summary>
        public Func<Transaction, IReportDataGenerator, string> GetZones { get; set; }

        protected List<IProcessor> _processors = new List<IProcessor>();
        protected IFileRetriever<TFile> _fileRetriever;

        /// <summary>
        /// Defaults to accepting every file; it is applied to each retrieved file as the results
        /// are enumerated.
        /// </summary>
        public Predicate<TFile> PostFilter = (a => { return true; });
        public List<string> PreFilter = new List<string>();
        #endregion properties


        #region CTOR
        public NonSQLDataGenerator(IFileRetriever<TFile> fileRetriver)
        {
            _fileRetriever = fileRetriver;
        }
        #endregion CTOR

        public void AddProcessor(IProcessor processor)
        {
            _processors.Add(processor);
        }

        public void ClearProcessors()
        {
            _processors.Clear();
        }

        #region Overridden
        public override ReportData<Microcell> Generate(Transaction transaction, IReportDataGenerator caller)
        {
            // Both fields must be set before RetrieveFiles, which reads them.
            _transaction = transaction;
            _report = caller;

            //Retrieve files
            IEnumerable<TFile> filesToProcess = RetrieveFiles();
            ReportData<Microcell> result = ProcessFiles(filesToProcess);

            return result;
        }

        protected virtual ReportData<Microcell> ProcessFiles(IEnumerable<TFile> filesToProcess)
        {
            ReportData<Microcell> result = new ReportData<Microcell>();

            var zones = "";
            if (_processors.OfType<INeedZones>().Any())
            {
                zones = GetZones(_transaction, _report);
            }

            int app_currWebsite;
            foreach (var file in filesToProcess)
            {
                //Execute processors
                app_currWebsite = int.Parse(file.AppID);

                foreach (IProcessor fprocessor in _processors)
                {
                    if (fprocessor is INeedZones)
                    {
                        (fprocessor as INeedZones).Zones = zones;
                    }
                    // Called once per processor per file, so 2 files and 3 processors give 6
                    // additions to the result.
                    result.AddDataForApplication(app_currWebsite, fprocessor.ProcessMicrocell(file).ToList());
                }


            }

            return result;
        }

        #region Retrieve Files
        private IEnumerable<TFile> RetrieveFiles()
        {
            var filesToProcess =
                from f in _fileRetriever.Retrieve(_transaction, _report.ApplicationIDs, PreFilter, spt.SqlFilterCondition.And)
                where PostFilter(f)
                select f;

            return filesToProcess;
        }

        #endregion

        #endregion Overridden
    }
}
