namespace BriveTor.ASM.Common.WebServices {
    using System;
    using System.Text;
    
    
    // The server's Application.escape_strings sends these strings base64-encoded (UTF-8); the client decodes them.
    public partial class Application {
        
        private static string unescape(string value) {
            // Null stays null so absent fields pass through; text that is not valid base64 throws
            // FormatException.
            return value == null ? null : Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }
        
        /// <summary>
        /// Call once per received object, because a second call decodes plain text again and may
        /// throw. A throw partway leaves earlier fields decoded and later ones still encoded.
        /// </summary>
        public void unescape_strings() {
            this.ImportErrors = unescape(this.ImportErrors);
            this.LoadedBy = unescape(this.LoadedBy);
            this.Manufacturer = unescape(this.Manufacturer);
            this.Name = unescape(this.Name);
            this.PackageCode = unescape(this.PackageCode);
            this.ProductCode = unescape(this.ProductCode);
            this.ProductLanguage = unescape(this.ProductLanguage);
            this.ProductName = unescape(this.ProductName);
            this.RealManufacturer = unescape(this.RealManufacturer);
            this.RealProductName = unescape(this.RealProductName);
            this.RealVersionString = unescape(this.RealVersionString);
            this.SourceFile = unescape(this.SourceFile);
            this.OriginalSourceFile = unescape(this.OriginalSourceFile);
            this.State = unescape(this.State);
            this.UpgradeCode = unescape(this.UpgradeCode);
            this.VersionString = unescape(this.VersionString);
        }
    }
}
