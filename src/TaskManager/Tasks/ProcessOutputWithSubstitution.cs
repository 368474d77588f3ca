using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace TaskManager.Tasks
{
    /// <summary>
    /// Writes each line a process outputs to a writer, with what the pattern matches replaced (in the first line that
    /// matches only, when once is set).
    /// </summary>
    class ProcessOutputWithSubstitution
    {
        TextWriter _output;
        Regex _pattern;
        string _replacement;
        bool _once;
        bool _substituted;

        public ProcessOutputWithSubstitution(TextWriter output, Regex pattern, string replacement, bool once)
        {
            _output = output;
            _pattern = pattern;
            _replacement = replacement;
            _once = once;
        }

        public void ProcessOutputHandler(object process, DataReceivedEventArgs line)
        {
            // A null Data marks the end of the stream; it is skipped rather than written as an
            // empty line.
            if (line.Data == null)
                return;

            string text = line.Data;
            // With once set, after the first substitution later lines are written unchanged
            // without testing the pattern.
            if (!(_once && _substituted) && _pattern.IsMatch(text))
            {
                text = _once ? _pattern.Replace(text, _replacement, 1) : _pattern.Replace(text, _replacement);
                _substituted = true;
            }
            // Handlers run on pool threads; the lock keeps lines whole when one writer also serves
            // other handlers.
            lock (_output)
            {
                _output.WriteLine(text);
            }
        }
    }
}
