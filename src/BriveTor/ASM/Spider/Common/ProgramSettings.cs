/*
 * Holds the spider's run settings as a mutable struct of public fields. Because it is a struct,
 * assigning it copies every field, but the urls and inclusionDomains lists and the cmd array are
 * still shared between the copies. DeepClone gives a copy its own two lists, so adding a URL to
 * the copy leaves the original unchanged.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.Spider.Common
{
    public struct ProgramSettings
    {
        public Boolean detectForms;
        public List<string> urls;
        public Boolean        useGui;
        public Boolean        useManual;
        public int             depth;
        public string[]        cmd;
        public string          captureOutputDirectory;

        public Boolean        AutoStart;
        public Boolean        AutoClose;
        public int            browserTimout;
        public Boolean        mustGenerateMSI;

        public string         ContentStoreRoot;
        public string         ContentStorePageDirectory;

        public bool           includeSubdomains;
        public List<string>         inclusionDomains;

        public bool           restrictToLastVirtualDirectory;
        public bool           autoCloseDialogsAndPopups;
        public bool           acceptCertificateWhenWarned;
        public bool           allowProxyPopup;

        public double delayPageCompletionCheckBy;

        public bool AllowDuplicates;

        public UInt32 DuplicatesDifference;
        public UInt32 DuplicatesCountForUrl;
 
        public bool DelayCapturing;
        public UInt32 CaptureDelaySize;

        public ProgramSettings DeepClone()
        {
            // MemberwiseClone copies every field, so value fields such as depth and the flags
            // arrive unchanged, while references such as cmd still point to the same array as the
            // original.
            var res = (ProgramSettings)MemberwiseClone();
            // The List constructor throws ArgumentNullException on a null source. A default
            // ProgramSettings, whose lists are null, therefore cannot be deep-cloned until both
            // lists are set.
            res.urls = new List<string>(urls);
            res.inclusionDomains = new List<string>(inclusionDomains);
            return res;
        }
    }
}
