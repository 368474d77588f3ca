using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System;

namespace BriveTor.ASM.Controls
{
	/// <summary>
	/// A RichTextBox capable of behaving as a expected from a log-like control.
	/// </summary>
    public class LogTextBox : RichTextBox
    {
		public LogTextBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The box is output only. Key presses are swallowed, and the caret is hidden on click and
		/// focus.
		/// </summary>
		void InitializeComponent()
		{
			MouseClick += (s, e) =>
			{
				HideCaret(this.Handle);
			};

			Enter += (s, e) =>
			{
				HideCaret(this.Handle);
			};

			KeyPress += (s, e) =>
			{
				e.Handled = true;
			};

			ReadOnly = true;
		}

		/// <summary>
		/// Simply appends a line and scrolls to the current caret position.
		/// </summary>
		/// <param name="line">Text of line.</param>
		public void AppendLine(string line)
		{
			AppendText(line + Environment.NewLine);
			ScrollToCaret();
		}

		/// <summary>
		/// Appends a line of error text.
		/// </summary>
		/// <param name="errorMessage">Error text to append.</param>
		public void AppendError(string errorMessage)
		{
			var offset = TextLength;

			AppendLine(errorMessage);

			var endOffset = TextLength;
			// Colours exactly the appended text, newline included. Clearing the length afterwards
			// keeps the selection from spreading to later appends.
			Select(offset, endOffset - offset);
			SelectionColor = System.Drawing.Color.Red;
			SelectionLength = 0;
		}

		/// <summary>
		/// Hides the system caret.
		/// </summary>
		public void HideCaret()
		{
			HideCaret(this.Handle);
		}

		/// <summary>
		/// Removes the last line added to the control.
		/// </summary>
		protected void RemoveLastLine()
		{
			// Must make non-readonly in order to remove.
			NonReadOnlyMode(() =>
				{
					var line = GetLastLine();
					var len = line.Length;

					// RichTextBox stores each newline as one character, so this removes the last
					// line plus its newline. For "a\nb\n" (length 4) it selects offset 2, length
					// 2.
					Select(TextLength - len - 1, len + 1);
					SelectedText = string.Empty;

					HideCaret(this.Handle);
				});
		}

		/// <summary>
		/// Appends a dot to the end of the last line.
		/// </summary>
		protected void AppendProgressDot()
		{
			// Must make non-readonly to insert text
			NonReadOnlyMode(() =>
				{
					// Inserts before the last character of the last line. For "abc\n" (length 4)
					// the dot lands at offset 2, giving "ab.c\n". The last line needs at least one
					// character.
					Select(TextLength - 2, 0);
					SelectedText = ".";
					Select(TextLength, 0);

					HideCaret(this.Handle);
				});
		}

		/// <summary>
		/// Appends a line to the log text box before then last line.
		/// </summary>
		/// <param name="line">Line to append.</param>
		protected void AppendBeforeLastLine(string line)
		{
			// Must make non-readonly to insert text
			NonReadOnlyMode(() =>
				{
					// Start of the last line. For "a\nb\n" this is 4 - 1 - 1 = 2, so the new line
					// lands before "b".
					Select(TextLength - GetLastLine().Length - 1, 0);
					SelectedText = line + Environment.NewLine;
					Select(TextLength, 0);

					ScrollToCaret();

					HideCaret(this.Handle);
				});
		}

		/// <summary>
		/// Gets the last line of text in the control.
		/// </summary>
		/// <returns>Last line of text.</returns>
		protected string GetLastLine()
		{
			var lineCount = Lines.Count();
			// Text with no newline yields at most one entry. Callers must accept null.
			if (lineCount <= 1) { return null; }
			// Skip last line because it will always be empty
			return Lines[lineCount - 2];
		}

		void NonReadOnlyMode(Action nonReadOnlyAction)
		{
			ReadOnly = false;
			nonReadOnlyAction();
			ReadOnly = true;
		}

		/// <summary>
		/// Win32 HideCaret. The return value is ignored here.
		/// </summary>
		[DllImport("user32.dll")]
		protected static extern int HideCaret(IntPtr hwnd); 
    }
}
