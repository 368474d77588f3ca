using System;
using System.IO;
using System.IO.Pipes;

namespace LanroNiaAutomation
{
    /// <summary>
    /// The automation's messages to the program that started it: a named pipe (PipeName, \\.\pipe\name) that a client
    /// connects to and reads a message a line from; a message sent while no client is connected is dropped.
    /// </summary>
    internal class NamedPipeServer
    {
        private NamedPipeServerStream _pipe;
        private StreamWriter _writer;

        public string PipeName { get; set; }

        public bool Running { get; private set; }

        public void Start()
        {
            // Only the text after the last backslash is used, so "\\.\pipe\name" and "name" both
            // open "name"; with no backslash, LastIndexOf gives -1 and the whole string is kept.
            // One instance, outbound only, asynchronous so BeginWaitForConnection is allowed.
            _pipe = new NamedPipeServerStream(PipeName.Substring(PipeName.LastIndexOf('\\') + 1), PipeDirection.Out, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            _pipe.BeginWaitForConnection(result =>
            {
                _pipe.EndWaitForConnection(result);
                // The writer exists only once a client has connected; until then SendMessage
                // returns without writing. AutoFlush sends each line at once.
                _writer = new StreamWriter(_pipe) { AutoFlush = true };
            }, null);
            Running = true;
        }

        public void SendMessage(string message)
        {
            // Read once into a local so that a reset of _writer to null between the check and the
            // write cannot be dereferenced.
            StreamWriter writer = _writer;
            if (writer == null)
                return;
            try
            {
                writer.WriteLine(message);
            }
            catch (IOException)
            {
                // the client has gone
                _writer = null;
            }
        }
    }
}
