/*
 * Hosts one WebBrowser on its own STA thread with a message loop, shared as a lazily created
 * singleton, and lets callers navigate it and wait for the result. The constructor starts the
 * thread and blocks on an AutoResetEvent, which the thread sets once the control exists or
 * creation fails. RunRequest locks out other callers, marshals ServiceRequest onto the browser
 * thread and waits on the same event. After each DocumentCompleted, a one-shot timer waits the
 * caller's delay and then runs on_completion on the browser thread; the event is set once that
 * callback returns true or throws. On timeout, the browser is disposed, its message loop ends, and
 * the singleton is replaced so the next Instance builds a new one.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace BriveTor.ASM.Common.Client.Reporting
{
	internal partial class CachedBrowserObject
	{
		public delegate bool DocumentCompleteDelegate(WebBrowser o, WebBrowserDocumentCompletedEventArgs e);

        public class RequestInfo
        {
            public string url;
            public string target_frame;
            public string headers;
            public DocumentCompleteDelegate on_completion;
            public bool suppress_scripting_errors = true;
        };

		/// <summary>
		/// One auto-reset event serves both startup and each request, and each Set releases a
		/// single wait.
		/// </summary>
		AutoResetEvent _job_complete_event = new AutoResetEvent(false);
        WebBrowser _browser;
        Exception _last_error;
        RequestInfo _request_info;
		TimeSpan _completion_event_delay;

		public static CachedBrowserObject	Instance
		{
			get { return _instance.Value; }
		}

		CachedBrowserObject()
		{
			Thread thread = new Thread(() =>
			{
                try
                {
                    _browser = new WebBrowser();
			        System.Timers.Timer _post_load_decision_timer = new System.Timers.Timer();
			        _post_load_decision_timer.SynchronizingObject = _browser;
			        _post_load_decision_timer.AutoReset = false;
			        System.Timers.ElapsedEventHandler _elapsed_handler = null;
            	    _browser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler((o, e) =>
                    {
						// Setting Interval and starting the timer again moves the callback to the
						// given delay after the most recent DocumentCompleted.
						_post_load_decision_timer.Interval = (int)_completion_event_delay.TotalMilliseconds;
						_post_load_decision_timer.Start();
						// The previous handler is removed before a new one is attached, so each
						// elapse runs one handler, bound to the latest event's arguments.
						_post_load_decision_timer.Elapsed -= _elapsed_handler;
						_elapsed_handler = new System.Timers.ElapsedEventHandler((ignored, ignored2) =>
						{
                        	if (_request_info == null)
								return;
							try
							{
								var ok = _request_info.on_completion((WebBrowser)o, e);
								// When on_completion returns false, the request stays pending so a
								// later DocumentCompleted can try again; if none arrives,
								// RunRequest times out.
								if (ok)
								{
									_request_info = null;
	                            	_job_complete_event.Set();
								}
							}
							catch (Exception ex)
							{
								_request_info = null;
                            	_last_error = ex;
								_job_complete_event.Set();
							}
						});
						_post_load_decision_timer.Elapsed += _elapsed_handler;
					});
			
                    _browser.CreateControl();
			        // Tells the constructor the control exists. Application.Run then keeps the
			        // message loop alive for Invoke calls and timer callbacks.
			        _job_complete_event.Set();

			        Application.Run();
                }
                catch (Exception ex)
                {
					// On failure the browser is left null, so the waiting constructor throws with
					// this error's message.
					if (_browser!=null)
					{
						try { _browser.Dispose(); } catch { }
					}
					_browser = null;
                	_last_error = ex;
					_job_complete_event.Set();
                }
            });

			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
            // A background thread does not keep the process alive.
            thread.IsBackground = true;
			_job_complete_event.WaitOne();

			if (_browser == null)
			   throw new ApplicationException("Failed to initalise the browser object. Error: " + (_last_error == null ? "" : _last_error.Message));
		}

        void ServiceRequest(RequestInfo info)
        {
			_last_error = null;
            _request_info = info;
			_browser.ScriptErrorsSuppressed = info.suppress_scripting_errors;
            _browser.Navigate(_request_info.url, _request_info.target_frame, null, _request_info.headers);
        }

        public void RunRequest(RequestInfo info, TimeSpan timeout, TimeSpan completion_event_delay)
        {
			if (_browser == null)
				throw new ApplicationException("There was an error while using the cached browser. It is no longer valid: " + (_last_error == null ? "" : _last_error.Message));

			//when controling a browser via its activeX object, we
			//do not want any other threads doing anything at the same
			//time, because even if they had a naviagte command of their
			//own, this would destroy the existing page that this
			//thread relys on being present
			lock(typeof(LockClass))
			{
				_completion_event_delay = completion_event_delay;
				// Invoke blocks until ServiceRequest has issued Navigate on the browser thread.
				_browser.Invoke(new ServiceRequestDelegate(ServiceRequest), info);
				if (!_job_complete_event.WaitOne(timeout, false))
				{
					_browser.BeginInvoke(new MethodInvoker(() => { try { _browser.Dispose(); } catch { } Application.ExitThread(); }));
					_instance = new Lazy<CachedBrowserObject>(() => { return new CachedBrowserObject(); });
					throw new ApplicationException(string.Format("Timed out web request {0}", info.url));
				}
				// An exception thrown by on_completion is rethrown here, on the caller's thread.
				if (_last_error != null)
					throw _last_error;
			}
        }

		private delegate void ServiceRequestDelegate(RequestInfo info);

		private static Lazy<CachedBrowserObject>	_instance = 
			new Lazy<CachedBrowserObject>(() => { return new CachedBrowserObject(); });
	}
}
