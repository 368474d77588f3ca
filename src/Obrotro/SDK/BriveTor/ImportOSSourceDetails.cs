using System;
using BriveTor.ASM.Common.WebServices;
using Obrotro.SDK.BriveTor.Properties;
using System.Globalization;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// Specifies the details required for importing a snapshot.
    /// </summary>
    public class ImportOSSourceDetails : IImportDetails
    {
        /// <summary>
        /// The constructor for the ImportOSSourceDetails class
        /// </summary>
        /// <param name="sourceFilePath">The path to the snapshot</param>
        /// <param name="name">Name for the new OS Image.</param>
        public ImportOSSourceDetails(string sourceFilePath, string name)
        {
            // Null and empty are rejected with different exception types. A whitespace-only path
            // or name still passes.
            if (sourceFilePath == null)
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentNull, "sourceFilePath"));
            if (sourceFilePath.Length == 0)
                throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentEmpty, "sourceFilePath"));

            if (name == null)
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentNull, "name"));
            if (name.Length == 0)
                throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentEmpty, "name"));

            // Both checks only guard construction. The properties have public setters, so later
            // assignments are not validated.
            this.SourceFilePath = sourceFilePath;
            this.Name = name;
        }

        /// <summary>
        /// Set this property to the OSImage that this import should replace. null means create new OSImage.
        /// </summary>
        public OSImage ImageToReplace { get; set; }


        /// <summary>
        /// The name of the new OS Image 
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The Description of the new OS Image 
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The version of the new OS Image 
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// The product name of the new OS Image 
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Specifies the path to the snapshot file
        /// </summary>
        public string SourceFilePath { get; set; }
    }
}
