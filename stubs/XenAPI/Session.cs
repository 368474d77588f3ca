// Stand-in for XenAPI (Citrix XenServer's .NET SDK, which talks XML-RPC to a XenServer host). There
// is no XenServer host to reach here: logging on fails, so no session is ever usable and no VM is
// ever listed or driven.
using System;
using System.Collections.Generic;
using System.Net;

namespace XenAPI
{
    public enum API_Version
    {
        API_1_3
    }

    public enum vm_power_state
    {
        Halted,
        Paused,
        Running,
        Suspended,
        unknown
    }

    public class XenRef<T>
    {
    }

    public class Session
    {
        private readonly string url;

        public Session(string hostname, int port)
        {
            url = "https://" + hostname + ":" + port;
        }

        public void login_with_password(string username, string password)
        {
            throw new WebException("Unable to connect to the XenServer host " + url + ": the XenServer SDK is not available on this machine", WebExceptionStatus.ConnectFailure);
        }

        public void login_with_password(string username, string password, API_Version version)
        {
            login_with_password(username, password);
        }

        internal void Require()
        {
            throw new InvalidOperationException("The session to " + url + " is not logged in");
        }
    }

    public class VM
    {
        public bool is_a_template { get; set; }
        public string name_label { get; set; }

        public static Dictionary<XenRef<VM>, VM> get_all_records(Session session) { session.Require(); return null; }
        public static vm_power_state get_power_state(Session session, XenRef<VM> vm) { session.Require(); return vm_power_state.unknown; }
        public static string get_name_label(Session session, XenRef<VM> vm) { session.Require(); return null; }
        public static List<XenRef<VM>> get_snapshots(Session session, XenRef<VM> vm) { session.Require(); return null; }
        public static XenRef<VM> snapshot(Session session, XenRef<VM> vm, string new_name) { session.Require(); return null; }
        public static void revert(Session session, XenRef<VM> snapshot) { session.Require(); }
        public static void start(Session session, XenRef<VM> vm, bool start_paused, bool force) { session.Require(); }
        public static void resume(Session session, XenRef<VM> vm, bool start_paused, bool force) { session.Require(); }
        public static void pause(Session session, XenRef<VM> vm) { session.Require(); }
        public static void unpause(Session session, XenRef<VM> vm) { session.Require(); }
        public static void hard_shutdown(Session session, XenRef<VM> vm) { session.Require(); }
    }
}
