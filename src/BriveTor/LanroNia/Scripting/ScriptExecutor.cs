/*
 * Compiles a script in a separate AppDomain and runs it there. The constructor creates the domain,
 * passes CompileParams through domain data and calls back into the static Compile inside it.
 * Compile stores the script's instance and Start method, or an exception, as domain data.
 * RunScript passes ScriptParams and calls back into Start, which shows a ScriptExecutionForm on a
 * new STA thread and invokes the stored method. Calls must go construct, then RunScript, then
 * Dispose to unload the domain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace BriveTor.LanroNia.Scripting
{
    /// <summary>
    /// This class executes a script in its own AppDomain.
    /// It must be called from the UI thread as Win Forms pumping is required
    /// </summary>
    public class ScriptExecutor : System.IDisposable
    {
        /// <summary>
        /// Serializable so SetData can copy it into the script domain; changes made to it there do
        /// not reach the caller's instance.
        /// </summary>
        [Serializable]
        public class CompileParams
        {
            public string Script;
            public List<string> ReferencedAssmeblies = new List<string>();
        }

        AppDomain _app_domain = null;

        bool _disposed = false;
        /// <summary>
        /// If compilation fails, the half-built domain is unloaded here, because the caller never
        /// receives an object to dispose.
        /// </summary>
        public ScriptExecutor(CompileParams p )
        {
            try
            {
                CompileAssembly( p );
            }
            catch
            {
                if (_app_domain != null)
                {
                    try
                    {
                        AppDomain.Unload(_app_domain);
                        _app_domain = null;
                    }
                    catch { }
                }
                throw;
            }
        }

        void CompileAssembly(CompileParams p )
        {
            AppDomainSetup ads = new AppDomainSetup();

            // The domain is named after this namespace and uses the current evidence with default
            // setup.
            _app_domain = AppDomain.CreateDomain(typeof(ScriptExecutor).Namespace, AppDomain.CurrentDomain.Evidence, ads);

            //-- set the params
            _app_domain.SetData( "CompileParams", p );

            //-- load our assembly
            _app_domain.DoCallBack(Compile);
            Exception e = null;
            try
            {
                // "Exception" is set only on failure. A failure to read it is ignored, so a null
                // value means success.
                e = (Exception)_app_domain.GetData("Exception");
            }
            catch
            {
            }
            if (e != null)
                throw e;
        }

        public void RunScript(ScriptParams p )
        {
            //-- set the params
            _app_domain.SetData( "ScriptParams", p );

            //-- load our assembly
            _app_domain.DoCallBack(Start);
            Exception e = null;
            try
            {
                e = (Exception)_app_domain.GetData("Exception");
            }
            catch
            {
            }
            if (e != null)
                throw e;
        }

        /// <summary>
        /// Runs inside the script domain. Adding this assembly's location lets the script reference
        /// IActionController. The script must define a public class named ScriptClass with a public
        /// instance Start(IActionController). The instance and MethodInfo stay in this domain's
        /// data for Start to read.
        /// </summary>
        private static void Compile()
        {
            try
            {
                CompileParams p = (CompileParams)AppDomain.CurrentDomain.GetData( "CompileParams" );

                //-- add our our main assembly as a reference, then we can access IActionController
                p.ReferencedAssmeblies.Add(System.Reflection.Assembly.GetExecutingAssembly().Location);

                //-- compile the assembly
                SmartScriptCompiler c = new SmartScriptCompiler(p.Script, p.ReferencedAssmeblies);

                //-- instantiate the class and get its Start method
                object instance = c.Assembly.CreateInstance("ScriptClass");
                if (instance == null)
                    throw new ApplicationException("No class called \"ScriptClass\" was found in the script code");
                MethodInfo mi = instance.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(IActionController) },null );
                if( mi == (MethodInfo)null )
                    throw new ApplicationException("No method with a signature of \"Public Function Start( p as IActionController ) As BriveTor.LanroNia.Scripting.TaskStatusEnum\" was found in ScriptClass");
                AppDomain.CurrentDomain.SetData("StartInstance", instance);
                AppDomain.CurrentDomain.SetData("StartMethod", mi );
            }
            catch (ScriptCompiler.CompilerErrorException e)
            {
                // Produces one line per error, such as "line: 5 column: 3 error: ..." with line
                // numbers already shifted to the original script.
                string message = "There were compilation errors:";
                foreach (System.CodeDom.Compiler.CompilerError error in e.results.Errors)
                {
                    message += Environment.NewLine;
                    message += string.Format("line: {0} column: {1} error: {2}", error.Line.ToString(), error.Column.ToString(), error.ErrorText);
                }
                AppDomain.CurrentDomain.SetData("Exception", new ApplicationException( message ));
            }
            catch (System.Exception e)
            {
                AppDomain.CurrentDomain.SetData("Exception", e);
            }
        }

        /// <summary>
        /// Runs inside the script domain. Windows Forms needs an STA thread, so the form runs on a
        /// new one, and Join blocks until the script finishes. An error caught on that thread is
        /// rethrown here, so it leaves through DoCallBack to RunScript's caller.
        /// </summary>
        private static void Start()
        {
            Exception err = null;
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Threading.Thread t = new Thread(delegate()
            {
                try
                {
                    ScriptParams p = (ScriptParams)AppDomain.CurrentDomain.GetData("ScriptParams");
                    using ( ScriptExecutionForm sef = new ScriptExecutionForm( p ))
                    {
                        sef.Show();

                        object instance = AppDomain.CurrentDomain.GetData("StartInstance");
                        MethodInfo mi = (MethodInfo)AppDomain.CurrentDomain.GetData("StartMethod");

                        sef.ExecuteScript(mi, instance);
                    }
                }
                catch (Exception e)
                {
                    err = e;
                }
            } );
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            if (err != null)
                throw err;
        }

        #region IDisposable implementation
        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Set first, so a repeat call does nothing. Unload failures are ignored.
                _disposed = true;

                if (disposing)
                {
                    if (_app_domain != null)
                    {
                        try
                        {
                            AppDomain.Unload(_app_domain);
                        }
                        catch { }
                    }
                }
            }
        }
        #endregion IDisposable Members
    }
}
