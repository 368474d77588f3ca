using System;
using System.Text;
using System.Xml;

using WebCapture.Utility;
using DirectedSpider.Utility;
using WebCapture.Storage;

using System.Security.Cryptography;
using System.IO;

namespace WebCapture.BHO
{
    public class PageManifest
    {
        private ManifestType _type;
        private XmlElement _rootElement;
        private string _url;
        private string _hash;
        private const string ROOT_ELEMENT = "PageManifest";
        private const string ROOT_ELEMENT_XPATH = "//PageManifest";
        private const string PARAMETER_ELEMENT = "Parameter";
        private const string LINK_ELEMENT = "Link";
        private const string SCRIPT_ELEMENT = "Script";
        private const string FRAME_ELEMENT = "Frame";
        private const string SCRIPT_ELEMENT_XPATH = "//PageManifest/Script[text()='{0}']";
        private const string LINK_ELEMENT_XPATH = "//PageManifest/Link[text()='{0}']";
        private const string LOCALPATH_ELEMENT = "LocalPath";
        private const string MD5_ATTRIBUTE = "md5";
        private const string TYPE_ATTRIBUTE = "type";
        private const string KEY_ATTRIBUTE = "key";
        private const string URL_ATTRIBUTE = "Url";
        private const string REF_ATTRIBUTE = "ref";

        private ContentStore _contentStore = new ContentStore();
        private XmlDocument _document = new XmlDocument();

        public PageManifest(ManifestType type, string url) :
            this(type, url, url) { }


        public PageManifest(ManifestType type, string url, string hash)
        {
            _type = type;
            _url = url;
            _hash = hash;

            if (_url.Length <= 0)
            {
                return;
            }

            _document = new XmlDocument();

            string manifestPath = _contentStore.GetManifestPath(_type, _hash);
            if (!File.Exists(manifestPath))
            {
                // Create XML Header
                XmlNode docNode = _document.CreateNode(XmlNodeType.XmlDeclaration, "", "");
                _document.AppendChild(docNode);
                // Create url
                XmlAttribute urlAttribute = _document.CreateAttribute(URL_ATTRIBUTE);
                string processedUrl = url;
                int pos = url.IndexOf("?");
                if (pos > 0)
                {
                    string urlWithoutParams = url.Substring(0, pos);
                    string extension = Path.GetExtension(urlWithoutParams);
                    if (extension.Length == 0)
                    {
                        if (type == ManifestType.Script)
                        {
                            extension = ".js";
                        }
                        else if (type == ManifestType.StyleSheet)
                        {
                            extension = ".css";
                        }
                        else
                        {
                            extension = ".htm";
                        }
                    }
                    string uri = url.Substring(pos);
                    urlWithoutParams += "_" + ContentStore.GetName(uri, extension);
                    processedUrl = urlWithoutParams;
                }
                urlAttribute.Value = processedUrl;
                // Root Element
                _rootElement = _document.CreateElement(ROOT_ELEMENT);
                _rootElement.Attributes.Append(urlAttribute);
                _document.AppendChild(_rootElement);
            }
            else
            {
                // Load the manifest document from filesystem
                try
                {
                    _document.Load(manifestPath);
                    // get the root element
                    _rootElement = (XmlElement)_document.SelectSingleNode(ROOT_ELEMENT_XPATH);
                }
                catch (XmlException xerr)
                {
                    LogWriter.Instance.WriteToLog(xerr.ToString(), Severity.Warn);
                }
            }

        }

        ~PageManifest()
        {
        }

        public static void Remove(ManifestType type, String _url)
        {
            ContentStore _store = new ContentStore();
            File.Delete(_store.GetManifestPath(type, _url));
        }

        public void Save()
        {
            _document.Save(_contentStore.GetManifestPath(_type, _hash));
        }

        public void AddGetParameters(String getData)
        {
            AddParameters("get", getData);
        }

        public void AddPostParameters(String postData)
        {
            if (postData.Length <= 0)
            {
                return;
            }
            postData = postData.Substring(0, postData.Length - 1);
            AddParameters("post", postData);
        }

        public void AddParameters(String type, String data)
        {
            string[] parameters = data.Split('&');
            foreach (string entry in parameters)
            {
                int locationOfEqualsSign = entry.IndexOf("=");
                string key,value;
                if (locationOfEqualsSign > 0)
                {
                    key = entry.Substring(0, locationOfEqualsSign);
                    value = entry.Substring(locationOfEqualsSign + 1);
                }
                else
                {
                    key = entry;
                    value = "";
                }
                XmlText text = _document.CreateTextNode(value);
                XmlAttribute typeAttribute = _document.CreateAttribute(TYPE_ATTRIBUTE);
                typeAttribute.Value = type;
                XmlAttribute keyAttribute = _document.CreateAttribute(KEY_ATTRIBUTE);
                keyAttribute.Value = key;
                XmlElement parameterElement = _document.CreateElement(PARAMETER_ELEMENT);
                parameterElement.Attributes.Append(typeAttribute);
                parameterElement.Attributes.Append(keyAttribute);
                parameterElement.AppendChild(text);
                _rootElement.AppendChild(parameterElement);
            }
        }

        public void AddMD5Hash(string filePath)
        {
            FileStream fs = new FileStream(filePath, FileMode.Open);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(fs);
            fs.Close();

            StringBuilder hashString = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                hashString.Append(hash[i].ToString("x2"));
            }

            XmlAttribute md5Attribute = _document.CreateAttribute(MD5_ATTRIBUTE);
            md5Attribute.Value = hashString.ToString();
            _rootElement.Attributes.Append(md5Attribute);

        }

        public void AddScriptLink(String src, String localPath)
        {
            XmlNode node = _document.SelectSingleNode(String.Format(SCRIPT_ELEMENT_XPATH, src));
            if (node != null)
            {
                return;
            }

            XmlText text = _document.CreateTextNode(src);
            XmlAttribute pathAttribute = _document.CreateAttribute(REF_ATTRIBUTE);
            pathAttribute.Value = localPath;
            XmlElement scriptElement = _document.CreateElement(SCRIPT_ELEMENT);
            scriptElement.AppendChild(text);
            scriptElement.Attributes.Append(pathAttribute);
            _rootElement.AppendChild(scriptElement);
        }

        public void AddStylesheetLink(String link, String localPath)
        {
            XmlNode node = _document.SelectSingleNode(String.Format(LINK_ELEMENT_XPATH, link));
            if (node != null)
            {
                return;
            }

            XmlText text = _document.CreateTextNode(link);
            XmlAttribute pathAttribute = _document.CreateAttribute(REF_ATTRIBUTE);
            pathAttribute.Value = localPath;
            XmlElement linkElement = _document.CreateElement(LINK_ELEMENT);
            linkElement.AppendChild(text);
            linkElement.Attributes.Append(pathAttribute);
            _rootElement.AppendChild(linkElement);
        }

        public void AddFrame(String frame)
        {
            XmlText text = _document.CreateTextNode(frame);
            XmlElement frameElement = _document.CreateElement(FRAME_ELEMENT);
            frameElement.AppendChild(text);
            _rootElement.AppendChild(frameElement);
        }
    }
}
