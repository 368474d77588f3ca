/*
 * Copies text from one reader to one or more writers on background callbacks, in chunks of up to
 * 4096 characters. BeginStreaming starts the first read; each callback writes and flushes the
 * chunk to every writer, then starts the next read. CompleteEvent is set at end of input, on a
 * cancel request or on an exception, and callers check Error after waiting on it.
 */
using System;
using System.Threading;
using System.IO;


namespace TaskManager.Tasks
{
    class Streamer
    {
        /// <summary>
        /// One buffer is reused for every read; this works because the next read starts only after
        /// the previous chunk has been written.
        /// </summary>
        char[] _buff = new char[Streamer._buff_size];
        const int _buff_size = 4096;

        TextReader _src;
        TextWriter[] _output_streams;
        Exception _error;

        ManualResetEvent _cancel_event;
        IAsyncResult _read_result;
        ReadDelegate _readDelegate;
        public ManualResetEvent CompleteEvent;

        public Streamer(TextReader src, params TextWriter[] output_streams)
        {
            _src = src;
            _output_streams = output_streams;
            CompleteEvent = new ManualResetEvent(false);
            _cancel_event = new ManualResetEvent(false);
        }

        public void BeginStreaming()
        {
            _readDelegate = _src.Read;
            _read_result = _readDelegate.BeginInvoke(_buff, 0, _buff.Length, new AsyncCallback(ReadCallback), null);
        }

        /// <summary>
        /// Cancellation is checked only after a chunk is written, so a read already pending still
        /// has to finish.
        /// </summary>
        public void RequestCancel()
        {
            _cancel_event.Set();
        }

        public Exception Error { get { return _error; } }

        private delegate int ReadDelegate(char[] buffer, int index, int count);

        private void ReadCallback(IAsyncResult result)
        {
            try
            {
                int read = _readDelegate.EndInvoke(result);

                // A zero-length read means the source has ended.
                if (read == 0)
                {
                    CompleteEvent.Set();
                }
                else
                {
                    foreach (var output_stream in _output_streams)
                    {
                        output_stream.Write(_buff, 0, read);
                        output_stream.Flush();
                    }
                    if (_cancel_event.WaitOne(0, false))
                    {
                        CompleteEvent.Set();
                        return;
                    }

                    _read_result = _readDelegate.BeginInvoke(_buff, 0, _buff.Length, new AsyncCallback(ReadCallback), null);
                }
            }
            catch (Exception ex)
            {
                // The exception is stored for the caller, and the completion event is still set so
                // waiters are not blocked.
                _error = ex;
                try
                {
                    CompleteEvent.Set();
                }
                catch {}
            }
        }
    }
}
