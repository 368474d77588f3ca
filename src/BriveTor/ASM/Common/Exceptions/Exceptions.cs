/*
 * Defines the exception types the ASM code throws, most derived from ASMException, plus a helper
 * that carries an exception chain as text inside another exception's message. wrap_and_throw
 * flattens an exception and its inner chain into nested WrappedException XML elements and throws a
 * plain Exception whose message is that XML. The public unwrap_and_throw pulls that XML back out
 * of a SoapException's message and rebuilds the chain by reflection, innermost first, from each
 * element's type name and text. Rebuilding needs each named type to load and to have a constructor
 * taking a message and an inner exception; otherwise the SOAP exception itself is rethrown.
 * BatchExceptions gathers many failures under one message that grows as each is added.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;
using System.Reflection;

namespace BriveTor.ASM.Common.Exceptions
{
    /// <summary>
    /// The protected SerializationInfo constructor is the one a formatter calls to rebuild a
    /// serialized instance.
    /// </summary>
    [Serializable]
    public class ASMException : Exception
    {
        protected ASMException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public ASMException() : base() { }

        public ASMException(string message) : base(message) { }

        public ASMException(string message, Exception inner_exception) : base(message, inner_exception) { }

        /// <summary>
        /// Skips the run of ASMException wrappers at the top of the inner chain and returns the
        /// first exception after them, or the last ASMException if the run reaches the end.
        /// Example: A(ASM) wrapping B(ASM) wrapping an IOException yields the IOException; A
        /// wrapping only B yields B; A wrapping an IOException yields the IOException; an A with no
        /// inner exception yields null.
        /// </summary>
        public Exception MostInner
        {
            get
            {
                Exception inner = this;
                while (inner.InnerException is ASMException) inner = inner.InnerException;
                // When the loop took no step this branch returns InnerException directly, so a
                // bare ASMException gives null rather than itself.
                return inner != this ? inner.InnerException ?? inner : this.InnerException;
            }
        }
    }

    public class NotImplemented : ASMException
    {
        public NotImplemented() : base() { }

        public NotImplemented(string message) : base(message) { }

        public NotImplemented(string message, Exception inner_exception)
            : base(message, inner_exception) { }
    }

    public class EntityExists : ASMException
    {
		public EntityExists() : base() { }

		public EntityExists(string message) : base(message) { }

		public EntityExists(string message, Exception inner_exception)
			: base(message, inner_exception) { }
    }

    [Serializable]
    public class EntityNotFound : ASMException
    {
        protected EntityNotFound(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Calls to this constructor draw a compiler warning through Obsolete, yet it still sets a
        /// generic message so an instance built without arguments is not message-less.
        /// </summary>
        [Obsolete("Exists only for marshalling. Please use a contructor that takes a message detailing which entity was not found.")]
        public EntityNotFound()
            : base("An entity was requested that does not exist")
        { }

        public EntityNotFound(string message)
            : base(message)
        { }

        public EntityNotFound(string message, Exception inner_exception)
            : base(message, inner_exception)
        { }
    }

    public class AccessDenied : ASMException
    {
        public AccessDenied()
            : base("The authenticated user does not have permission to perform the requested operation")
        { }

        public AccessDenied(string message)
            : base(message)
        { }

        public AccessDenied(string message, Exception inner_exception)
            : base(message, inner_exception)
        { }
    }

    /// <summary>
    /// Derives from Exception, not ASMException, so a handler catching ASMException catches neither
    /// this nor UsageExceededException.
    /// </summary>
    [Serializable]
    public class LicenseServerException : Exception
    {
        protected LicenseServerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public LicenseServerException()
            : base()
        { }

        public LicenseServerException(string message)
            : base(message)
        { }

        public LicenseServerException(string message, Exception ex)
            : base(message, ex)
        { }

        public LicenseServerException(Exception ex)
            : base("License Server Exception", ex)
        { }
    }

    [Serializable]
    public class LicenseSynchronisationException : Exception
    {
        protected LicenseSynchronisationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public LicenseSynchronisationException()
            : base()
        { }

        public LicenseSynchronisationException(string message)
            : base(message)
        { }

        public LicenseSynchronisationException(string message, Exception ex)
            : base(message, ex)
        { }

        public LicenseSynchronisationException(Exception ex)
            : base("License Synchronisation Exception", ex)
        { }
    }

    [Serializable]
    public class UsageExceededException : LicenseServerException
    {
        protected UsageExceededException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public UsageExceededException()
            : base()
        { }

        public UsageExceededException(string message)
            : base(message)
        { }

        public UsageExceededException(string message, Exception ex)
            : base(message, ex)
        { }

        public UsageExceededException(Exception ex)
            : base("Usage Exceeded Exception", ex)
        { }

        /// <summary>
        /// The type adds no fields, so serialization simply delegates to the base.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }

    /// <summary>
    /// Callers add each failure with AddException and then call ThrowOnExceptions, which throws
    /// this object only if at least one failure was added.
    /// </summary>
    public class BatchExceptions : ASMException
    {
        List<Exception> _encountered_exceptions = new List<Exception>();
        /// <summary>
        /// Text returned by Message; it starts as the base message and grows with each
        /// AddException.
        /// </summary>
        private string _message;

        public BatchExceptions()
            : base("One or more exceptions was encoutered when processing several objects")
        { _message = base.Message; }

        public BatchExceptions(string message)
            : base(message)
        { _message = base.Message; }

        public BatchExceptions(string message, Exception inner_exception)
            : base(message, inner_exception)
        { _message = base.Message; }

        /// <summary>
        /// Replacing the list through this setter does not change _message, which only AddException
        /// extends.
        /// </summary>
        public List<Exception> EncounteredExceptions { get { return _encountered_exceptions; } set { _encountered_exceptions = value; } }
        public void AddException(Exception err)
        { 
            _encountered_exceptions.Add(err);
            // Example: base message "Import failed" followed by errors "x" and "y" gives "Import
            // failed", "x" and "y" on three lines.
            _message = _message + Environment.NewLine + err.Message;
        }
        public void ThrowOnExceptions()
        {
            // An empty list makes this return without logging or throwing.
            if (EncounteredExceptions.Count > 0)
            {
                Logger.Exception(Message, this);
                // Throws the batch object itself, carrying the combined message, after passing it
                // to Logger.Exception.
                throw this;
            }
        }

        /// <summary>
        /// Overridden so anything reading Message, including wrap_and_throw when it serializes the
        /// chain, sees the accumulated text.
        /// </summary>
        public override string Message
        {
            get
            {
                return _message;
            }
        }
    }

    public class ASMLicensing : ASMException
    {
        public ASMLicensing() : base() { }

        public ASMLicensing(string message) : base(message) { }

        public ASMLicensing(string message, Exception inner_exception) : base(message, inner_exception) { }

        /// <summary>
        /// These are mutable static strings, not constants, so a reassignment anywhere changes the
        /// value for every reader.
        /// </summary>
        public static string AutomatedActivationTextBoxDataTag = "value=\"";
        public static string AutomatedActivationLicenseTextBoxName = "TextBoxLicense";
        public static string AutomatedActivationUnlockTextBoxName = "TextBoxActivationCode";
        public static string AutomatedActivationErrorTextBoxName = "TextBoxErrorCode";
        public static string AutomatedActivationNoErrorText = "TextBoxErrorCodeNotSet";
    }

    public class LicenseServerUnresponsive : ASMLicensing
    {
        public LicenseServerUnresponsive() : base() { }

        public LicenseServerUnresponsive(string message) : base(message) { }

        public LicenseServerUnresponsive(string message, Exception inner_exception) : base(message, inner_exception) { }
    }
    /// <summary>
    /// Every constructor sets both flags, so a handler can tell a missing file from a corrupt one
    /// without parsing the message.
    /// </summary>
    public class ASMLicenseFile : ASMLicensing
    {
        public bool LicenseFileMissing = false;
        public bool CorruptLicenseFile = false;
        public ASMLicenseFile(bool missing,bool corrupt) : base() 
        {
            LicenseFileMissing = missing;
            CorruptLicenseFile = corrupt;
        }

        public ASMLicenseFile(string message, bool missing, bool corrupt) : base(message) 
        {
            LicenseFileMissing = missing;
            CorruptLicenseFile = corrupt;
        }

        public ASMLicenseFile(string message, Exception inner_exception, bool missing, bool corrupt)
            : base(message, inner_exception)
        {
            LicenseFileMissing = missing;
            CorruptLicenseFile = corrupt;
        }
    }

    public class ASMDuplicateEntry : ASMException
    {
        public ASMDuplicateEntry() : base() { }
        public ASMDuplicateEntry(string message) : base(message) { }
        public ASMDuplicateEntry(string message, Exception inner_exception) : base(message, inner_exception) { }
    }

    public class ASMConfigEntry : ASMException
    {
        public ASMConfigEntry() : base() { }
        public ASMConfigEntry(string message) : base(message) { }
        public ASMConfigEntry(string message, Exception inner_exception) : base(message, inner_exception) { }
    }

    public class ASMFileMissing : ASMException
    {
        public ASMFileMissing() : base() { }
        public ASMFileMissing(string message) : base(message) { }
        public ASMFileMissing(string message, Exception inner_exception) : base(message, inner_exception) { }
    }
    
    public class ReportException : ASMException
    {
        public ReportException(string message, Exception inner_exception) : base(message, inner_exception) { }
        public ReportException(string message) : base(message) { }
    }

    public class NoApplicationData : ReportException
    {
        /// <summary>
        /// Chains to the string constructor with a default message naming the two likely causes.
        /// </summary>
        public NoApplicationData() 
            : this("No data available.\nThis could either be caused by an unanalyzed application or potentially an invalid merge option selected in the remediation report.") { }
        public NoApplicationData(string msg) : base(msg) { }
        public NoApplicationData(string msg, Exception inner) : base(msg, inner) { }
    }

    /// <summary>
    /// Inner-exception constructors on the upload types accept only SystemException, and the
    /// subclasses below build their messages from an upload id.
    /// </summary>
    [Serializable]
    public class FileUploadException : ASMException
    {
        public FileUploadException(string message) : base(message) { }
        public FileUploadException(string message, SystemException inner) : base(message, inner) { }
    }

    [Serializable]
    public class FileUploadEnded : FileUploadException
    {
        public FileUploadEnded(string id)
            : base(string.Format("The upload has already ended: {0}.", id)) { }
        public FileUploadEnded(string message, SystemException inner) : base(message, inner) { }
    }

    [Serializable]
    public class FileUploadNotEnded : FileUploadException
    {
        public FileUploadNotEnded(string id)
            : base(string.Format("The upload has not ended: {0}.", id)) { }
        public FileUploadNotEnded(string message, SystemException inner) : base(message, inner) { }
    }

    [Serializable]
    public class FileUploadNotFound : FileUploadException
    {
        public FileUploadNotFound(string id)
            : base(string.Format("The upload has not begun: {0}.", id)) { }
        public FileUploadNotFound(string message, SystemException inner) : base(message, inner) { }
    }

    [Serializable]
    public class FileUploadNotUnique : FileUploadException
    {
        public FileUploadNotUnique(string id)
            : base(string.Format("Multiple uploads exist: {0}.", id)) { }
        public FileUploadNotUnique(string message, SystemException inner) : base(message, inner) { }
    }

    [Serializable]
    public class FileUploadOverlap : FileUploadException
    {
        /// <summary>
        /// Example: id "u1", new_offset 100, old_offset 0 gives "Segment at offset 100 overlaps
        /// existing segment at offset 0 for upload: u1."
        /// </summary>
        public FileUploadOverlap(string id, long new_offset, long old_offset)
            : base(string.Format("Segment at offset {0} overlaps existing segment at offset {1} for upload: {2}.", new_offset, old_offset, id)) { }
        public FileUploadOverlap(string message, SystemException inner) : base(message, inner) { }
    }

    [Serializable]
    public class FileUploadIncomplete : FileUploadException
    {
        public FileUploadIncomplete(string id, long offset, long length)
            : base(string.Format("Segment missing at offset {0} length {1} for upload: {2}.", offset, length, id)) { }
        public FileUploadIncomplete(string message, SystemException inner) : base(message, inner) { }
    }

    [Serializable]
    public class FileUploadSizeMismatch : FileUploadException
    {
        public FileUploadSizeMismatch(string id, long have, long expecting)
            : base(string.Format("Uploaded data length mismatch, have {0}, expecting {1} bytes for {2}.", have, expecting, id)) { }
        public FileUploadSizeMismatch(string message, SystemException inner) : base(message, inner) { }
    }

    [Serializable]
    public class FileUploadProcessed : FileUploadException
    {
        public FileUploadProcessed(string id)
            : base(string.Format("The upload has already been processed: {0}.", id)) { }
        public FileUploadProcessed(string message, SystemException inner) : base(message, inner) { }
    }

    public class XMLExceptionWrapper
    {
        /// <summary>
        /// Always throws; the thrown Exception carries only the XML text, which unwrap_and_throw
        /// can later read back out of a SoapException's message.
        /// </summary>
        public static void wrap_and_throw(Exception err)
        {
            Exception ie = err;
            XmlDocument doc = new XmlDocument();
            XmlNode nd = doc;
            // Each pass emits one element for the current exception and makes it the parent for
            // the next, so the XML nests in the same order as the inner chain with the outermost
            // exception as the document root.
            while (ie != null)
            {
                // A SQL or socket exception is replaced by an ASMException keeping the same inner
                // exception, so its element records ASMException as the type; its text is the
                // prefix plus the outermost err's message.
                if (ie is System.Data.SqlClient.SqlException)
                {
                    ie = new ASMException("SQL Error: " + err.Message, ie.InnerException);
                }
                else if (ie is System.Net.Sockets.SocketException)
                {
                    ie = new ASMException("Sockets Error: " + err.Message, ie.InnerException);
                }
                XmlElement ne = doc.CreateElement("WrappedException");
                ne.SetAttribute("type", ie.GetType().AssemblyQualifiedName);
                // Setting InnerText first puts the message in a text node ahead of the child
                // element added on the next pass; the private unwrap reads exactly that first text
                // node.
                ne.InnerText = ie.Message;
                nd.AppendChild(ne);
                nd = ne;
                ie = ie.InnerException;
            }

            // Example: ASMException("a") wrapping IOException("b") yields <WrappedException
            // type="…ASMException…">a<WrappedException
            // type="…IOException…">b</WrappedException></WrappedException>. A null err leaves the
            // document and the message empty.
            Exception nerr = new Exception(doc.OuterXml);

            Logger.Error("Exception wrapped in xml and thrown: " + doc.OuterXml + " " + err);
            
            throw nerr;
        }

        public static void unwrap_and_throw(SoapException err)
        {
            XmlDocument doc;
            try
            {
                // The greedy single-line match spans from the first opening tag to the last
                // closing tag, so the whole nested block is captured even across line breaks and
                // amid surrounding text.
                Match m = Regex.Match(err.Message, @"\<WrappedException.*\<\/WrappedException\>", RegexOptions.Singleline);
                // With no match this is an empty string, LoadXml throws, and the catch rethrows
                // the SOAP exception.
                string exml = m.Groups[0].Value;
                doc = new XmlDocument();
                // A null resolver stops LoadXml from fetching external DTDs or entities referenced
                // in the text.
                doc.XmlResolver = null;
                doc.LoadXml(exml);
            }
            catch
            {
                throw err;
            }

            // The helper either throws the rebuilt exception itself or returns false, so reaching
            // the throw below means rebuilding failed.
            if (!unwrap_and_throw(doc))
            {
                throw err;
            }
        }

        /// <summary>
        /// Rebuilds the chain in two passes over the nested elements and throws the result; any
        /// error while rebuilding yields false instead.
        /// </summary>
        private static bool unwrap_and_throw(XmlDocument doc)
        {
            Exception e = null;
            try
            {
                XmlElement last = null;
                // First pass: follow the first element child of each WrappedException down to the
                // innermost one, skipping the text node that holds each message. A document whose
                // first child is not an element fails this cast and ends in false.
                XmlElement cur = (XmlElement)doc.FirstChild;
                while (cur != null && cur.Name == "WrappedException")
                {
                    last = cur;
                    XmlNode cn = cur.FirstChild;
                    while (cn != null && cn.NodeType != XmlNodeType.Element)
                        cn = cn.NextSibling;

                    cur = cn == null ? null : (XmlElement)cn;
                }
                // Second pass: walk back up, creating each exception with the one built below it
                // as its inner, so the outermost is built last and ends up in e.
                while (last != null)
                {
                    string type = last.Attributes["type"].Value;
                    // A BatchExceptions entry is rebuilt as a plain ASMException.
                    if (type == typeof(BatchExceptions).FullName)
                        type = typeof(ASMException).FullName;
                    try
                    {
                        // Activator picks a constructor matching (message, inner). An unknown type
                        // name makes Type.GetType return null, and a type without such a
                        // constructor throws; either failure lands in the outer catch.
                        e = (Exception)Activator.CreateInstance(
                               Type.GetType(type), 
                               last.FirstChild != null && last.FirstChild.NodeType == XmlNodeType.Text ? last.FirstChild.Value : "",
                               e);
                    }
                    catch (AmbiguousMatchException)
                    {
                        // Create the null instance of the exception, then create a new instance with it as an inner exception
                        if (e == null)
                        {
                            // At the innermost level the inner is null, which can match more than
                            // one constructor; retrying with an empty Exception narrows the match,
                            // so the innermost rebuilt exception gains a placeholder inner. At
                            // higher levels an ambiguity leaves e unchanged.
                            e = new Exception();
                            e = (Exception)Activator.CreateInstance(
                                   Type.GetType(type),
                                   last.FirstChild != null && last.FirstChild.NodeType == XmlNodeType.Text ? last.FirstChild.Value : "",
                                   e);
                        }
                    }
                    // Stops after the root element, whose parent is the document node.
                    last = last.ParentNode != null && last.ParentNode.NodeType == XmlNodeType.Document ? null : (XmlElement)last.ParentNode;
                }
            }
            catch (Exception)
            {
                // Any failure discards the partial result, so the caller rethrows the original
                // SOAP exception.
                e = null;
                // Do not dare rethrow at this point!
            }
            // Thrown outside the try so the catch above cannot swallow it; the method never
            // returns true.
            if (e != null)
                throw e;

            return false;
        }
    }

    public class DBRequiresUpgradeException : ASMException
    {
        public DBRequiresUpgradeException() : base() { }

        public DBRequiresUpgradeException(string message) : base(message) { }

        public DBRequiresUpgradeException(string message, Exception inner_exception) : base(message, inner_exception) { }
    }

    public class IncompatibleClientAndServer : ASMException
    {
        public IncompatibleClientAndServer() : base() { }

        public IncompatibleClientAndServer(string message) : base(message) { }

        public IncompatibleClientAndServer(string message, Exception inner_exception) : base(message, inner_exception) { }
    }
}
