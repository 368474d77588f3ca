using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml;

namespace TaskManager
{
	/// <summary>
	/// The results log of a batch: &lt;TaskResults&gt; with one &lt;File target=".."&gt; per finished file,
	/// holding the result nodes its tasks wrote (the same layout as GuiTaskBroker.GetTaskResultsForFiles).
	/// </summary>
	public class BatchResultsLogOut : IDisposable
	{
		private XmlTextWriter _writer;
		private readonly XmlDocument _xml_doc = new XmlDocument();

		public BatchResultsLogOut(string out_file, StringCollection input_file_names)
		{
			OutFile = out_file;
			// A long \\?\UNC\server\share path is opened as \\server\share; OutFile keeps the path
			// as given.
			_writer = new XmlTextWriter(new StreamWriter(out_file.Replace(@"\\?\UNC\", @"\\"), false));
			_writer.Formatting = Formatting.Indented;
			// TaskResults stays open until Dispose; one Input element per input file comes before
			// any File element.
			_writer.WriteStartElement("TaskResults");
			foreach (string input_file in input_file_names)
			{
				_writer.WriteStartElement("Input");
				_writer.WriteAttributeString("file", input_file);
				_writer.WriteEndElement();
			}
			// Flushed so the header is on disk before any task finishes.
			_writer.Flush();
		}

		public string OutFile { get; private set; }

		/// <summary>
		/// The document the tasks' result nodes are created in.
		/// </summary>
		public XmlDocument xml_doc
		{
			get { return _xml_doc; }
		}

		public void write_file_results(GuiTaskBroker.FileTasks file)
		{
			// The lock serialises writes from worker threads and against Dispose; after Dispose,
			// calls do nothing.
			lock (this)
			{
				if (_writer == null) return;
				_writer.WriteStartElement("File");
				_writer.WriteAttributeString("target", file.FileName);
				// The result's inner XML is copied unescaped, so it must be well-formed.
				_writer.WriteRaw(file.CurrentTask.details.result.InnerXml);
				_writer.WriteEndElement();
				_writer.Flush();
			}
		}

		public void Dispose()
		{
			lock (this)
			{
				if (_writer == null) return;
				// Closes TaskResults; a second Dispose does nothing.
				_writer.WriteEndElement();
				_writer.Close();
				_writer = null;
			}
		}
	}
}
