/*
 * Holds the per-task settings that the task manager passes to a task: input and output locations,
 * logger, batch signature, the XML result node and a GUI-thread invoker. Tasks call the
 * build_output_file_name methods to turn these settings into a concrete output path. Clone gives
 * each task its own shallow copy, so reference-type values such as the logger, result node and
 * data object stay shared between copies.
 */
using System;
using System.Xml;
using System.IO;

namespace TaskManager
{
    public class TaskParams : ICloneable
    {
        private string _file_key;
        private string _input_file;
        private string _output_file;
        private string _output_folder;
        private Logger _logger;
        private string _batch_signature;
        private bool _overwrite_output;
        private string _output_base_name;
        private string _file_data;
        private object _data;
        private XmlNode _result;
        private Action<Action<object>, object> _gui_invoker;

        /// <summary>
        /// The result node is fixed at construction; the public result property has no setter, so
        /// this is the only place it is assigned.
        /// </summary>
        public TaskParams(XmlNode result_p)
        {
            _result = result_p;
        }

        internal string file_key
        {
            get { return _file_key; }
            set { _file_key = value; }
        }

        //! Input file for task to use.
        public string input_file
        {
            get { return _input_file; }
            set { _input_file = value; }
        }

        //! Output file from task to use
        public string output_file
        {
            get { return _output_file; }
            internal set { _output_file = value; }
        }

        //! Output folder from task to use.
        public string output_folder
        {
            get { return _output_folder; }
            internal set { _output_folder = value; }
        }

        //! Logger for task. Points to the Task Manager's current logger
        public Logger logger
        {
            get { return _logger; }
            set { _logger = value; }
        }

        //! Unique string signature of the current batch
        public string batch_signature
        {
            get { return _batch_signature; }
            set { _batch_signature = value; }
        }

        //! True to overwrite output file.
        public bool overwrite_output
        {
            get { return _overwrite_output; }
            internal set { _overwrite_output = value; }
        }

        //! If provided, the output base file name.
        public string output_base_name
        {
            get { return _output_base_name; }
            set { _output_base_name = value; }
        }

        internal string file_data
        {
            get { return _file_data; }
            set { _file_data = value; }
        }

        internal object data
        {
            get { return _data; }
            set { _data = value; }
        }

        internal string build_output_file_name(string extension)
        {
            return build_output_file_name(output_folder, extension);
        }

        /// <summary>
        /// Builds root + separator + [batch_signature] + output_base_name + extension; when
        /// overwrite is off it keeps prefixing "New " until no file of that name exists. Example:
        /// root "C:\out", signature "B1_", base "setup", extension ".xml" gives
        /// "C:\out\B1_setup.xml", then "C:\out\New B1_setup.xml" if that exists. With overwrite on,
        /// the result is "C:\out\setup.xml".
        /// </summary>
        internal string build_output_file_name(string root, string extension)
        {
            string path = root + Path.DirectorySeparatorChar;
            string base_name = "";
            if (!overwrite_output)
            {
                base_name += batch_signature;
            }
            base_name += output_base_name + extension;
            if (!overwrite_output)
            {
                // The existence check uses the path with a long-path UNC prefix turned into a
                // plain "\\server" form, but the returned path keeps the caller's original form.
                while (File.Exists((path + base_name).Replace(@"\\?\UNC\", @"\\")))
                {
                    base_name = "New " + base_name;
                }
            }

            return path + base_name;
        }

        /// <summary>
        /// Variant naming scheme: base name, a double underscore, then the batch signature with
        /// trailing underscores trimmed. Example: base "setup", signature "B1_", extension ".xml"
        /// gives "setup__B1.xml", or "setup__.xml" when overwriting.
        /// </summary>
        internal string build_output_file_name2(string extension)
        {
            string path = output_folder + Path.DirectorySeparatorChar;
            string base_name = output_base_name + "__";
            if (!overwrite_output)
            {
                base_name += batch_signature.TrimEnd(new[] { '_' });
            }
            base_name += extension;
            if (!overwrite_output)
            {
                while (File.Exists((path + base_name).Replace(@"\\?\UNC\", @"\\")))
                {
                    base_name = "New " + base_name;
                }
            }

            return path + base_name;
        }

        //! The task's result node.
        public XmlNode result
        {
            get { return _result; }
        }

        //! Delegate that allows a call to be made on the Gui thread (if there is one).  Use for any tasks that show UI's to prevent cross thread deadlocks.
        public Action<Action<object>, object> gui_invoker
        {
            get { return _gui_invoker; }
            set { _gui_invoker = value; }
        }

        /// <summary>
        /// Shallow copy: strings and flags are copied, while the logger, result node, data object
        /// and invoker are shared with the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
