/*
 * Uploads a stream to a remote file upload service in segments, keyed by the SHA-1 hash of the
 * whole content, with a bounded number of retries, a per-call timeout and an optional cancel
 * handle. Upload hashes the stream once and opens a session with Begin. It then loops, reading the
 * segment the service asks for and sending it, with each reply naming the next segment, and closes
 * the session with End. Every asynchronous call goes through Wait, and any outcome other than
 * success becomes a WaitException that the retry loop sorts into retry or cancel. The filename
 * overload opens the file and hands it to the stream overload.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Integration.SCCMExportWizard;

namespace BriveTor.ASM.Integration
{
    public class FileUpload
    {
        /// <summary>
        /// Outcome of one Wait call; Failed is what Wait returns when WaitAny gives an index that
        /// matches no case.
        /// </summary>
        private enum WaitStatus
        {
            Succeeded = 0,
            Cancelled,
            Timeout,
            Failed,
        }
        
        /// <summary>
        /// Carries the failing call's label and its wait outcome, so the catch in Upload can build
        /// the error text or stop on cancellation.
        /// </summary>
        private class WaitException : SystemException
        {
            private string _api;
            private WaitStatus _status;

            public WaitException(string api, WaitStatus status) : base(string.Format("{0} failed: {1}", api, status))
            {
                _api = api;
                _status = status;
            }

            public string Api
            {
                get { return _api; }
            }

            public WaitStatus Status
            {
                get { return _status; }
            }
        }

        /// <summary>
        /// Raised at each phase with the caller's obj passed through unchanged, the last known
        /// offset and the total length; the error text is only supplied with FAILED.
        /// </summary>
        public event IntegrationImportWizardEx.UploadProgressCallback Callback;

        private string _login_token;
        /// <summary>
        /// Size of the read buffer, and so the most bytes sent in one Upload call; the filename
        /// overload also uses it as the FileStream buffer size.
        /// </summary>
        private int _segment_size;
        private WaitHandle _cancel_event;
        private TimeSpan _timeout;
        private int _retries;

        public FileUpload(string login_token, int segment_size, int retries, TimeSpan timeout, WaitHandle cancel_event)
        {
            _login_token = login_token;
            _segment_size = segment_size;
            _timeout = timeout;
            _retries = retries;
            _cancel_event = cancel_event;
        }

        /// <summary>
        /// Blocks until the call completes, the timeout passes or the cancel handle is signaled.
        /// WaitAny returns the lowest signaled index, and the cancel handle is listed first, so
        /// cancellation wins when both handles are set.
        /// </summary>
        private WaitStatus Wait(IAsyncResult async)
        {
            WaitStatus ret = WaitStatus.Failed;

            if (CancelEvent == null)
            {
                if (async.AsyncWaitHandle.WaitOne(Timeout, true))
                    ret = WaitStatus.Succeeded;
                else
                    ret = WaitStatus.Timeout;
            }
            else
            {
                switch (WaitHandle.WaitAny(new WaitHandle[] {CancelEvent, async.AsyncWaitHandle}, Timeout, false))
                {
                    case 0:
                        ret = WaitStatus.Cancelled;
                        break;

                    case 1:
                        ret = WaitStatus.Succeeded;
                        break;

                    case WaitHandle.WaitTimeout:
                        ret = WaitStatus.Timeout;
                        break;
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Each attempt restarts from Begin, and the service chooses the resume point. The loop
        /// test runs Retries + 1 attempts: with Retries = 2 it passes for 2, 1 and 0 and stops at
        /// -1.
        /// </summary>
        public byte[] Upload(string description, Stream stream, object obj)
        {
            int available_retries = Retries;
            long offset = 0;
            long length = stream.Length;
            string error = null;
            byte[] hash = null;

            while (available_retries-- >= 0)
            {
                try
                {
                    if (Callback != null)
                        Callback(obj, UploadStatus.HASH_BEGIN, offset, length, null);

                    // The hash is kept across attempts, so the stream is read for hashing only
                    // once. ComputeHash leaves the position at the end, and the Seek below
                    // repositions it.
                    if (hash == null)
                    {
                        SHA1Managed sha = new SHA1Managed();
                        hash = sha.ComputeHash(stream);
                    }
                    
                    if (Callback != null)
                        Callback(obj, UploadStatus.HASH_END, offset, length, null);

                    using (BriveTor.ASM.Facades.ASMFileUpload asm = new BriveTor.ASM.Facades.ASMFileUpload())
                    {
                        IAsyncResult async = asm.BeginBegin(LoginToken, hash, description, null, this);
                        WaitStatus status = Wait(async);

                        if (status != WaitStatus.Succeeded)
                        {
                            asm.CancelAsync(this);
                            throw new WaitException("Upload.Begin", status);
                        }

                        // The first segment comes from the service, so the read position always
                        // follows the service's offset rather than a local counter.
                        FileUploadSegment segment = asm.EndBegin(async);
                        byte[] buffer = new byte[SegmentSize];

                        for (;;)
                        {
                            if (Callback != null)
                                Callback(obj, UploadStatus.UPLOAD_BEGIN, offset, length, null);
                            
                            stream.Seek(segment.Offset, SeekOrigin.Begin);
                            int buffer_size = buffer.Length;

                            // A positive segment length below the buffer size limits the read to
                            // that length. A zero, negative or larger length reads a full buffer.
                            if (segment.Length > 0 && segment.Length < buffer_size)
                                buffer_size = (int) segment.Length;

                            async = stream.BeginRead(buffer, 0, buffer_size, null, this);
                            status = Wait(async);

                            if (status != WaitStatus.Succeeded)
                            {
                                stream.EndRead(async);
                                throw new WaitException("Stream.Read", status);
                            }

                            int read = stream.EndRead(async);

                            // Zero bytes means the requested offset is at or past the end of the
                            // stream, so the upload of data is done.
                            if (read == 0)
                                break;

                            byte[] buffer_to_send = buffer;

                            // A short read is copied into an exact-size array so no stale bytes
                            // from the buffer are sent.
                            if (read < buffer.Length)
                            {
                                buffer_to_send = new byte[read];
                                Array.Copy(buffer, buffer_to_send, read);
                            }

                            async = asm.BeginUpload(LoginToken, hash, segment.Offset, buffer_to_send, null, this);
                            status = Wait(async);

                            if (status != WaitStatus.Succeeded)
                            {
                                asm.CancelAsync(this);
                                throw new WaitException("Upload.Upload", status);
                            }

                            // The reply names the next segment to send; offset follows it only for
                            // progress reporting.
                            segment = asm.EndUpload(async);
                            offset = segment.Offset;
                        }

                        if (Callback != null)
                            Callback(obj, UploadStatus.UPLOAD_END, offset, length, null);

                        // End receives the total length and the hash identifying the upload.
                        async = asm.BeginEnd(LoginToken, hash, length, null, this);
                        status = Wait(async);

                        if (status != WaitStatus.Succeeded)
                        {
                            asm.CancelAsync(this);
                            throw new WaitException("Upload.End", status);
                        }

                        asm.EndEnd(async);
                    }

                    if (Callback != null)
                        Callback(obj, UploadStatus.SUCCEEDED, offset, length, null);

                    
                    return hash;
                }
                catch (System.Web.Services.Protocols.SoapException e)
                {
                    // unwrap_and_throw rethrows the service's own exception type. FileUploadEnded
                    // is treated as success and reports full progress. Any other type keeps its
                    // message and lets the loop retry.
                    try
                    {
                        XMLExceptionWrapper.unwrap_and_throw(e);
                    }
                    catch (BriveTor.ASM.Common.Exceptions.FileUploadEnded)
                    {
                        if (Callback != null)
                            Callback(obj, UploadStatus.SUCCEEDED, length, length, null);
                        return hash;
                    }
                    catch (Exception f)
                    {
                        error = f.Message;
                    }
                }
                catch (WaitException e)
                {
                    // Timeouts and failures record a message and retry, while cancellation ends
                    // the upload at once and returns null with no further attempts.
                    switch (e.Status)
                    {
                        case WaitStatus.Timeout:
                            error = string.Format("{0} timed out", e.Api);
                            break;

                        case WaitStatus.Cancelled:
                            if (Callback != null)
                                Callback(obj, UploadStatus.CANCELED, offset, length, null);

                            return null;

                        default:
                            error = string.Format("{0} failed", e.Api);
                            break;
                    }
                }
                catch (Exception f)
                {
                    error = f.Message;
                }
            }
            
            // Reached only when every attempt failed; the last recorded error is reported and
            // thrown.
            if (Callback != null)
                Callback(obj, UploadStatus.FAILED, offset, length, error);

            throw new SystemException(error);
        }

        public byte[] Upload(string description, string filename, object obj)
        {
            // The file is opened for asynchronous I/O so BeginRead runs asynchronously, and it is
            // disposed however the upload ends.
            using (Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read, SegmentSize, true))
            {
                return Upload(description, stream, obj);
            }
        }

        private string LoginToken
        {
            get { return _login_token; }
        }

        private int SegmentSize
        {
            get { return _segment_size; }
            set { _segment_size = value; }
        }

        private WaitHandle CancelEvent
        {
            get { return _cancel_event; }
        }

        private TimeSpan Timeout
        {
            set { _timeout = value; }
            get { return _timeout; }
        }
        
        private int Retries
        {
            set { _retries = value; }
            get { return _retries; }
        }
    }
}
