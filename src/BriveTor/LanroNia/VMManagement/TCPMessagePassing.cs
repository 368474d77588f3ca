/*
 * Sends request/reply messages over one TCP socket. The constructor connects at once.
 * TransactMessage serializes an object to XML, sends it with a 4-byte length prefix, reads a reply
 * framed the same way, and deserializes it as T. If that fails, it tries E and throws that type's
 * exception. Send and Receive do not block outright: they wait in 300 ms slices and call the
 * cancel callback between slices. Any exception the callback throws leaves the wait through the
 * caller.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace BriveTor.LanroNia.VMManagement {
    public delegate void CancelCallback();

    public class TCPMessagePassing : ITCPMessageTransport {

        string _machine_name;
        int _port;
        Socket _s;
        CancelCallback _cancel_callback;
        bool _disposed;

        public string RemoteAddress {
            get { return _machine_name; }
            set { _machine_name = value; }
        }

        public int Port {
            get { return _port; }
            set { _port = value; }
        }

        public TCPMessagePassing(string machine_name, int port, CancelCallback cancel_callback) {
            _machine_name = machine_name;
            _port = port;
            _cancel_callback = cancel_callback;

            // Tries each resolved address in order and keeps the first socket that connects. If
            // none connects, the last connect error is thrown, or a "no addresses" exception if
            // DNS returned an empty list.
            IPAddress[] addresses = Dns.GetHostAddresses(_machine_name);
            Exception last_exception=new Exception("No addresses were found for the machine name: "+machine_name);
            foreach (IPAddress address in addresses) {
                IPEndPoint endpoint=new IPEndPoint(address, port);
                Socket s=new Socket(endpoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                try {
                    s.Connect(endpoint);
                }
                catch (Exception e) {
                    last_exception=e;
                }
                if (s.Connected) {
                    _s = s;
                    break;
                }
            }
            if (_s==null)
                throw last_exception;
        }

        void CheckForCancel() {
            if (_cancel_callback!=null)
                _cancel_callback();
        }

        public int Send(byte[] data) {
            IAsyncResult asyncresult = _s.BeginSend(data, 0, data.Length, SocketFlags.None, delegate (IAsyncResult result) {
                //nothing
            }, null);
            // Each 300 ms timeout gives the cancel callback a chance to run. EndSend returns the
            // number of bytes the socket accepted.
            while (!asyncresult.AsyncWaitHandle.WaitOne(300, true))
                CheckForCancel();
            return _s.EndSend(asyncresult);
        }

        public T TransactMessage<T, E>(object msg)
                where E : IRepresentException {
            XmlSerializer ser = new XmlSerializer(msg.GetType());
            XmlDocument X = null;
            using (MemoryStream stream = new MemoryStream()) {
                XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
                ser.Serialize(writer, msg);

                //send message data length
                byte[] data=stream.ToArray();
                // The prefix is the payload length as a 4-byte int in machine byte order, so both
                // ends must agree on that order.
                Send(BitConverter.GetBytes(data.Length));

                //send actual message
                Send(data);

                //get message response
                byte[] result_bytes=new byte[4];
                int received=0;
                int amount;
                // A single Receive may return fewer than 4 bytes, so it loops, writing each chunk
                // at the current offset. A return of zero means the connection closed.
                do {
                    amount=Receive(result_bytes,received);
                    if (amount==0)
                        throw new ApplicationException("TransactMessage didn't receive the 4 bytes of message length from the remote machine.");
                    received+=amount;
                }
                while (received<4);

                int message_length=BitConverter.ToInt32(result_bytes,0);
                if (message_length<0)
                    throw new ApplicationException("TransactMessage received an invalid message length from the remote machine.");
                MemoryStream response=new MemoryStream();
                result_bytes=new byte[Math.Min(message_length,8192)];
                received=0;
                do {
                    // Reads land at the tail of the buffer, so that no read asks for more than the
                    // bytes still owed and bytes from a later message are never taken. Example:
                    // with length 10000, the buffer holds 8192 bytes. The first read uses offset
                    // 0. After 8192 bytes have arrived, the offset is 8192-1808=6384, which asks
                    // for exactly the last 1808 bytes.
                    int offset=result_bytes.Length-Math.Min(result_bytes.Length,message_length-received);
                    amount=Receive(result_bytes,offset);
                    if (amount==0)
                        throw new ApplicationException("TransactMessage didn't receive the expected message length from the remote machine.");
                    response.Write(result_bytes,offset,amount);
                    received+=amount;
                }
                while (received<message_length);
                response.Position=0;
                X = new XmlDocument();
                // With a null resolver, no external DTDs or entities are fetched while the reply
                // is parsed.
                X.XmlResolver = null;
                X.Load(response);
            }
            // A root element named Error marks a remote failure, and its text becomes the
            // exception message.
            if (X.DocumentElement.Name == "Error")
                throw new ApplicationException("Remote Error: " + X.DocumentElement.InnerText);

            try {
                ser=new XmlSerializer(typeof(T));
                return (T)ser.Deserialize(new XmlTextReader(new StringReader(X.OuterXml)) { XmlResolver = null });
            }
            catch {
                //try to deser an error object and raise it as an exception...
                Exception remote_exception = null;
                // If the reply is not a T, it tries reading it as E and throws that exception. If
                // that read fails as well, the original deserialization error is rethrown.
                try {
                    ser = new XmlSerializer(typeof(E));
                    remote_exception = ((IRepresentException)ser.Deserialize(new XmlTextReader(new StringReader(X.OuterXml)) { XmlResolver = null })).ToException();
                } catch {
                }
                if (remote_exception != null)
                    throw remote_exception;

                //if no exception was raise above,raise the previous one
                throw;
            }
        }

        //blocking receive operation
        public int Receive(byte[] result_bytes, int offset) {
            int received;
            IAsyncResult asyncresult = _s.BeginReceive(result_bytes, offset, result_bytes.Length - offset, SocketFlags.None, delegate (IAsyncResult result) {
                //nothing
            }, null);
            while (!asyncresult.AsyncWaitHandle.WaitOne(300, true))
                CheckForCancel();
            received=_s.EndReceive(asyncresult);
            return received;
        }

        public void Dispose() {
            Dispose(true);
        }
        /// <summary>
        /// The _disposed flag makes repeated calls close the socket only once. Errors from Close
        /// are ignored.
        /// </summary>
        void Dispose(bool disposing) {
            if (!_disposed) {
                if (disposing) {
                    try {
                        _s.Close();
                    }
                    catch { }
                }
                _disposed=true;
            }
        }

    }
}
