/*
 * Declares three log severities and an internal automation contract to run, cancel and clear.
 */
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;

namespace LanroNiaAutomation
{
	public enum LogType
	{
		Information,
		Warning,
		Error
	}

	internal interface IAutomation
	{
		void Run();
		void Cancel();
		void Clear();
	}
}  // LanroNiaAutomation

// end of file
