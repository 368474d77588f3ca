/*
 * Shapes report output for XML serialization. It holds a list of per-application RAG rows, and
 * expanded detail tables made of headers, styling entries and rows of string data.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ApplicationReportRAGS
    {
        /// <summary>
        /// Written as an element named app_rags. The list starts empty, so callers can add rows
        /// without creating it.
        /// </summary>
        [XmlArray("app_rags")]
        public List<ReportAppRAGS> app_rags = new List<ReportAppRAGS>();
    }

    [Serializable]
    public class ReportAppRAGS
    {
        public String ext_trust;
        public String product_name;

        /// <summary>
        /// The integer fields start at -1 and product_rag starts at "U" until assigned.
        /// </summary>
        public Int32 application_id = -1;
        public Int32 sticky_application_id = -1;
        public Int32 module_id = -1;
        public Int32 standard = -1;
        public Int32 customised = -1;
        public Int32 action = -1;

        public Int32? ext_rag = 0;
        public Int32? journal_rag = 0;

        public String product_rag = "U";
    }

    [Serializable]
    public class ReportExpandedDetails
    {
        /// <summary>
        /// Serialized as an XML attribute rather than a child element.
        /// </summary>
        [XmlAttribute("identifier")]
        public String identifier;
        [XmlArray("headers")]
        public List<String> headers = new List<string>();
        [XmlArray("styling")]
        public List<String> styling = new List<string>();
        [XmlArray("data")]
        public List<List<String>> data = new List<List<String>>();

    }
}
