/*
 * Builds one shared SOAP client per ASM web service and keeps every client's URL pointed at a
 * single base address. The static constructor creates all the clients and then tries UpdateURLS,
 * which sets each client's Url to base + class name + ".asmx". Setting WebServicesBaseUrl reruns
 * that step. Reading it falls back to WebServicesOptions.DefaultUrl while no base has been set.
 * The exception helpers turn SOAP faults back into server exceptions via XMLExceptionWrapper, log
 * them under a caller name, and return or throw the result. WSProxy is a remoting proxy that
 * presents itself as a web-client type and forwards each call to a matching method on another
 * object.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Reflection;
using System.Runtime.CompilerServices;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.Interfaces;
using Timer = System.Timers.Timer;
using System.Web.Services.Protocols;
using ASMLicensing = BriveTor.ASM.Common.WebServices.ASMLicensing;

// runtime options go here
namespace BriveTor.ASM
{
    /// <summary>
    /// DefaultUrl must be set before WebServiceFactory is first used. Its static constructor reads
    /// this value once, and with an empty default the base becomes "/", which is no longer treated
    /// as unset, so a later change here is never picked up.
    /// </summary>
    public static class WebServicesOptions
    {
        public static string DefaultUrl = string.Empty;      
    }
}

namespace BriveTor.ASM
{  
    #region WebServiceFactory  
    
    public class WebServiceFactory
    {
        #region MemberVariables
        // Path & file extension of web service
        private const string EXT_WEBSERVICE = "asmx";        
        //** global for webservice calls
        static private readonly BriveTor.ASM.Common.WebServices.ASMAction _asmAction;
        /// <summary>
        /// These clients are readonly and built once in the static constructor. A base URL change
        /// only rewrites their Url, so references already handed out by the properties below stay
        /// current.
        /// </summary>
        static private readonly BriveTor.ASM.Common.WebServices.ASMApplication _asmApplication;
        static private readonly BriveTor.ASM.Common.WebServices.ASMAttribute _asmAttribute;
        static private readonly BriveTor.ASM.Common.WebServices.ASMApplicationGroup _asmApplicationGroup;
        static private readonly BriveTor.ASM.Common.WebServices.ASMAuthoriser _asmAuthoriser;
        static private readonly BriveTor.ASM.Common.WebServices.ASMCompatibilityManagement _asmCompatibilityManagement;
        static private readonly BriveTor.ASM.Common.WebServices.ASMFacility _asmFacility;
        static private readonly BriveTor.ASM.Common.WebServices.ASMFileAnalysis _asmFileAnalysis;
        static private readonly BriveTor.ASM.Common.WebServices.ASMFingerprint _asmFingerprint;
        static private readonly BriveTor.ASM.Common.WebServices.ASMProcessingTask _asmProcessingTask;
        static private readonly BriveTor.ASM.Common.WebServices.ASMProcessingQueue _asmProcessingQueue;
        static private readonly BriveTor.ASM.Common.WebServices.ASMReportExtractor _asmReportExtractor;
        static private readonly BriveTor.ASM.Common.WebServices.ASMRole _asmRole;
        static private readonly BriveTor.ASM.Common.WebServices.ASMRuleModule _asmRuleModule;
        static private readonly BriveTor.ASM.Common.WebServices.ASMRuleVersion _asmRuleVersion;
        static private readonly BriveTor.ASM.Common.WebServices.ASMUser _asmUser;
        static private readonly BriveTor.ASM.Common.WebServices.ASMPlatform _asmPlatform;
        static private readonly BriveTor.ASM.Common.WebServices.ASMLock _asmLock;
        static private readonly BriveTor.ASM.Common.WebServices.ASMLicensing  _asmLicensing;
        static private readonly BriveTor.ASM.Common.WebServices.ASMChart  _asmChart;
        static private readonly BriveTor.ASM.Common.WebServices.ASMApplicationRelationship _asmApplicationRelationship;
        static private readonly BriveTor.ASM.Common.WebServices.ASMReportCustomisation _asmReportCustomisation;
        static private readonly BriveTor.ASM.Common.WebServices.ASMExternDataSource _asmExternDataSource;
        static private readonly BriveTor.ASM.Common.WebServices.ASMConfig _asmConfig;
        static private readonly BriveTor.ASM.Common.WebServices.ASMFile _asmFile;
        static private readonly BriveTor.ASM.Common.WebServices.ASMVMConfiguration _asmVMConfiguration;
        static private readonly BriveTor.ASM.Common.WebServices.ASMDashboard _asmDashboard;
        static private readonly BriveTor.ASM.Common.WebServices.ASMMoe _asmMoe;
        static private readonly BriveTor.ASM.Common.WebServices.ASMSolution _asmSolution;
        // base url of the web services
        static private string _baseurl;

        #endregion MemberVariables

        #region Properties

        public static string WebServicesServer
        {
            get
            {
                Uri uri = new Uri(WebServicesBaseUrl);
                return uri.Host;
            }
        }

        public static string WebServicesBaseUrl
        {
            get
            {
                if (_baseurl == "")
                {
                    _baseurl = WebServicesOptions.DefaultUrl;
                    if (!_baseurl.EndsWith("/"))
                    {
                        _baseurl += "/";
                    }
                }
                return _baseurl;
            }
            set
            {
                // The value is stored and slash-terminated before UpdateURLS runs. If it contains
                // the unconfigured placeholder, the first client throws and the exception reaches
                // the caller with the new value already stored.
                _baseurl = value;
                if (_baseurl != null && !_baseurl.EndsWith("/"))
                {
                    _baseurl += "/";
                }
                UpdateURLS();
            }
        }

        /// <summary>
        /// These getters only return the clients built in the static constructor. The constructor
        /// assigns every field before its guarded URL step, so none of them returns null.
        /// </summary>
        public static BriveTor.ASM.Common.WebServices.ASMPlatform ASMPlatform
        {
            get { return _asmPlatform; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMApplicationGroup ASMApplicationGroup
        {
            get { return _asmApplicationGroup; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMAction ASMAction
        {
            get { return _asmAction; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMApplication ASMApplication
        {
            get { return _asmApplication; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMAttribute ASMAttribute
        {
            get { return _asmAttribute; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMAuthoriser ASMAuthoriser
        {
            get { return _asmAuthoriser; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMCompatibilityManagement ASMCompatibilityManagement
        {
            get { return _asmCompatibilityManagement; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMFacility ASMFacility
        {
            get { return _asmFacility; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMFileAnalysis ASMFileAnalysis
        {
            get { return _asmFileAnalysis; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMFingerprint ASMFingerprint
        {
            get { return _asmFingerprint; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMProcessingTask ASMProcessingTask
        {
            get { return _asmProcessingTask; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMProcessingQueue ASMProcessingQueue
        {
            get { return _asmProcessingQueue; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMReportExtractor ASMReportExtractor
        {
            get { return _asmReportExtractor; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMRole ASMRole
        {
            get { return _asmRole; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMRuleModule ASMRuleModule
        {
            get { return _asmRuleModule; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMRuleVersion ASMRuleVersion
        {
            get { return _asmRuleVersion; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMUser ASMUser
        {
            get { return _asmUser; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMLock ASMLock
        {
            get { return _asmLock; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMDashboard ASMDashboard
        {
            get { return _asmDashboard; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMLicensing ASMLicensing
        {
            get { return _asmLicensing; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMChart ASMChart
        {
            get { return _asmChart; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMApplicationRelationship ASMApplicationRelationship
        {
            get { return _asmApplicationRelationship; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMReportCustomisation ASMReportCustomisation
        {
            get { return _asmReportCustomisation; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMExternDataSource ASMExternDataSource
        {
            get { return _asmExternDataSource; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMMoe ASMMoe
        {
            get { return _asmMoe; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMSolution ASMSolution
        {
            get { return _asmSolution; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMConfig ASMConfig
        {
            get { return _asmConfig; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMFile AsmFile
        {
            get { return _asmFile; }
        }

        public static BriveTor.ASM.Common.WebServices.ASMVMConfiguration ASMVMConfiguration
        {
            get { return _asmVMConfiguration; }
        }

        #endregion Properties

        #region Constructors
        /////////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Initialises instances of each web service
        /// </summary>
        /////////////////////////////////////////////////////////////////////////////////////////////////////////////
        static WebServiceFactory()
        {
            // This must run before UpdateURLS so the getter sees the unset marker and loads
            // WebServicesOptions.DefaultUrl on first use.
            _baseurl = "";

            // All clients must exist before UpdateURLS, because it dereferences each one when
            // reading its type name.
            _asmAction = new ASMAction();
            _asmApplication = new ASMApplication();
            _asmAttribute = new ASMAttribute();
            _asmApplicationGroup = new ASMApplicationGroup();
            _asmApplicationRelationship = new ASMApplicationRelationship();
            _asmAuthoriser = new ASMAuthoriser();
            _asmChart = new ASMChart();
            _asmCompatibilityManagement = new ASMCompatibilityManagement();
            _asmExternDataSource = new ASMExternDataSource();
            _asmFacility = new ASMFacility();
            _asmFileAnalysis = new ASMFileAnalysis();
            _asmFingerprint = new ASMFingerprint();
            _asmLicensing = new ASMLicensing();
            _asmLock = new ASMLock();
            _asmPlatform = new ASMPlatform();
            _asmProcessingTask = new ASMProcessingTask();
            _asmProcessingQueue = new ASMProcessingQueue();
            _asmReportExtractor = new ASMReportExtractor();
            _asmReportCustomisation = new ASMReportCustomisation 
                                      ();
            _asmRole = new ASMRole();
            _asmRuleModule = new ASMRuleModule();
            _asmRuleVersion = new ASMRuleVersion();
            _asmUser = new ASMUser();
            _asmConfig = new ASMConfig();
            _asmFile = new ASMFile();
            _asmVMConfiguration = new ASMVMConfiguration();
            _asmDashboard = new ASMDashboard();
            _asmMoe = new ASMMoe();
            _asmSolution = new ASMSolution();
            
            
            // An exception escaping a static constructor would make the whole type unusable for
            // the rest of the process. So an unconfigured base here is swallowed, and the clients
            // are simply left without URLs.
            try
            {
                UpdateURLS();
            }
            catch
            {
                // Was just a test call, no reason to worry if not correctly configured.
            }
        }
        //*********************************************************
        //  Function: UpdateURLS()
        //  Description: updates base urls of web services
        //*********************************************************
        private static void UpdateURLS()
        {
            // Each call reads WebServicesBaseUrl on its own, so the order is irrelevant. Every
            // client gets the same base followed by its own class name.
            InitWebServiceUrl(_asmAction);
            InitWebServiceUrl(_asmApplication);
            InitWebServiceUrl(_asmAttribute);
            InitWebServiceUrl(_asmApplicationGroup);
            InitWebServiceUrl(_asmApplicationRelationship);
            InitWebServiceUrl(_asmAuthoriser);
            InitWebServiceUrl(_asmChart);
            InitWebServiceUrl(_asmCompatibilityManagement);
            InitWebServiceUrl(_asmExternDataSource);
            InitWebServiceUrl(_asmFileAnalysis);
            InitWebServiceUrl(_asmFacility);
            InitWebServiceUrl(_asmFingerprint);
            InitWebServiceUrl(_asmLicensing);
            InitWebServiceUrl(_asmLock);
            InitWebServiceUrl(_asmPlatform);
            InitWebServiceUrl(_asmProcessingTask);
            InitWebServiceUrl(_asmProcessingQueue);
            InitWebServiceUrl(_asmReportCustomisation);
            InitWebServiceUrl(_asmReportExtractor);
            InitWebServiceUrl(_asmRole);
            InitWebServiceUrl(_asmRuleModule);
            InitWebServiceUrl(_asmRuleVersion);
            InitWebServiceUrl(_asmUser);
            InitWebServiceUrl(_asmConfig);
            InitWebServiceUrl(_asmFile);
            InitWebServiceUrl(_asmVMConfiguration);
            InitWebServiceUrl(_asmDashboard);
            InitWebServiceUrl(_asmMoe);
            InitWebServiceUrl(_asmSolution);
        }
        /////////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Prevent instantiation
        /// </summary>
        /////////////////////////////////////////////////////////////////////////////////////////////////////////////
        private WebServiceFactory()
        {
        }
        #endregion Constructors

        #region Public Methods

        public static void InitWebServiceUrl(SoapHttpClientProtocol ws)
        {
            // The placeholder check is case-insensitive; a base still containing "WebServicesUrl"
            // makes this throw the resource message instead of assigning a URL.
            if (!WebServicesBaseUrl.ToUpper().Contains("WEBSERVICESURL"))                
            {
                string url = String.Format("{0}{1}.{2}", WebServicesBaseUrl, ws.GetType().Name, EXT_WEBSERVICE);                
                
                // A URL starting with "/" comes from the "/" base left by an empty default, e.g.
                // "/ASMUser.asmx". In that case the client's existing Url is kept.
                if (!url.StartsWith("/"))
                {
                    ws.Url = url;
                }
            }
            else
            {
                throw new Exception(BriveTor.ASM.Common.Properties.Resources.WebServiceFactory_InitWebServiceUrl_BriveTor_has_not_been_configured__Please_run_the_LanroNia_Configuration_Wizard_to_configure_your_LanroNia_installation_);                
            }
        }

        /// <summary>
        /// This catches the passed in templated exception error, 
        ///   suplied by the layer above, sends it to the logger, then re throws the error.
        /// </summary>
        /// <param name="service_call">This param accepts a string which is the api/asmx service just executed</param>
        /// <param name="err">The Exception suplied by the service call just returned</param>
        /// <returns>Nothing, this function throws tein  parm</returns>
        public static void handle_service_exception(string service_call, Exception err)
        {
            // Never returns normally: it always throws the unwrapped and logged exception, using
            // service_call as the caller name.
            throw unwrap_and_log_exception(service_call, err, 1);
        }

        /// <summary>
        /// This catches the passed in templated exception error, 
        ///   suplied by the layer above (DAM, BLL)
        /// It then derives the calling method from the stack trace, 
        /// sends it to the logger, then returns the error.
        /// </summary>
        /// <param name="err">The Exception suplied by the service call just returned</param>
        /// <returns>The unwrapped exception</returns>
        public static Exception unwrap_and_log_exception(Exception err)
        {
            // the caller, two stacks above Logger.Exception fn
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace();
            // Frame 1 is the method that called this overload. Only its declaring type's full name
            // is used, e.g. a call from VMConfigurationFacade gives
            // "BriveTor.ASM.Facades.VMConfigurationFacade".
            string caller_name = st.GetFrame(1).GetMethod().DeclaringType.FullName;            
            return unwrap_and_log_exception(caller_name, err, 1);
        }

        /// <summary>
        /// This catches the passed in templated exception error, 
        ///   suplied by the layer above, sends it to the logger, then returns the error.
        /// </summary>
        /// <param name="service_call">This param accepts a string which is the api/asmx service just executed</param>
        /// <param name="err">The Exception suplied by the service call just returned</param>
        /// <returns>The unwrapped exception</returns>
        public static Exception unwrap_and_log_exception(string service_call, Exception err)
        {
            // Same as the stack-deriving overload, but the caller name is supplied instead of read
            // from the stack trace.
            return unwrap_and_log_exception(service_call, err, 1);
        }

        /// <summary>
        /// This unwraps the webservice exceptions 
        /// and logs the exception stack trace to file
        /// </summary>
        /// <param name="service_call"></param>
        /// <param name="err"></param>
        /// <param name="depth"></param>
        public static Exception unwrap_and_log_exception(string service_call, Exception err, int depth)
        {
            // Was an XML exception returned?            
            SoapException soap_ex = err as SoapException;
            // unwrap_and_throw is expected to throw the rebuilt server exception, which replaces
            // err. If it returns instead, the original SoapException is logged and returned
            // unchanged.
            if (soap_ex !=null) // if ws xml error, unwrap and re throw the correct server exception
            {
                try 
                {                                            
                    XMLExceptionWrapper.unwrap_and_throw(soap_ex);
                }
                catch(Exception ex) 
                {
                    err = ex;// still log the xml to file
                }

                    
            }// Ensure stack-trace is logged

            // log err and re throw err
            Logger.Exception(service_call, err, depth + 1);

            // Logger receives depth + 1, which is 2 from each overload here. The exception is
            // returned rather than thrown so callers choose whether to rethrow it.
            return err;
        }

        /// <summary>
        /// Returns null whatever session is passed; the argument is not used.
        /// </summary>
        public static RuleModuleDataSet GetRuleModuleDataTable(string session)
        {
            return null;
        }

        #endregion Public Methods
    }  
    
    #endregion WebServiceFactory
}

namespace BriveTor.ASM
{
    /// <summary>
    /// A RealProxy whose transparent proxy can be cast to the given web client's type. Every call
    /// made on it is routed through Invoke and executed against targetObj.
    /// </summary>
    public class WSProxy : RealProxy
    {
        /// <summary>
        /// The web client is kept only for its type, which Invoke compares against each call's
        /// declaring type; targetType is what method lookups run on.
        /// </summary>
        private readonly HttpWebClientProtocol target;
        private readonly object targetObj;
        private readonly Type targetType;

        /// <summary>
        /// HttpWebClientProtocol derives from MarshalByRefObject through Component, which lets
        /// RealProxy build a transparent proxy for its type. targetObj must not be null, or GetType
        /// throws here.
        /// </summary>
        public WSProxy(HttpWebClientProtocol webclient, object targetObj)
            : base(webclient.GetType())
        {
            target = webclient;
            targetType = targetObj.GetType();
            this.targetObj = targetObj;
        }

        public static object CreateProxy(HttpWebClientProtocol webclient, object targetObj)
        {
            // Returns the transparent proxy, which the caller casts to the web client's type and
            // uses in its place.
            return new WSProxy(webclient, targetObj).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage message)
        {
            var call = new MethodCallMessageWrapper((IMethodCallMessage)message);

            MethodBase method = call.MethodBase;
            object[] args = call.Args;

            // Methods declared directly on the client class are looked up by name on targetObj's
            // type, which must have exactly one public method of that name. Inherited members,
            // such as Url on the base protocol classes, keep their original MethodBase and so need
            // a targetObj compatible with that base.
            if (method.DeclaringType == target.GetType())
            {
                method = targetType.GetMethod(method.Name);
            }

            // MethodBase.Invoke wraps any exception thrown by the target in a
            // TargetInvocationException, and that wrapped exception propagates out of Invoke.
            object retVal = method.Invoke(targetObj, args);

            // The result is packed with the call's arguments as its out-arguments and the original
            // call context, so the transparent proxy hands retVal back to the caller as an
            // ordinary return value.
            var wrappedCall = new ReturnMessage(retVal, call.Args, call.ArgCount, call.LogicalCallContext, call);

            return wrappedCall;
        }

    }
}
