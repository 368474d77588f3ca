using System;
using System.Xml;
using System.Xml.Xsl;

namespace BriveTor.ASM.Administration
{
    /// <summary>
    /// Runs an XSLT sheet over an XML file and writes the result as WordML. All three file names
    /// must be set before TransformXmltoWordML is called.
    /// </summary>
    public class ConvertXmltoWordML
    {
        /// <summary>
        /// Gets or sets the XSLT filename.
        /// </summary>
        /// <value>The XSLT filename.</value>
        public string XsltFilename { get; set; }

        /// <summary>
        /// Gets or sets the XML filename.
        /// </summary>
        /// <value>The XML filename.</value>
        public string XmlFilename { get; set; }
        
        /// <summary>
        /// Gets or sets the wordml filename.
        /// </summary>
        /// <value>The wordml filename.</value>
        public string WordMlFilename { get; set; }

        /// <summary>
        /// Inputs the xml filename, output the Word XML filename and the XSLT filename.
        /// </summary>
        /// <returns>True if success in transformation; false otherwise</returns>
        public bool TransformXmltoWordML()
        {
            bool xlstTransformOK = false;
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities named by the input file are not
            // fetched.
            doc.XmlResolver = null;
            try
            {
                doc.Load(XmlFilename); // Loads Input File into XML Document
                TransformToDoc(doc);
                xlstTransformOK = true;  
            }
            catch (XmlException testXmlException)
            {
                Console.WriteLine(testXmlException.Message);
                xlstTransformOK = false;
            }
            return xlstTransformOK;
        }

        /// <summary>
        /// Transforms the doc.
        /// </summary>
        /// <param name="doc">The doc.</param>
        private void TransformToDoc(XmlDocument doc)
        {
            try
            {
                // The output file is created before the sheet is loaded. A sheet that fails to
                // load can therefore leave an empty output file behind.
                XmlWriter w = XmlWriter.Create(WordMlFilename); // Setup Output File for XmlWriter
                XslCompiledTransform t = new XslCompiledTransform(); // Use XSLT for Transform
                t.Load(XsltFilename); // Parse XSLT Sheet
                t.Transform(doc, null, w); // Transform from XML Source to Word ML Output through XSLT
                w.Close();
            }
            catch (Exception testException)
            {
                Console.WriteLine(testException.Message);
                // The original exception is kept as the inner exception, so the caller's single
                // catch sees every failure.
                throw new XmlException(testException.Message, testException);
            }

        }
    }
}
