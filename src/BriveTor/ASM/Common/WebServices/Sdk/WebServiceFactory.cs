/*
 * Builds one SOAP client for each of twelve ASM services and points all of them at a single
 * server. The constructor normalises the base URL, creates each client, stores it in its property
 * and collects it in a list. It then passes every client to InitWebService, which derives the
 * endpoint from the client's class name.
 */
using System;
using System.Collections.Generic;
using System.Web.Services.Protocols;
namespace BriveTor.ASM.Common.WebServices.Sdk
{
    public class WebServiceFactory
    {
        private const string EXT_WEBSERVICE = "asmx";
        public WebServiceFactory( String serverUrl )
        {
            this.ServerUrl = serverUrl.Trim();
            if ( !this.ServerUrl.EndsWith( "/" ) )
            {
                this.ServerUrl += "/";
            }

            // The list exists only so the URL setup below runs once per client in one loop; a new
            // client must be added both to its property and to this list.
            List<SoapHttpClientProtocol> instances = new List<SoapHttpClientProtocol>();

            SoapHttpClientProtocol si = ActionService = new ASMAction();
            instances.Add( si );
            si = ApplicationService = new ASMApplication();
            instances.Add( ApplicationService );
            si = ApplicationGroupService = new ASMApplicationGroup();
            instances.Add( si );
            
            si = AttributeService = new ASMAttribute();
            instances.Add( si );
            si = AuthorizerService = new ASMAuthoriser();
            instances.Add( si );
            si = LicensingService = new ASMLicensing();
            instances.Add( si );
            si = PlatformService = new ASMPlatform();
            instances.Add( si );
            si = ProcessingTaskService = new ASMProcessingTask();
            instances.Add( si );
            si = RuleModuleService = new ASMRuleModule();
            instances.Add( si );
            si = ReportingService = new ASMReportExtractor();
            instances.Add( si );
            si = UserService = new ASMUser();
            instances.Add( si );
            si = VMConfigurationService = new ASMVMConfiguration();
            instances.Add( si );
            
          

            foreach ( SoapHttpClientProtocol ws in instances )
            {
                InitWebService( ws );
            }
        }

        public ASMAction ActionService
        {
            get;
            set;
        }

        public ASMApplication ApplicationService
        {
            get;
            set;
        }
        public ASMApplicationGroup ApplicationGroupService
        {
            get;
            set;
        }

        public ASMAuthoriser AuthorizerService
        {
            get;
            set;
        }

        public ASMProcessingTask ProcessingTaskService
        {
            get;
            set;
        }

        public ASMRuleModule RuleModuleService
        {
            get;
            set;
        }

        public ASMReportExtractor ReportingService
        {
            get;
            set;
        }

        void InitWebService( SoapHttpClientProtocol ws )
        {
            String requestUrl = String.Format( "{0}{1}.{2}", ServerUrl, ws.GetType().Name, EXT_WEBSERVICE );

            // An empty server URL normalises to "/", giving a request URL that starts with "/";
            // the client then keeps the default Url its own constructor set.
            if ( !requestUrl.StartsWith( "/" ) )
            {
                ws.Url = requestUrl;
            }
        }

        public string ServerUrl { get; private set; }

        public ASMPlatform PlatformService
        {
            get;
            set;
        }

        public ASMVMConfiguration VMConfigurationService
        {
            get;
            set;
        }

        public ASMUser UserService
        {
            get;
            set;
        }

        public ASMLicensing LicensingService
        {
            get;
            set;
        }

        public ASMAttribute AttributeService
        {
            get;
            set;
        }
    }
}
