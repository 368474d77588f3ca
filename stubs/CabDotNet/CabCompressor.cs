// Stand-in for Mischel.CabDotNet's CabCompressor (a wrapper of Windows' cabinet.dll FCI): gathers the
// files added and writes the cabinet CabInfo names with Debian's gcab (apt-get install gcab).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Mischel.CabDotNet
{
    public enum FciCompression
    {
        MSZip
    }

    public class CabInfo
    {
        public int MaxCabinetSize;
        public int MaxFolderSize;
        public int HeaderReserve;
        public int FolderReserve;
        public int DataReserve;
        public int CabinetNumber;
        public int DiskNumber;
        public int SetId;
        public string DiskName;
        public string CabPath;
        public string CabName;
    }

    public class CabCompressor : IDisposable
    {
        private readonly List<KeyValuePair<string, string>> files = new List<KeyValuePair<string, string>>();

        public CabInfo CabInfo { get; } = new CabInfo();

        public object UserData { get; set; }

        public void AddFile(string fileName, string nameInCab, bool execute, FciCompression compression)
        {
            files.Add(new KeyValuePair<string, string>(fileName, nameInCab));
        }

        // gcab writes one folder per cabinet.
        public void FlushFolder()
        {
        }

        public void FlushCabinet()
        {
            if (files.Count == 0)
                return;
            string staging = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(staging);
            try
            {
                var args = new List<string>();
                foreach (var file in files)
                {
                    File.Copy(file.Key, Path.Combine(staging, file.Value));
                    args.Add(Quote(file.Value));
                }
                string cab = Path.Combine(CabInfo.CabPath.TrimEnd('\\', '/').Replace('\\', Path.DirectorySeparatorChar), CabInfo.CabName);
                var start = new ProcessStartInfo("gcab", "--create --zip --nopath " + Quote(Path.GetFullPath(cab)) + " " + string.Join(" ", args))
                {
                    WorkingDirectory = staging,
                    UseShellExecute = false,
                    RedirectStandardError = true
                };
                using (Process gcab = Process.Start(start))
                {
                    string error = gcab.StandardError.ReadToEnd();
                    gcab.WaitForExit();
                    if (gcab.ExitCode != 0)
                        throw new IOException("gcab failed to write " + cab + ": " + error);
                }
                files.Clear();
            }
            finally
            {
                Directory.Delete(staging, true);
            }
        }

        private static string Quote(string arg)
        {
            return "\"" + arg.Replace("\"", "\\\"") + "\"";
        }

        public void Dispose()
        {
            FlushCabinet();
        }
    }
}
