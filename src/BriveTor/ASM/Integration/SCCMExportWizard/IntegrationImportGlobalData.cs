/*
 * Serializable bag of settings passed between the wizard pages and IntegrationImportDataDoer. It
 * holds the mode, the import source, AD and SCCM credentials, the SCCM Collector, selected AD OUs,
 * file paths, the upload delegate and the task rows for the summary page. Pages fill it in, and
 * the data doer reads it when Run executes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.WizardFramework.Interfaces;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common;
using  Infragistics.Win.UltraWinGrid;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    [Serializable()]
    public sealed class IntegrationImportGlobalData
    {
        /// <summary>
        /// Starts at the enum's zero value until a page assigns a mode; the data doer and the pages
        /// branch on External versus Embedded.
        /// </summary>
        private WizardMode _wizardmode = new WizardMode();

        public WizardMode Wizardmode { get { return _wizardmode; } set { _wizardmode = value; } }

        
        /// <summary>
        /// Public backing fields for the AD properties below; they start empty rather than null.
        /// </summary>
        public string _addomaincontroller = "";
        public string _adusername = "";
        public string _adpassword = "";

        
        /// <summary>
        /// Backing fields for the SCCM properties; they are also public, so callers may use either
        /// the field or the property.
        /// </summary>
        public string _sccmserver = "";
        public string _sccmsite = "";
        public string _sccmusername = "";
        public string _sccmpassword = "";

        /// <summary>
        /// Backing fields for ExportToolGenTime and IntegrationImportTime, both kept as text.
        /// </summary>
        public string _exporttoolgentime = "";
        public string _integrationimporttime = "";

        /// <summary>
        /// Starts as None, for which the data doer's Run does nothing.
        /// </summary>
        private ImportSources _importsource = ImportSources.None;
        /// <summary>
        /// Each entry becomes one row on the summary page, in list order.
        /// </summary>
        public List<ImportTaskInformation> ImportTasksInfo = new List<ImportTaskInformation>();

        /// <summary>
        /// Starts empty and non-null, so ExportADData uses the OU-restricted Collect overload
        /// unless null is assigned.
        /// </summary>
        private Dictionary<string, bool> _selectedadous = new Dictionary<string, bool>();

        /// <summary>
        /// Receives the upload key, the open stream rewound to its start and the two progress
        /// callbacks; when it is null the data doer skips uploading.
        /// </summary>
        internal IntegrationImportWizardEx.UploadExtractedData OnUploadExtractedData { get; set; }

        /// <summary>
        /// Get / set the Active directory domain controller to use during collection.
        /// </summary>
        public string ADDomainController
        {
            get
            {
                return _addomaincontroller;
            }
            set
            {
                _addomaincontroller = value;
            }
        }


        /// <summary>
        /// Get / set the Active directory username to use during collection.
        /// </summary>
        public string ADUsername
        {
            get
            {
                return _adusername;
            }
            set
            {
                _adusername = value;
            }
        }


        /// <summary>
        /// Get / set the Active directory password to use during collection.
        /// </summary>
        public string ADPassword
        {
            get
            {
                return _adpassword;
            }
            set
            {
                _adpassword = value;
            }
        }


        /// <summary>
        /// Get / Set the Configuration manager server to collect from.
        /// </summary>
        public string SCCMServer
        {
            get
            {
                return _sccmserver;
            }
            set
            {
                _sccmserver = value;
            }
        }


        /// <summary>
        /// Get / Set the Configuration manager site to collect from remotely. 
        /// </summary>
        public string SCCMSite
        {
            get
            {
                return _sccmsite;
            }
            set
            {
                _sccmsite = value;
            }
        }



        /// <summary>
        /// Get / Set the Configuration manager username to use when to logging in to WMI remotely.
        /// </summary>
        public string SCCMUsername
        {
            get
            {
                return _sccmusername;
            }
            set
            {
                _sccmusername = value;
            }
        }

        /// <summary>
        /// Get / Set the Configuration manager password to use when to logging in to WMI remotely.
        /// </summary>
        public string SCCMPassword
        {
            get
            {
                return _sccmpassword;
            }
            set
            {
                _sccmpassword = value;
            }
        }

        public string ExportToolGenTime
        {
            get
            {
                return _exporttoolgentime;
            }
            set
            {
                _exporttoolgentime = value;
            }
        }

        public string IntegrationImportTime
        {
            get
            {
                return _integrationimporttime;
            }
            set
            {
                _integrationimporttime = value;
            }
        }

        public ImportSources ImportSource
        {
            get
            {
                return _importsource;
            }
            set
            {
                _importsource = value;
            }
        }

        public bool SCCMSettingsChanged { get; set; }

        public bool ADSettingsChanged { get; set; }

        public Dictionary<string, bool> SelectedADOUs
        {
            get
            {
                return _selectedadous;
            }
            set
            {
                _selectedadous = value;
            }
        }

        /// <summary>
        /// Read by RunSCCM; the progress page also subscribes to its Callback when it is not null.
        /// </summary>
        public Collector Collector { get; set; }

        /// <summary>
        /// Reset to false by the progress page each time a run ends.
        /// </summary>
        public bool ApplicationsDisplayed { get; set; }

        /// <summary>
        /// Set by the summary page's save dialog. The data doer deletes any existing file at this
        /// path, then moves its temporary file here.
        /// </summary>
        public string ExternalModeSaveFile { get; set; }
        

        /// <summary>
        /// Opened read-only by RunIndirect, so it must name an existing file.
        /// </summary>
        public string IndirectImportFileName { get; set; }

        public UltraGrid ApplicationGrid
        {
            get;
            set;
        }

        public UltraGrid PackagesGrid
        {
            get;
            set;
        }
    }

    /// <summary>
    /// One task row on the summary page: TaskName becomes the title, TaskSummary the text and
    /// EstimatedTime the shown estimate.
    /// </summary>
    public class ImportTaskInformation
    {
        public ImportSources ImportSource
        {
            get;
            set;
        }

        public string TaskName
        {
            get;
            set;
        }

        public string TaskSummary
        {
            get;
            set;
        }

        public TimeSpan EstimatedTime
        {
            get;
            set;
        }
    }
}
