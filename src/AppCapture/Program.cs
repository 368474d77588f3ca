using System;
using System.IO;
using System.Windows.Forms;

namespace AppCapture
{
	/// <summary>
	/// AppCapture [manifest | package.appcapture_pkg | restart file]: with a file, the full-screen capture of it (the
	/// restart file saved before a reboot resumes one); without, the wizard that asks for the capture manifest.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			if (args.Length > 0 && args[0] == "-do_nothing")
				return 0; // started while a shutdown may be in progress, to see whether it was cancelled

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			if (args.Length == 0)
			{
				Application.Run(new global::AppCapture.Main());
				return 0;
			}

			string path = args[0];
			ExecutionProfileRestart restart_data = null;
			// Any .xml argument is read as restart data, so a manifest has to be passed under
			// another extension. The comparison is case-sensitive.
			if (Path.GetExtension(path) == ".xml")
			{
				restart_data = ExecutionProfileRestart.Deserialize(path);
				path = restart_data.CaptureManifestPath;
			}
			Application.Run(new MainFullScreen(path, restart_data));
			return 0;
		}
	}
}
