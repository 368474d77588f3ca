using System.ComponentModel;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// A LanroNia site the client can log in to: a database served by a web site. ClientSiteList keeps them in SiteList.xml.
    /// </summary>
    public class ClientSite : INotifyPropertyChanged
    {
        /// <summary>
        /// The web server serving the site: IIS, or LanroNia's own web server.
        /// </summary>
        public enum WebServerTypeEnum
        {
            /// <summary>
            /// IIS is 0. BriveTor, BriveTor_Webserver and LanroNiaInternal are three names for 1,
            /// so IIS32 to UnknownForUI take 2 to 5. Reordering changes these numbers.
            /// </summary>
            IIS = 0,
            BriveTor = 1,
            BriveTor_Webserver = BriveTor,
            LanroNiaInternal = BriveTor,
            IIS32,
            IIS64,
            apache,
            UnknownForUI
        }

        private string _name;
        private string _description;
        private string _database_identifier;
        private string _url;
        private string _aws_path;
        private WebServerTypeEnum _web_server_type;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged("Name"); }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; NotifyPropertyChanged("Description"); }
        }

        /// <summary>
        /// server\instance:database
        /// </summary>
        public string DatabaseIdentifier
        {
            get { return _database_identifier; }
            set { _database_identifier = value; NotifyPropertyChanged("DatabaseIdentifier"); }
        }

        /// <summary>
        /// Base url of the web site.
        /// </summary>
        public string Url
        {
            get { return _url; }
            set { _url = value; NotifyPropertyChanged("Url"); }
        }

        /// <summary>
        /// Folder of LanroNia's own web server, when it serves the site.
        /// </summary>
        public string AWSPath
        {
            get { return _aws_path; }
            set { _aws_path = value; NotifyPropertyChanged("AWSPath"); }
        }

        public WebServerTypeEnum WebServerType
        {
            get { return _web_server_type; }
            set { _web_server_type = value; NotifyPropertyChanged("WebServerType"); }
        }

        /// <summary>
        /// Raised on every set, even when the value is unchanged.
        /// </summary>
        private void NotifyPropertyChanged(string property_name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property_name));
            }
        }
    }
}
