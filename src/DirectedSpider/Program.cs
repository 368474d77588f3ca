using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Spider.Common;
using DirectedSpider.Common;
using DirectedSpider.SpiderForms;

namespace DirectedSpider
{
    /// <summary>
    /// DirectedSpider.exe --url url[;url...] --depth n --out folder [--vdir] [--subdomains] [--manual] [--detectForms]
    /// [--start] [--auto-close] [--gui] [--auto-close-dialogs] [--enable-proxy-dialog] [--domain-inclusion-list d[;d...]]
    /// [--timeout ms] [--ed --cd n --ld n] [--p --ps ms] [--msi]: captures each site into a folder of the output folder.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            ProgramSettings settings = ParseArguments(args);
            // Without a --url or --out the program exits with 1 before creating any folder or log.
            if (settings.urls.Count == 0 || string.IsNullOrEmpty(settings.captureOutputDirectory))
            {
                Console.Error.WriteLine("usage: DirectedSpider --url <url>[;<url>...] --depth <n> --out <folder> [options]");
                return 1;
            }
            // Sitemaps and the move to the output folder use these paths from settings, not the
            // ones the Spider builds in its constructor.
            settings.ContentStoreRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "AppData", "LocalLow", WebCapture.Storage.ContentStore.STORE_BASE_FOLDER_TOKEN);
            settings.ContentStorePageDirectory = Path.Combine(settings.ContentStoreRoot, "Rendered", "Pages");

            // The folder must exist before the log listener, because the log file is created
            // inside it.
            Directory.CreateDirectory(settings.captureOutputDirectory);
            var log = new TextWriterTraceListener(Path.Combine(settings.captureOutputDirectory, "DirectedSpider.log"));
            Trace.Listeners.Add(log);
            var results = new List<SpiderResult>();
            try
            {
                var spider = new Spider(settings);
                if (settings.useGui)
                {
                    Application.EnableVisualStyles();
                    MainForm gui = null;
                    // The lambda reads the gui variable when MainForm calls it, so it sees the
                    // form assigned here. If the form closes without running, results stays empty
                    // and the exit code is 1.
                    gui = new MainForm(spider, () => results = Run(spider, settings, gui, gui.AddLog), settings.AutoStart, settings.AutoClose);
                    Application.Run(gui);
                }
                else
                {
                    results = Run(spider, settings, null, Console.WriteLine);
                }
            }
            finally
            {
                // The listener is removed even if spidering throws; the exception still propagates
                // out of Main.
                Trace.Listeners.Remove(log);
                log.Close();
            }
            // A run cancelled midway returns fewer results than urls, so it exits with 1 even when
            // every site that ran succeeded.
            return results.Count == settings.urls.Count && results.All(r => r.Type == SpiderResultType.Succeeded) ? 0 : 1;
        }

        /// <summary>
        /// Spiders each site in turn, reporting what the spider does
        /// </summary>
        private static List<SpiderResult> Run(Spider spider, ProgramSettings settings, Form gui, Action<string> report)
        {
            // These handlers are added on every call to Run.
            spider.raiseCurrentSite += (url, handle) => report("Site: " + url);
            spider.RaiseNewStatus += (sender, message, url) => report(url == null ? message : message + " " + url.Url);
            spider.raiseNewLogEvent += message => report(message);
            spider.ExceptionRaised += (sender, url, message) => report(message);
            spider.FinishedTraversing += (sender, url, handle) => report("Finished traversing " + url.Url);

            var results = new List<SpiderResult>();
            foreach (string url in settings.urls)
            {
                // Cancel is checked only between sites; the site in progress finishes its own
                // shutdown first.
                if (SpiderCommands.CancelFlag)
                {
                    break;
                }
                // The page folder is recreated for each site, because the content store is moved
                // to the output folder at the end of every site.
                Directory.CreateDirectory(settings.ContentStorePageDirectory);
                // The skip flag starts false for every site.
                bool skip = false;
                SpiderResult result = spider.Start(gui, url, settings.depth, settings.detectForms, settings.useManual, ref skip);
                report(string.Format("{0}: {1} - {2} ({3})", url, result.Type, result.Reason, result.OutputLocation));
                results.Add(result);
            }
            return results;
        }

        public static ProgramSettings ParseArguments(string[] args)
        {
            // Defaults: a 60000 ms browser timeout and one capture allowed per url.
            var settings = new ProgramSettings
            {
                cmd = args,
                urls = new List<string>(),
                inclusionDomains = new List<string>(),
                browserTimout = 60000,
                DuplicatesCountForUrl = 1
            };
            for (int i = 0; i < args.Length; i++)
            {
                // Value options read args[++i]. A value option given last throws
                // IndexOutOfRangeException, a bad number throws FormatException, and unknown
                // arguments are ignored.
                switch (args[i])
                {
                    // --url and --domain-inclusion-list may repeat; each occurrence appends to the
                    // list.
                    case "--url": settings.urls.AddRange(List(args[++i])); break;
                    case "--depth": settings.depth = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
                    case "--out": settings.captureOutputDirectory = args[++i]; break;
                    case "--vdir": settings.restrictToLastVirtualDirectory = true; break;
                    case "--subdomains": settings.includeSubdomains = true; break;
                    case "--manual": settings.useManual = true; break;
                    case "--detectForms": settings.detectForms = true; break;
                    case "--start": settings.AutoStart = true; break;
                    case "--auto-close": settings.AutoClose = true; break;
                    case "--gui": settings.useGui = true; break;
                    case "--auto-close-dialogs": settings.autoCloseDialogsAndPopups = true; break;
                    case "--enable-proxy-dialog": settings.allowProxyPopup = true; break;
                    case "--domain-inclusion-list": settings.inclusionDomains.AddRange(List(args[++i])); break;
                    case "--timeout": settings.browserTimout = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
                    case "--ed": settings.AllowDuplicates = true; break;
                    case "--cd": settings.DuplicatesCountForUrl = uint.Parse(args[++i], CultureInfo.InvariantCulture); break;
                    case "--ld": settings.DuplicatesDifference = uint.Parse(args[++i], CultureInfo.InvariantCulture); break;
                    case "--p": settings.DelayCapturing = true; break;
                    case "--ps": settings.CaptureDelaySize = uint.Parse(args[++i], CultureInfo.InvariantCulture); break;
                    case "--msi": settings.mustGenerateMSI = true; break;
                }
            }
            return settings;
        }

        private static IEnumerable<string> List(string value)
        {
            // "a; ;b" gives "a" and "b"; blank entries are dropped.
            return value.Split(';').Select(v => v.Trim()).Where(v => v.Length > 0);
        }
    }
}
