using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Facades;
using LanroNia.Tests.Facades;
using Xunit;

namespace LanroNia.Tests.Common
{
    // The AD/ConfigMgr import wizard uploads its data, then waits in ServerTaskPoller.Start for the server's import
    // task; its progress page shows the error Start throws.
    [Collection("WebServicesBaseUrl")]
    public class ServerTaskPollerTests
    {
        // Closes the facade's warnings open on the polling thread, adding each to the given set.
        static void CloseWarnings(HashSet<Form> closed)
        {
            foreach (Form form in new System.Collections.ArrayList(System.Windows.Forms.Application.OpenForms))
            {
                if (form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance) != null && form.IsHandleCreated)
                {
                    form.BeginInvoke(new System.Action(form.Close));
                    closed.Add(form);
                }
            }
        }

        [Fact]
        public void AServerErrorEndsTheWaitAndReachesTheCaller()
        {
            bool failing = true;
            var listener = SoapService.Serve(method => failing
                ? "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>Server was unable to process request. ---> No database configuration was defined</faultstring><detail /></soap:Fault>"
                : "<ReadResponse xmlns=\"http://brivetor.com/ASM/\"><ReadResult /></ReadResponse>");
            BaseFacade.UserProfile = new TestUserProfile { Session = "token-1" };
            var polling = Task.Run(() => new ServerTaskPoller(12, 10).Start());
            var warnings = new HashSet<Form>();
            try
            {
                for (int i = 0; i < 100 && !polling.IsCompleted; i++)
                {
                    CloseWarnings(warnings);
                    Thread.Sleep(100);
                }

                Assert.True(polling.IsCompleted);
                Assert.True(polling.IsFaulted);
                Assert.Single(warnings);
            }
            finally
            {
                // a poller still waiting ends once the task is gone
                failing = false;
                while (!polling.IsCompleted)
                {
                    CloseWarnings(warnings);
                    Thread.Sleep(100);
                }
                listener.Close();
            }
        }
    }
}
