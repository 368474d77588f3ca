/*
 * Contract for a disposable TCP link with raw byte Send/Receive and TransactMessage, which sends
 * an object and returns a typed reply or throws E's exception.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Xml.Serialization;

namespace BriveTor.LanroNia.VMManagement {
    public interface ITCPMessageTransport:IDisposable {
        string RemoteAddress { get; set; }
        int Port {get;set;}
        T TransactMessage<T, E>(object msg)
                where E : IRepresentException;
        int Send(byte[] data);
        int Receive(byte[] result_bytes,int offset);
    }
}
