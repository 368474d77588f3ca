using System;
using System.Collections.Generic;

using BriveTor.LanroNia.Discovery.Models;

namespace BriveTor.LanroNia.Discovery
{
    /// <summary>
    /// The details of one application discovered by Lakeside SysTrack: the application and the
    /// users and devices that used it recently, read from the SysTrack database.
    /// </summary>
    public class LakesideDiscoveredApplicationViewModel
    {
        private LakesideDiscoveredApplication _app;
        private LakesideSettings _settings;

        public LakesideDiscoveredApplicationViewModel(LakesideDiscoveredApplication app, LakesideSettings settings)
        {
            _app = app;
            _settings = settings;
        }

        public LakesideDiscoveredApplication Application
        {
            get { return _app; }
        }

        /// <summary>
        /// Every read calls UserNames with the settings again; nothing is cached here, so bind to
        /// it once.
        /// </summary>
        public List<LakesideDiscoveredApplication.LastUsage> Users
        {
            get { return _app.UserNames(_settings); }
        }

        /// <summary>
        /// Every read calls DeviceNames with the settings again, like Users.
        /// </summary>
        public List<LakesideDiscoveredApplication.LastUsage> Devices
        {
            get { return _app.DeviceNames(_settings); }
        }
    }
}
