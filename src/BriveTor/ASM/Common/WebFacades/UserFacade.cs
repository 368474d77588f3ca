/*
 * Handles login, logoff and per-user selections and settings through the authoriser and user
 * services. Most calls use the session token from BaseFacade.Token, and those touching application
 * groups also use BaseFacade.CurrentUser.Id, so these throw when the session has expired. Each
 * asynchronous service pair is called Begin then End at once, which blocks the caller just as a
 * direct call would. Success is signalled by returning normally or true, and failures arrive as
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.WebServices;
using System.Reflection;
using BriveTor.ASM.Common.Exceptions;
using System.Web.Services.Protocols;

namespace BriveTor.ASM.Common.WebFacades
{
    public class UserFacade : BaseFacade
    {
        public static LoginResult LoginUser(string user, string pswd, string db_identifier, bool ForceLogOff)
        {
            try
            {
                System.Version assv = Assembly.GetExecutingAssembly().GetName().Version;
                // The executing assembly's version is sent as four parts with the credentials, so
                // the server receives the client build version on each login.
                return WebServiceFactory.ASMAuthoriser.Login(user, pswd, db_identifier, ForceLogOff, assv.Major, assv.Minor, assv.Build, assv.Revision);
            }
            catch ( SoapException e )
            {
                // unwrap_and_throw turns the SOAP fault into the exception it carries. The bare
                // throw rethrows the original fault if that call returns without throwing.
                XMLExceptionWrapper.unwrap_and_throw( e );
                throw;
            }
        }

        public static void LogOff()
        {
            try
            {
                // CurrentUser throws when the session has no user, and that exception lands in the
                // catch below. handle_service_exception logs it and rethrows, so LogOff does not
                // fail silently.
                if (BaseFacade.CurrentUser != null)
                    WebServiceFactory.ASMAuthoriser.LogOff(BaseFacade.CurrentUser.LoginName, BaseFacade.Token);
            }
            catch(Exception e)
            {
                WebServiceFactory.handle_service_exception("Problem logging off",e);
            }
        }

        public static bool SetUserApplicationList( List<int> application_list )
        {
            IAsyncResult async_result = WebServiceFactory.ASMUser.BeginSetSelection(BaseFacade.Token,  application_list.ToArray(), Selection.Default, 
                                                                            null, null);
            // Returns true once EndSetSelection completes. A failure surfaces as an exception, not
            // as false.
            WebServiceFactory.ASMUser.EndSetSelection(async_result);
            return true;
        }

        public static bool SetUserSettings(string key, string value)
        {
            // A single Setting carries the key and value, so each call writes exactly one setting.
            Setting[] settings = new Setting[1];
            settings[0] = new Setting();
            settings[0].Name = key;
            settings[0].Value = value;
            IAsyncResult async_result = WebServiceFactory.ASMUser.BeginSetSettings(BaseFacade.Token, settings, null, null);
            WebServiceFactory.ASMUser.EndSetSettings(async_result);
            return true;
        }

        /// <summary>
        /// Reads a user setting by key
        /// </summary>
        public static Setting ReadUserSettings(string key)
        {
            IAsyncResult async_result = WebServiceFactory.ASMUser.BeginReadSettings(BaseFacade.Token,new string[] { key }, null, null);
            Setting[] settings = WebServiceFactory.ASMUser.EndReadSettings(async_result); 

            // Any reply other than exactly one setting, including null or several settings, yields
            // null.
            if (settings != null && settings.Length == 1)
                return settings[0];
            else
                return null;

        }

        public static void AddSelectedApplicationGroups(int[] groupIds)
        {
            // The group ids are applied to the user held in the session, not to a user chosen by
            // the caller.
            IAsyncResult async_result = WebServiceFactory.ASMUser.BeginAssignApplicationGroups(BaseFacade.Token, BaseFacade.CurrentUser.Id, groupIds, null, null);
            WebServiceFactory.ASMUser.EndAssignApplicationGroups(async_result);
        }

        public static void DeleteSelectedApplicationGroups(int[] groupIds)
        {
            IAsyncResult async_result = WebServiceFactory.ASMUser.BeginUnassignApplicationGroups(BaseFacade.Token, BaseFacade.CurrentUser.Id, groupIds, null, null);
            WebServiceFactory.ASMUser.EndUnassignApplicationGroups(async_result);
        }

        public static bool SetUserApplicationGroupsList(int[] groups)
        {
            IAsyncResult async_result = WebServiceFactory.ASMUser.BeginUpdateSelectedApplicationGroups(BaseFacade.Token, BaseFacade.CurrentUser.Id, groups, null, null);
            WebServiceFactory.ASMUser.EndUpdateSelectedApplicationGroups(async_result);
            return true;
        }

        public static ApplicationGroup[] GetUserApplicationGroupsList()
        {
            IAsyncResult async_result = WebServiceFactory.ASMUser.BeginReadSelectedApplicationGroups(BaseFacade.Token, BaseFacade.CurrentUser.Id, null, null);
            return WebServiceFactory.ASMUser.EndReadSelectedApplicationGroups(async_result);
        }
        public static int[] GetUserApplicationList()
        {
            // Reads the Selection.Default list, the same one SetUserApplicationList writes.
            IAsyncResult async_result = WebServiceFactory.ASMUser.BeginGetSelection(BaseFacade.Token, Selection.Default, null, null);
            return WebServiceFactory.ASMUser.EndGetSelection(async_result);
        }
    }
}
