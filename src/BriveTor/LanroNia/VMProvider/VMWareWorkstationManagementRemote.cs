/*
 * Serves a remote caller by turning XML request bytes into calls on a VMWareWorkstationManagement
 * and returning XML reply bytes. The public HandleMessage reads the root element name,
 * deserializes the bytes into the matching message class and passes it to a private overload. Each
 * overload returns an object that is serialized back. PrepareVM_Msg must come first: it creates
 * the provider and hands back a Guid that stands for the provider's VM object in later messages.
 * Any exception is turned into an Error_Msg reply rather than escaping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using BriveTor.LanroNia.VMManagement;

namespace BriveTor.LanroNia.VMProvider
{
    public class VMWareWorkstationManagementRemote : IHandleMessages
    {
        /// <summary>
        /// Maps the Guids given to callers onto the provider's own VM objects. Entries are added by
        /// AddVM and removed only when a DisconnectVM_Msg succeeds.
        /// </summary>
        private Dictionary<Guid, object> _vm_token_mapping = new Dictionary<Guid, object>();
        /// <summary>
        /// Reply for success with nothing to return.
        /// </summary>
        public class NullResult_Msg
        {
        }

        /// <summary>
        /// Caller-side form of any failure; ToException rebuilds it as an ApplicationException
        /// holding only the message text.
        /// </summary>
        public class Error_Msg : IRepresentException
        {
            public string Message { get; set; }
            public Exception ToException()
            {
                return new ApplicationException(Message);
            }
        }

        public class PrepareVM_Msg
        {
            public class Result
            {
                public Guid VMIdentifier { get; set; }
            }
            public NamedValue[] Config { get; set; }
        }

        public class StartVM_Msg
        {
            public Guid VMIdentifier { get; set; }
        }

        public class SaveVM_Msg
        {
            public Guid VMIdentifier { get; set; }
        }

        public class PowerOffVM_Msg
        {
            public Guid VMIdentifier { get; set; }
        }

        public class RevertVM_Msg
        {
            public Guid VMIdentifier { get; set; }
        }

        public class DisconnectVM_Msg
        {
            public Guid VMIdentifier { get; set; }
        }

        /// <summary>
        /// Has no fields; its root element name alone selects the handler.
        /// </summary>
        public class Disconnect_Msg
        {

        }

        /// <summary>
        /// An unknown root name leaves the empty array as the reply. Empty or malformed input makes
        /// Load throw, which yields an Error_Msg.
        /// </summary>
        public byte[] HandleMessage(byte[] msg)
        {
            byte[] retVal = new byte[0];
            try
            {
                XmlDocument doc = new XmlDocument();
                // Stops the DOM parse from fetching any external DTD or entity named in the
                // request.
                doc.XmlResolver = null;
                doc.Load(new MemoryStream(msg));
                // XmlSerializer writes a class under its own simple name as the root element, so
                // bytes serialized from these nested classes match these case labels.
                switch (doc.DocumentElement.Name)
                {
                    case "PrepareVM_Msg":
                        // The same bytes are parsed twice: once above to read the root, and again
                        // by the serializer into the typed message.
                        retVal = Serialize(HandleMessage(Deserialize<PrepareVM_Msg>(msg)));
                        break;
                    case "StartVM_Msg":
                        retVal = Serialize(HandleMessage(Deserialize<StartVM_Msg>(msg)));
                        break;
                    case "SaveVM_Msg":
                        retVal = Serialize(HandleMessage(Deserialize<SaveVM_Msg>(msg)));
                        break;
                    case "PowerOffVM_Msg":
                        retVal = Serialize(HandleMessage(Deserialize<PowerOffVM_Msg>(msg)));
                        break;
                    case "RevertVM_Msg":
                        retVal = Serialize(HandleMessage(Deserialize<RevertVM_Msg>(msg)));
                        break;
                    case "DisconnectVM_Msg":
                        retVal = Serialize(HandleMessage(Deserialize<DisconnectVM_Msg>(msg)));
                        break;
                    case "Disconnect_Msg":
                        retVal = Serialize(HandleMessage(Deserialize<Disconnect_Msg>(msg)));
                        break;
                }
            }
            catch (Exception e)
            {
                // The exception type and stack are dropped; only Message crosses back.
                retVal = Serialize(new Error_Msg() { Message = e.Message });
            }
            return retVal;
        }

        private byte[] Serialize<T>(T o)
        {
            System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(T));
            MemoryStream ms = new MemoryStream();
            xs.Serialize(ms, o);
            // ToArray returns just the bytes written, not the stream's spare buffer capacity.
            return ms.ToArray();
        }

        private T1 Deserialize<T1>(byte[] msg)
        {
            System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(T1));
            MemoryStream ms = new MemoryStream(msg);
            return (T1)xs.Deserialize(ms);
        }

        private VMWareWorkstationManagement _provider;

        /// <summary>
        /// The provider is created before Config is read, so it exists even if this message then
        /// fails. A null Config, or two entries with the same Name, makes ToDictionary throw, and
        /// that becomes an Error_Msg.
        /// </summary>
        private PrepareVM_Msg.Result HandleMessage(PrepareVM_Msg msg)
        {
            if (_provider == null)
            {
                _provider = new VMWareWorkstationManagement();
            }
            return new PrepareVM_Msg.Result()
            {
                VMIdentifier = AddVM(_provider.PrepareVM(msg.Config.ToDictionary(v => v.Name, v => v.Value)))
            };
        }

        private Guid AddVM(object p)
        {
            // A fresh Guid on every call, so preparing twice gives two separate tokens.
            Guid retVal = Guid.NewGuid();
            _vm_token_mapping[retVal] = p;
            return retVal;
        }

        private NullResult_Msg HandleMessage(StartVM_Msg msg)
        {
            // With no provider or an unknown token this throws, and the caller gets an Error_Msg.
            _provider.StartVM(LookupVMToken(msg.VMIdentifier));
            return new NullResult_Msg();
        }

        private object LookupVMToken(Guid guid)
        {
            object retVal;
            if (!_vm_token_mapping.TryGetValue(guid, out retVal))
            {
                throw new ApplicationException("No vm was found with the specified token");
            }
            return retVal;
        }

        private NullResult_Msg HandleMessage(SaveVM_Msg msg)
        {
            _provider.SaveVM(LookupVMToken(msg.VMIdentifier));
            return new NullResult_Msg();
        }

        private NullResult_Msg HandleMessage(PowerOffVM_Msg msg)
        {
            _provider.PowerOffVM(LookupVMToken(msg.VMIdentifier));
            return new NullResult_Msg();
        }

        private NullResult_Msg HandleMessage(RevertVM_Msg msg)
        {
            _provider.RevertVM(LookupVMToken(msg.VMIdentifier));
            return new NullResult_Msg();
        }

        private NullResult_Msg HandleMessage(DisconnectVM_Msg msg)
        {
            // The provider is disconnected before the token is dropped, so if it throws, the token
            // stays usable for a retry.
            _provider.Disconnect(LookupVMToken(msg.VMIdentifier));
            if (_vm_token_mapping.ContainsKey(msg.VMIdentifier))
            {
                _vm_token_mapping.Remove(msg.VMIdentifier);
            }
            return new NullResult_Msg();
        }

        private NullResult_Msg HandleMessage(Disconnect_Msg msg)
        {
            // Until a later PrepareVM_Msg creates a new provider, VM messages fail with Error_Msg.
            _provider.Disconnect();
            _provider = null;
            return new NullResult_Msg();
        }
    }
}
