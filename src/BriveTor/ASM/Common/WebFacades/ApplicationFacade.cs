/*
 * Wraps the application and application-group web services for the signed-in session, passing
 * BaseFacade.Token on every call and unescaping the strings of each non-null Application returned.
 * GetAllApplications keeps one application list and its server hash in static fields, guarded by a
 * lock. It also remembers, per token and screen, which hash that screen last received, so callers
 * can tell whether their screen already holds the current list.
 */
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.WebServices;
using System.Web;

namespace BriveTor.ASM.Common.WebFacades
{
    public class ApplicationFacade : BaseFacade
    {
        private static Dictionary<string, string> _screen_hash = new Dictionary<string, string>();
        private static Application[] _apps = null;
        private static string _app_hash = "";
        private static readonly object _lock = new object();
        /// <summary>
        /// ret_is_up_to_date reports whether this token and screen pair had already been handed the
        /// current hash, not whether the server data itself changed.
        /// </summary>
        public static Application[] GetAllApplications( string screen, ref bool ret_is_up_to_date )
        {
            lock ( _lock )
            {
            bool is_up_to_date;
            Application[] apps = WebServiceFactory.ASMApplication.ReadApplicationAliases( BaseFacade.Token,
                                                                                          new int[ 0 ],
                                                                                          ref _app_hash,
                                                                                          out is_up_to_date );

            // The service updates _app_hash through the ref argument. When it reports the list as
            // stale, the new list is unescaped and replaces the cache; otherwise the previous
            // _apps is returned as it is.
            if ( !is_up_to_date )
            {
                foreach ( Application app in apps )
                    if ( app != null )
                        app.unescape_strings();

                _apps = apps;
            }

            string screen_key = BaseFacade.Token + "|" + screen;
            // Example: a first call for screen "Apps" finds no entry and reports false, and a
            // second call with the hash unchanged finds a match and reports true. After the server
            // hash changes, every screen reports false once.
            if ( _screen_hash.ContainsKey( screen_key ) )
            {
                if ( _screen_hash[ screen_key ] == _app_hash )
                    is_up_to_date = true;
                else
                    is_up_to_date = false;
            }
            else
                is_up_to_date = false;

            // The current hash is recorded even when the result is false, so the next call for
            // this screen reports true unless the hash moves again.
            _screen_hash[screen_key] = _app_hash;
            ret_is_up_to_date = is_up_to_date;

            return _apps;
            }

        }
        public static ApplicationGroup[] GetAllApplicationGroups(ApplicationGroupType grouptype)
        {
           return  WebServiceFactory.ASMApplicationGroup.Read(BaseFacade.Token, grouptype, new int[0]);
        }

        public static Application[] GetGroupApplications(int groupId)
        {
            Application[] ret = WebServiceFactory.ASMApplicationGroup.ReadApplications(BaseFacade.Token, groupId);
            
            foreach ( Application app in ret )
                if ( app != null )
                    app.unescape_strings();

            return ret;
        }

        public static List<Application> GetApplications(int[] applicationIds)
        {
            string hash = null;
            bool is_up_to_date = false;
            var apps = WebServiceFactory.ASMApplication.Read(BaseFacade.Token, applicationIds, ref hash, out is_up_to_date);
            // A null or empty reply yields a new empty list rather than null.
            if (apps != null && apps.Any())
            {
                var appList = apps.ToList();
                appList.ForEach(a =>
                {
                    a.unescape_strings();
                });

                return appList;
            }

            return (new List<Application>());
        }
    }
}
