using System;
using System.Web;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Common.WebFacades
{
    public class BaseFacade
    {
        public static string Token
        {
            get
            {
                // The FRMKEY_TOKEN exists when no one's logged in.  However, the CurrentToken exists
                // when someone's logged in.  If we QUERY when no one's logged in and there's no null check
                // for CurrentToken, we GO BANG.
                if (HttpContext.Current.Session["CurrentToken"] == null
                    && HttpContext.Current.Session["FRMKEY_TOKEN"] == null)
                    throw new Exception("User Session Expired");

                // CurrentToken wins when both keys are set, so a logged-in user's token is used
                // ahead of FRMKEY_TOKEN.
                if (HttpContext.Current.Session["CurrentToken"] != null)
                    return HttpContext.Current.Session["CurrentToken"].ToString();

                return HttpContext.Current.Session["FRMKEY_TOKEN"].ToString();
            }
        }

        public static User CurrentUser
        {
            get
            {
                // Throws instead of returning null; the cast below throws if the session holds
                // something other than a User.
                if (HttpContext.Current.Session["currentuser"] == null)
                    throw new Exception("User Session Expired");

                return (User)HttpContext.Current.Session["currentuser"];
            }
        }


    }
}
