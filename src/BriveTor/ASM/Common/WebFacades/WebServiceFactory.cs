/*
 * Holds one shared instance of each SOAP service proxy and points them all at a single base URL.
 * The static constructor builds every proxy and sets its Url before any property can return it.
 * Because the base URL is read from the current HttpContext, the first use of this class must
 * happen inside a web request. The base comes from the
 * BriveTor.ASM.Web.Services.BaseService.ServicesBaseUrl app setting if present, otherwise from the
 * request's scheme and port on localhost. handle_service_exception is the shared error path: it
 * logs a failed call and always throws.
 */
using System;
using System.Linq;
using System.Web.UI;
using BriveTor.ASM.Common.WebServices;
using System.Web.Services.Protocols;
using System.Web;
using BriveTor.ASM.Common.Exceptions;
using ASMLicensing = BriveTor.ASM.Common.WebServices.ASMLicensing;
namespace BriveTor.ASM.Common.WebFacades
{
    internal class WebServiceFactory
    {
        private const string EXT_WEBSERVICE = "asmx";
		private static ASMAction _asmAction;
		private static ASMApplication _asmApplication;
		private static ASMApplicationGroup _asmApplicationGroup;
		private static ASMAuthoriser _asmAuthoriser;
        private static ASMMoe _asmMoe;
        private static ASMRole _asmRole;
        private static ASMLicensing _asmLicensing;
        private static ASMPlatform _asmPlatform;
		private static ASMRuleModule _asmRuleModule;
        private static ASMUser _asmUser;
        private static ASMReportExtractor _asmReportExtractor;
        private static ASMReportCustomisation _asmReportCustomisation;

        /// <summary>
        /// Recomputed on every access, and InitWebServiceUrl reads it up to three times per proxy.
        /// The result is lower-cased.
        /// </summary>
        public static string WebServicesBaseUrl
        {
            get
            {
                HttpContext context = HttpContext.Current;
                string base_url;
                 System.Collections.Specialized.NameValueCollection appSettings = (System.Collections.Specialized.NameValueCollection) context.GetSection("appSettings");
                 if (appSettings.AllKeys.Contains("BriveTor.ASM.Web.Services.BaseService.ServicesBaseUrl"))
                     base_url = appSettings["BriveTor.ASM.Web.Services.BaseService.ServicesBaseUrl"];
                 else 
                    base_url = FormatUrl(context);
                 return base_url.ToLower();
            }
        }

        public static ASMApplicationGroup ASMApplicationGroup
        {
            get { 
                return _asmApplicationGroup; 
            }
        }

        public static ASMAction ASMAction
        {
            get { return _asmAction; }
        }

        public static ASMApplication ASMApplication
        {
            get { return _asmApplication; }
        } 

        public static ASMRole ASMRole
        {
            get { return _asmRole; }
        }

        public static ASMAuthoriser ASMAuthoriser
        {
            get { return _asmAuthoriser; }
        }

        public static ASMMoe ASMMoe
        {
            get { return _asmMoe; }
        }
        
        public static ASMLicensing ASMLicensing
        {
            get { return _asmLicensing; }
        }
        public static ASMPlatform ASMPlatform
        {
            get { return _asmPlatform; }
        }
         
        public static ASMRuleModule ASMRuleModule
        {
            get { return _asmRuleModule; }
        }

        public static ASMUser ASMUser
        {
            get { return _asmUser; }
        }
        
        public static ASMReportExtractor ASMReportExtractor
        {
            get { return _asmReportExtractor; }
        }

        public static ASMReportCustomisation ASMReportCustomisation
        {
            get { return _asmReportCustomisation; }
        }
        static WebServiceFactory()
        {
			_asmAction = new ASMAction();
            _asmApplication = new ASMApplication();
            _asmApplicationGroup = new ASMApplicationGroup();
            _asmAuthoriser = new ASMAuthoriser();
            _asmLicensing = new ASMLicensing();
            _asmPlatform = new ASMPlatform();
            _asmRuleModule = new ASMRuleModule();
            _asmRole = new ASMRole();
            _asmUser = new ASMUser();
            _asmReportExtractor = new ASMReportExtractor();
            _asmReportCustomisation = new ASMReportCustomisation();
            _asmMoe = new ASMMoe();

            // URLs are set once, here. A later change to the app setting is not applied to the
            // proxies until the class is initialised again in a new application domain.
            UpdateURLS();
		}

        private static void UpdateURLS()
        {
			InitWebServiceUrl(_asmAction);
			InitWebServiceUrl(_asmApplication);
            InitWebServiceUrl(_asmApplicationGroup);
            InitWebServiceUrl(_asmAuthoriser);
            InitWebServiceUrl(_asmLicensing);
            InitWebServiceUrl(_asmPlatform);
            InitWebServiceUrl(_asmMoe);
            InitWebServiceUrl(_asmRole);
            InitWebServiceUrl(_asmRuleModule);
            InitWebServiceUrl(_asmUser);
            InitWebServiceUrl(_asmReportExtractor);
            InitWebServiceUrl(_asmReportCustomisation);
		}

        private static void InitWebServiceUrl(SoapHttpClientProtocol ws)
        {
            // A base URL still containing the WEBSERVICESURL text, in any case, is taken as
            // unconfigured. Because this runs inside the static constructor, the exception
            // surfaces as a TypeInitializationException, and every later use of the class in that
            // application domain fails the same way.
            if (!WebServicesBaseUrl.ToUpper().Contains("WEBSERVICESURL"))
            {
                string url = string.Format( "{0}{1}{2}.{3}",
                                             WebServicesBaseUrl,
                                             WebServicesBaseUrl.EndsWith("/") ? "" : "/",
                                             ws.GetType().Name,
                                             EXT_WEBSERVICE );
                ws.Url = url;
            }
            else
                throw new Exception("BriveTor has not been configured. Please run the LanroNia Configuration Wizard to configure your LanroNia installation.");
        }

        private static string FormatUrl(HttpContext context)
        {
            return string.Format("{0}://localhost:{1}{2}/",
                                 context.Request.Url.Scheme,
                                 context.Request.ServerVariables["SERVER_PORT"],
                                 context.Request.ApplicationPath == "/" ? "" : context.Request.ApplicationPath);
        }

        public static void handle_service_exception( string service_call, Exception err )
        {
            Exception final_exception = err;

            // SOAP faults are unwrapped by letting unwrap_and_throw throw and then catching
            // whatever it throws. That exception is logged and kept as the one to raise.
            SoapException se = err as SoapException;
            if ( se != null )
            {
                try
                {
                    XMLExceptionWrapper.unwrap_and_throw( se );
                }
                catch ( Exception e )
                {
                    Logger.Exception( service_call, e );
                    final_exception = e;
                }
            }
            else
                Logger.Exception( service_call, err );

            // Reached on every path, so callers such as UserFacade.LogOff never continue after an
            // error.
            throw final_exception;
        }
    }
}
