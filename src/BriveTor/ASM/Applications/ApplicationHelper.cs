/*
 * Maps an application's state text and source category to small status icons and a tooltip label.
 * Each group of icons is cloned from the image resources on the first call of the method that
 * needs it, then kept in static fields. Later calls return those same Bitmap instances, so every
 * caller shares them. The state icons and the source icons load as separate groups under one
 * shared lock. The tooltip text uses no images.
 */
using System.Drawing;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Applications
{
    internal static class ApplicationHelper
    {
        /// <summary>
        /// Guards both lazy-load blocks below; one lock object serves both icon groups.
        /// </summary>
        private static readonly object lock_object = new object();

        /// <summary>
        /// Also serves as the loaded flag for the state icons. It is assigned last in the loading
        /// block, so once it is non-null every other state icon is already set.
        /// </summary>
        private static Bitmap _extraction_succeeded_14x14_error;
        private static Bitmap _extraction_succeeded_16x16;
        private static Bitmap _reports_16x16_32_error;
        private static Bitmap _reports_16x16_32;
        private static Bitmap _reports_stale_16x16_32_error;
        private static Bitmap _reports_stale_16x16_32;
        private static Bitmap _importing_16x16_32;

        /// <summary>
        /// Assigned last when the source icons load, so a non-null value means the whole source
        /// group is ready.
        /// </summary>
        private static Bitmap _package_appv;
        private static Bitmap _cached;
        private static Bitmap _packaged;
        private static Bitmap _web_app;
        private static Bitmap _unknown;
        private static Bitmap _snapshot;

        private static Bitmap _document_info_16;

        /// <summary>
        /// Clones the resource on first use and returns that same instance afterwards, separately
        /// from the two icon groups.
        /// </summary>
        public static Bitmap GetDocumentInfoImage()
        {
            return _document_info_16 ??
                   (_document_info_16 = (Bitmap)Properties.Images.document_info_16.Clone());
        }

        /// <summary>
        /// Imported and Ready share one icon pair, and Analysed and Stale each have a normal and an
        /// error icon. Loading and Generating report data ignore hasError, and any other non-null
        /// state falls back to the plain stale icon. For example, ("Analysed", true) gives the
        /// reports error icon and ("Paused", true) gives the stale icon.
        /// </summary>
        public static Bitmap GetApplicationStateImage(string applicationState, bool hasError)
        {
            // Checked once without the lock and again inside it, so the clones are made only once
            // and later calls skip the lock.
            if (_extraction_succeeded_14x14_error == null)
            {
                lock (lock_object)
                {
                    if (_extraction_succeeded_14x14_error == null)
                    {
                        _extraction_succeeded_16x16 =
                            (Bitmap)Properties.Images.extraction_succeeded_16x16.Clone();

                        _reports_16x16_32_error =
                            (Bitmap)Properties.Images.reports_16x16_32_error.Clone();
                        
                        _reports_16x16_32 =
                            (Bitmap)Properties.Images.reports_16x16_32.Clone();

                        _reports_stale_16x16_32_error =
                            (Bitmap)Properties.Images.reports_stale_16x16_32_error.Clone();
                        
                        _reports_stale_16x16_32 =
                            (Bitmap)Properties.Images.reports_stale_16x16_32.Clone();

                        _importing_16x16_32 =
                            (Bitmap)Properties.Images.importing_16x16_32.Clone();

                        _extraction_succeeded_14x14_error =
                            (Bitmap)Properties.Images.extraction_succeeded_14x14_error.Clone();
                    }
                }
            }

            // A null state returns null, though the icons have already been loaded by this point.
            if (applicationState != null)
            {
                switch (applicationState)
                {
                    case "Imported":
                    case "Ready":
                        if (hasError) return _extraction_succeeded_14x14_error;
                        return _extraction_succeeded_16x16;

                    case "Analysed":
                        if (hasError)
                            return _reports_16x16_32_error;

                        return _reports_16x16_32;

                    case "Stale":
                        if (hasError)
                            return _reports_stale_16x16_32_error;

                        return _reports_stale_16x16_32;

                    case "Loading":
                        return _importing_16x16_32;

                    case "Generating report data":
                        return _importing_16x16_32;

                    default:
                        return _reports_stale_16x16_32;
                }
            }

            return null;
        }

        /// <summary>
        /// A source ending in .sft, in any case, shows _package_appv for the Cached, Packaged,
        /// Snapshot and WebApplication categories, and Packaged also accepts .appv. original_source
        /// must be non-null for those four categories because EndsWith is called on it. Unknown
        /// ignores it, and any other enum value returns null.
        /// </summary>
        public static Bitmap GetApplicationSourceImage(SourceCategoryEnum sourceCategory, string original_source)
        {
            if (_package_appv == null)
            {
                lock (lock_object)
                {
                    if (_package_appv == null)
                    {
                        _cached = (Bitmap)Properties.Images.cached.Clone();
                        _packaged = (Bitmap)Properties.Images.packaged.Clone();
                        _unknown = (Bitmap)Properties.Images.unknown.Clone();
                        _snapshot = (Bitmap)Properties.Images.snapshot.Clone();
                        _web_app = (Bitmap)Properties.Images.earth.Clone();
                        _package_appv = (Bitmap)Properties.Images.package_appv.Clone();
                    }
                }
            }

            switch (sourceCategory)
            {
                case SourceCategoryEnum.Cached:
                    // "App.SFT" matches because case is ignored and gives _package_appv, while
                    // "App.appv" here still gives _cached since only Packaged checks .appv.
                    if (original_source.EndsWith(".sft", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        return _package_appv;
                    }
                    return _cached;

                case SourceCategoryEnum.Packaged:
                    if (original_source.EndsWith(".sft", System.StringComparison.InvariantCultureIgnoreCase) ||
                            original_source.EndsWith(".appv", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        return _package_appv;
                    }
                    return _packaged;

                case SourceCategoryEnum.Snapshot:
                    if (original_source.EndsWith(".sft", System.StringComparison.InvariantCultureIgnoreCase))
                        return _package_appv;
                    return _snapshot;

                case SourceCategoryEnum.WebApplication:
                    if (original_source.EndsWith(".sft", System.StringComparison.InvariantCultureIgnoreCase))
                        return _package_appv;
                    return _web_app;

                case SourceCategoryEnum.Unknown:
                    return _unknown;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns a fixed label per category; values outside the five listed give null.
        /// </summary>
        public static string GetApplicationToolTip(SourceCategoryEnum sourceCategory, string original_source)
        {
            switch (sourceCategory)
            {
                case SourceCategoryEnum.Cached:
                    return "Cached Application";

                case SourceCategoryEnum.Packaged:
                    return "Packaged Application";

                case SourceCategoryEnum.Snapshot:
                    return "Snapshot Application";

                case SourceCategoryEnum.WebApplication:
                    return "Web Application";

                case SourceCategoryEnum.Unknown:
                    return "Unkown Application";
                default:
                    return null;
            }
        }
    }
}
