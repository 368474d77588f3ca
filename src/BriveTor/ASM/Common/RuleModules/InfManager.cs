/*
 * Parses the text of a Windows INF file into lowercase section names, each mapping
 * sequence-prefixed parameter keys to values, and answers driver questions from that map. BuildInf
 * reads the text line by line, skips comments and conditional lines, and splits each line into a
 * parameter and a value. It also records flags from the Version section and from any line, then
 * ConvertStrings substitutes %token% references from the Strings section. The query methods only
 * read the dictionaries and flags that BuildInf fills, so BuildInf must run first.
 * ServiceKernelDriver also sets the flag that IsDriver ORs in, so IsDriver counts that flag only
 * after ServiceKernelDriver has been called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;

using B = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Common.RuleModules
{
    public class InfManager
    {
        /// <summary>
        /// Parameter-to-value map of the section being read; it is replaced with a new map at each
        /// header and is null before the first one.
        /// </summary>
        private Dictionary<string, string> dLine;
        private StringReader sReaderInfFile;
        /// <summary>
        /// One-shot flags: once set true they are never reset, and later lines skip the matching
        /// regex.
        /// </summary>
        private bool bSignedDriver;
        private bool bServiceKernelDriver;
        private bool bClassPrinter;
        private bool bClassUSB;
        private bool bUMDF;
        private bool bMirrorDriver;
        private bool bNdisV63;
        private bool bTokenRing;
        private Match driverMatch;
        private int appId = 0;
        /// <summary>
        /// Maps each lowercase section name to that section's map; keys look like
        /// "#0002#catalogfile", so repeated parameter names within a section, such as several
        /// CopyFiles lines, each keep their own entry.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> dFile = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Strings-section entries with both key and value lowercased; the first definition of a
        /// key wins.
        /// </summary>
        private Dictionary<string, string> dStrings = new Dictionary<string, string>();
        private List<string> _IHVExtensionFilenames = new List<string>();
        /// <summary>
        /// Raw value of the last ServiceType line seen in any section, or "0" when there is none;
        /// ServiceKernelDriver reads it later.
        /// </summary>
        private string sServiceKernelDriver = "0";
        private string sCatalogFile = "";
        /// <summary>
        /// Matches names ending in a driver-like extension; GetSourceDisksFiles and GetCopyFiles
        /// both use it.
        /// </summary>
        private Regex driverRegex = new Regex("\\.(dll|drv|exe|sys|vxd)$", RegexOptions.IgnoreCase);

        /// <summary>
        /// The argument is the INF text itself, not a path; here it is only wrapped in a reader,
        /// and BuildInf does the parsing.
        /// </summary>
        public InfManager(string sInfFile)
        {
            sReaderInfFile = new StringReader(sInfFile);
        }

        public InfManager(string sInfFile, int app_id)
        {
            sReaderInfFile = new StringReader(sInfFile);
            appId = app_id;
        }

        /// <summary>
        /// The reader is consumed by the first call, so later calls find no lines.
        /// </summary>
        public void BuildInf()
        {            
            string sSection = "";
            string sOldSection = "";
            string sParam = "";
            string sOldParam = "";
            string sLine;

	        // Conditional lines such as "[!if ...]" are tested before sectionRegEx, which would
	        // otherwise take them as section headers.
	        Regex condInf = new Regex("^\\[(!if\\s+|!else|!endif)", RegexOptions.IgnoreCase);
	        // Splits at the first comma and keeps the comma in group 2: "mydrv.sys,,,2" gives
	        // "mydrv.sys" and ",,,2".
	        Regex fieldRegex = new Regex("^(.+?)(,.+)$");
	        // The greedy first group cuts at the last semicolon, so everything from it on is
	        // treated as a comment.
	        Regex rightSideRegEx = new Regex("(.*)(;.*)");
	        // Groups 2 and 5 are the parameter and the value with surrounding whitespace excluded:
	        // "  Class = Net  " gives "Class" and "Net".
	        Regex fullFieldRegEx  = new Regex("^(\\s*)(.+?)(\\s*)=(\\s*)(.+?)(\\s*)$");

	        Regex sectionRegEx  = new Regex("^\\[(.+)\\]$");

	        Regex catalogFileRegex = new Regex("\\s*CatalogFile.*\\s*=\\s*(.*\\.cat)", RegexOptions.IgnoreCase);
	        Regex classPrinterRegex = new Regex("\\s*class\\s*=\\s*printer", RegexOptions.IgnoreCase);
            Regex classUSBRegex = new Regex(@"\s*class\s*=\s*(usb|wceusbs)", RegexOptions.IgnoreCase);
            Regex justValueRegEx = new Regex("^\\S+$", RegexOptions.IgnoreCase);
            Regex mirrorDriverRegex = new Regex(@"HKR[, ]*MirrorDriver[ ]*,[ ]+?%REG_DWORD%,[ ]+?1", RegexOptions.IgnoreCase);
            Regex packetCoalescingRegEx = new Regex("/*QOS|/*SelectiveSuspend|/*PacketCoalescing|/*PacketCoalescing", RegexOptions.IgnoreCase);
            Regex tokenRingRegex = new Regex(@"/*Token-Ring|/*Token Ring", RegexOptions.IgnoreCase);
            Regex ihvExtensionDLLPath = new Regex(
                "HKR[ ]*,[ ]*Ndi[\\\\]IHVExtensions[ ]*,[ ]*ExtensibilityDLL,[ ]*0[ ]*,[ ]*" + 
                "\"(?<path>.+\\\\)*(?<filename>[aA-Zz0-9]*.dll)\"", RegexOptions.IgnoreCase);

            Regex umdfIdentifierInDirective = new Regex("UmdfLibraryVersion", RegexOptions.IgnoreCase);
            Regex umdfCategoryInDirective = new Regex("(12\\s*,\\s*umdf)|(\\\\umdf\\\\?)", RegexOptions.IgnoreCase);
            int LineSequence = 0;
            
	        while((sLine=sReaderInfFile.ReadLine())!=null)
	        {	
		        // Skips empty lines and lines whose first non-blank character is ';'.
		        if(Regex.IsMatch(sLine,@"^\s*;") || sLine.CompareTo("")==0) 
			        continue;
		        else
		        {
			        //Is it a Conditional Inf Statement. Then ignore the line
			        Match pMatchResult = condInf.Match(sLine);
			        if(pMatchResult.Success)
				        continue;

			        pMatchResult = sectionRegEx.Match(sLine);
			        if(pMatchResult.Success)
			        {
				        sSection = pMatchResult.Groups[1].Value;			
				        sSection = sSection.ToLower();			
				        // A section is stored only if some line in it was kept, because
				        // sOldSection is set only after a line is added; when a section name
				        // repeats, its first block is kept and later blocks are discarded.
				        if(sOldSection.CompareTo("")!=0 && dLine.Count>0)
				        {
					        if(!dFile.ContainsKey(sOldSection))
						        dFile.Add(sOldSection, dLine);		// add section's Key-Values Pairs to a file
				        }
				        dLine = new Dictionary<string, string>();
                        // Line numbering restarts in each section, so key prefixes are unique
                        // within a section.
                        LineSequence = 0;
				        continue;			
			        }

			        // Lines before the first section header are ignored.
			        if(sSection.CompareTo("")!=0)	// any other key-value pair per SECTION line
			        {			
				        //Match of INF LINE
				        if(sSection.CompareTo("version")==0)
				        {
					        if(!bSignedDriver)
					        {
						        // Also matches decorated forms such as "CatalogFile.NTamd64 =
						        // x.cat", capturing "x.cat"; the first match in Version wins.
						        pMatchResult = catalogFileRegex.Match(sLine);
						        if(pMatchResult.Success)
						        {
							        sCatalogFile = pMatchResult.Groups[1].Value;
							        bSignedDriver = true;
						        }
					        }
					
					        if(!bClassPrinter)
					        {
						        pMatchResult = classPrinterRegex.Match(sLine);
						        if(pMatchResult.Success)
						        {
							        bClassPrinter = true;
						        }
					        }
					        if (!bClassUSB)
					        {
						        pMatchResult = classUSBRegex.Match(sLine);
						        if (pMatchResult.Success)
						        {
							        bClassUSB = true;
						        }
					        }
				        }

				        //Try first to match a full field Inf format <property><space>=<space><value>
				        pMatchResult=fullFieldRegEx.Match(sLine);
				        if(pMatchResult.Success)
				        {
					        sParam = pMatchResult.Groups[2].Value;			
					        sParam = sParam.ToLower();			
					        sOldParam = pMatchResult.Groups[5].Value;
				        }
				        else
				        {	//Try Match a partial field Inf format <property><,><value>
					        // Used when the line has no '='; the value then still starts with the
					        // comma.
					        pMatchResult=fieldRegex.Match(sLine);
					        if(pMatchResult.Success)
					        {
						        sParam = pMatchResult.Groups[1].Value;			
						        sParam = sParam.ToLower();			
						        sOldParam = pMatchResult.Groups[2].Value;
					        }						
					        else
					        {
						        //Try Matching a Value entry <value>
						        pMatchResult=justValueRegEx.Match(sLine);
						        // A single token without whitespace is stored with the whole line
						        // as both key and value, for example a file name listed in a copy
						        // section.
						        if(pMatchResult.Success)
						        {
							        sParam = sLine;
							        sOldParam = sLine;
						        }
						        else
							        continue;
							}
				        }

				        //Separate any comments from the rest of the REGEX field
				        pMatchResult = rightSideRegEx.Match(sOldParam);
				        if(pMatchResult.Success)
				        {
					        sOldParam = pMatchResult.Groups[1].Value;					
				        }
				        sOldParam = Regex.Replace(sOldParam, @"\s*$", "", RegexOptions.None); //TrimRight

				        //Fill in the Strings Section
				        if(sSection.CompareTo("strings")==0 && !dStrings.ContainsKey(sParam.ToLower())) 
				        {				
					        dStrings.Add(sParam.ToLower(), sOldParam.ToLower());
				        }
				
				        // Taken from any section, so the last ServiceType line in the file
				        // overrides earlier ones.
				        if(sParam.CompareTo("servicetype")==0) 
				        {				
					        sServiceKernelDriver=sOldParam;
				        }

				        bUMDF = bUMDF | umdfIdentifierInDirective.Match(sParam).Success | umdfCategoryInDirective.Match(sOldParam).Success;

				        if(!bMirrorDriver)
				        {
					        pMatchResult = mirrorDriverRegex.Match(sLine);
					        if(pMatchResult.Success)
					        {
						        bMirrorDriver = true;
					        }
				        }

				        if(!bNdisV63)
				        {
					        pMatchResult = packetCoalescingRegEx.Match(sLine);
					        if(pMatchResult.Success)
					        {
						        bNdisV63 = true;
					        }
				        }
                        // Unlike the one-shot flags, this is checked on every line, so each
                        // matching registry line adds its DLL name, duplicates included.
                        pMatchResult = ihvExtensionDLLPath.Match(sLine);
                        if (pMatchResult.Success)
                        {
                            foreach (Capture capFilename in pMatchResult.Groups["filename"].Captures)
                            {
                                _IHVExtensionFilenames.Add(capFilename.Value);
                            }
                        }

				        if(!bTokenRing)
				        {
					        pMatchResult = tokenRingRegex.Match(sLine);
					        if(pMatchResult.Success)
					        {
						        bTokenRing = true;
					        }
				        }

				        LineSequence++;
				
				        // Pads the per-section counter to four digits, so 7 gives "#0007#"; the
				        // "#\d{4}#" patterns in Signature, GetSourceDisksFiles and GetCopyFiles
				        // rely on that width.
				        string sLineIndex = String.Format("#{0:0000}#", LineSequence);
				        sParam = sLineIndex + sParam;
				        if(!dLine.ContainsKey(sParam))
				        {
					        dLine.Add(sParam, sOldParam);
				        }
				
	                    sOldSection = sSection;

			        }

		        }
	        }

	        // Stores the last section, which has no following header to trigger the store above.
	        if(sOldSection.CompareTo("")!=0 && dLine.Count>0)
	        {
		        if(!dFile.ContainsKey(sOldSection))
			        dFile.Add(sOldSection, dLine);		// add section's Key-Values Pairs to a file
	        }

	        // Runs after all sections are stored, since substitution needs the complete Strings
	        // table.
	        ConvertStrings();
        }

        public bool ClassPrinterDrivers()
        {
	        return bClassPrinter;
        }

	    public bool ClassUSBDrivers()
	    {
		    return bClassUSB;
	    }

	    public string GetCatalogFile()
	    {
		    return sCatalogFile;
	    }
	
	    public bool SignedDriver()
	    {
		    return bSignedDriver;
	    }

        public List<string> IHVExtensionFilenames()
        {
            return _IHVExtensionFilenames;
        }

	    public bool ServiceKernelDriver()
	    {
		    // Example: "ServiceType = %SERVICE_KERNEL_DRIVER%" gives true if the Strings section
		    // maps that key to "1", and also when the token has exactly that name without such an
		    // entry; values that are neither "1" nor %-wrapped leave the flag as it was.
		    if(sServiceKernelDriver.CompareTo("1")==0)
			    bServiceKernelDriver=true;
		    else if(sServiceKernelDriver[0]=='%' && sServiceKernelDriver[sServiceKernelDriver.Length-1]=='%')
		    {
			    // Strips the surrounding '%' to get the Strings key, so "%KDRV%" becomes "KDRV",
			    // which is looked up lowercased.
			    string sStrKey = sServiceKernelDriver.Substring(1, sServiceKernelDriver.Length-2);
			    bServiceKernelDriver = (dStrings.ContainsKey(sStrKey.ToLower()) && dStrings[sStrKey.ToLower()].CompareTo("1")==0);
			    if (!bServiceKernelDriver && sServiceKernelDriver.ToUpper() == "%SERVICE_KERNEL_DRIVER%")
			    {
				    bServiceKernelDriver = true;
			    }
		    }

		    return bServiceKernelDriver;
	    }

	    public bool UMDF()
	    {
		    return bUMDF;
	    }

        public bool MirrorDriver()
	    {
		    return bMirrorDriver;
	    }

	    public bool IsNDis63()
	    {
		    return bNdisV63;
	    }

	    public bool IsTokenRing()
	    {
		    return  bTokenRing;
	    }

	    /// <summary>
	    /// Checks each Signature line of the Version section; the argument is matched
	    /// case-insensitively against the text between '$' signs, so "windows nt" matches Signature
	    /// = "$Windows NT$".
	    /// </summary>
	    public bool Signature(string sSignature)
	    {
		    bool bRetValue=false;

		    if(dFile.ContainsKey("version"))
		    {
			    Dictionary <string, string> dAux = dFile["version"];

			    Regex signRegEx  = new Regex("#\\d{4}#signature");
			    Match signResult;			
			    foreach(string sKey in dAux.Keys)
			    {
				    signResult = signRegEx.Match(sKey);
				    if (signResult.Success)
				    {
					    sSignature = sSignature.ToLower();
					    string sValue = dAux[sKey].ToLower();

					    // Quotes around the value are optional in this pattern.
					    Regex signNtAmd64 = new Regex("[\"]*\\$"+sSignature+"\\$[\"]*");
					    Match signNtAmd64Result = signNtAmd64.Match(sValue);

					    if(signNtAmd64Result.Success)
					    {
						    bRetValue = true;
						    break;
					    }
				    }
			    }
		    }

		    return bRetValue;
	    }

	    public bool SectionExists(string sSection)
	    {
		    return dFile.ContainsKey(sSection.ToLower());
	    }

	    /// <summary>
	    /// True when at least one of the service-install sections was stored.
	    /// </summary>
	    public bool HasServices()
	    {
		    bool bRet = false;
		    foreach (string installSecton in sServiceInstallSections)
		    {
			    bRet |= SectionExists(installSecton);
		    }

		    return bRet;
	    }

	    /// <summary>
	    /// Appends to the caller's list without clearing it or removing duplicates; from each line
	    /// of the install sections it takes the text after the last comma, so
	    /// "mydrv,0x00000002,mydrv_Service" adds "mydrv_Service", the section name the GetService
	    /// methods look up, and lines without a comma add nothing.
	    /// </summary>
	    public void GetServices(ref List <string> installedServices)
        {
            foreach(string installSection in sServiceInstallSections)
		    {
			    if(dFile.ContainsKey(installSection))
			    {
				    Dictionary <string, string> files = dFile[installSection];
				    foreach(string filename in files.Keys)
				    {
					    string fileLine = files[filename];
					    int dirSeparator = fileLine.LastIndexOf(',');
					    if(dirSeparator != -1)
					    {
						    installedServices.Add(fileLine.Substring(dirSeparator+1).Trim());
					    }
				    }
			    }
		    }
        }

	    /// <summary>
	    /// Looks in the section named after the service for the first key containing "servicetype"
	    /// whose value starts with "1" or "2"; other values keep the scan going, and a missing
	    /// section or no such value gives UNKNOWN.
	    /// </summary>
	    public INF_SERVICE_TYPE GetServiceType(string serviceName)
	    {
		    string lowServicename = serviceName.ToLower();
		    if(!dFile.ContainsKey(lowServicename))
			    return INF_SERVICE_TYPE.UNKNOWN;

		    foreach(string key in dFile[lowServicename].Keys)
		    {
			    if(key.Contains("servicetype"))
			    {
				    string val = dFile[lowServicename][key];
				    if (val.StartsWith("1"))
					    return INF_SERVICE_TYPE.KERNEL_DRIVER;
				    else if (val.StartsWith("2"))
					    return INF_SERVICE_TYPE.FILE_SYSTEM_DRIVER;
			    }
		    }
		
		    return INF_SERVICE_TYPE.UNKNOWN;
	    }

	    /// <summary>
	    /// Same scan for "starttype", mapping a leading digit from 0 to 4 onto the matching member,
	    /// so "3" gives DEMANDSTART; anything else ends as UNKNOWN.
	    /// </summary>
	    public INF_SERVICE_STARTTYPE GetServiceStartType(string serviceName)
	    {
		    string lowServicename = serviceName.ToLower();
		    if(!dFile.ContainsKey(lowServicename))
			    return INF_SERVICE_STARTTYPE.UNKNOWN;

		    foreach(string key in dFile[lowServicename].Keys)
		    {
			    if(key.Contains("starttype"))
			    {
				    string val = dFile[lowServicename][key];
				    if (val.StartsWith("0"))
					    return INF_SERVICE_STARTTYPE.BOOT;
				    else if (val.StartsWith("1"))
					    return INF_SERVICE_STARTTYPE.SYSTEM;
				    else if (val.StartsWith("2"))
					    return INF_SERVICE_STARTTYPE.AUTOSTART;
				    else if (val.StartsWith("3"))
					    return INF_SERVICE_STARTTYPE.DEMANDSTART;
				    else if (val.StartsWith("4"))
					    return INF_SERVICE_STARTTYPE.DISABLED;
			    }
		    }
		
		    return INF_SERVICE_STARTTYPE.UNKNOWN;
	    }

	    /// <summary>
	    /// Returns the first value whose key contains "displayname", after ConvertStrings has
	    /// replaced any %token%, or the text "Unknown" when the section or key is absent.
	    /// </summary>
	    public string GetServiceDisplayName(string serviceName)
	    {
		    string lowServicename = serviceName.ToLower();
		    if(!dFile.ContainsKey(lowServicename))
			    return "Unknown";

		    foreach(string key in dFile[lowServicename].Keys)
		    {
			    if(key.Contains("displayname"))
			    {
				    return dFile[lowServicename][key];
			    }
		    }
		    return "Unknown";
	    }

	    /// <summary>
	    /// Same lookup for the "servicebinary" key, with "Unknown" as the fallback.
	    /// </summary>
	    public string GetServiceBinary(string serviceName)
	    {
		    string lowServicename = serviceName.ToLower();
		    if(!dFile.ContainsKey(lowServicename))
			    return "Unknown";

		    foreach(string key in dFile[lowServicename].Keys)
		    {
			    if(key.Contains("servicebinary"))
			    {
				    return dFile[lowServicename][key];
			    }
		    }

		    return "Unknown";
	    }

	    /// <summary>
	    /// Mixed-case names; SectionExists and GetSourceDisksFiles lowercase them before looking in
	    /// dFile.
	    /// </summary>
	    static string[] sSourceDisksFilesSections = 
	    {
		    "SourceDisksFiles", 
		    "SourceDisksFiles.x86", 
		    "SourceDisksFiles.ia64", 
		    "SourceDisksFiles.amd64"
	    };
    	
        /// <summary>
        /// Already lowercase, because GetServices uses them directly as dFile keys.
        /// </summary>
        static string[] sServiceInstallSections = 
	    {
		    "defaultinstall.services", 
		    "ddinstall.services"
	    };
	
	    /// <summary>
	    /// ORs every indicator; bServiceKernelDriver is included only as last set by
	    /// ServiceKernelDriver.
	    /// </summary>
	    public bool IsDriver()
	    {
		    bool bRet = false;
		    foreach(string installSecton in sSourceDisksFilesSections)
		    {
			    bRet |= SectionExists(installSecton);
		    }

		    bRet |= bClassUSB;
            bRet |= bClassPrinter;
		    bRet |= bSignedDriver;
		    bRet |= bServiceKernelDriver;
		    bRet |= bUMDF;
		
		    List <string> driverFiles = new List <string>();
            // A fresh list is used, so the count covers only this INF's source-disk driver files.
            GetSourceDisksFiles(ref driverFiles);
		    if(driverFiles.Count>0)
			    bRet = true;
		    return bRet;
	    }

	    public void ConvertStrings()
	    {
		    // Because the groups are greedy, only the last %token% in a value is substituted:
		    // "%a%,%b%" splits into "%a%,", "b" and "".
		    Regex infStrVarRegEx  = new Regex(@"(.*)%(.+)%(.*)");
		    Dictionary <string, string> hsFilesAux;
            foreach (string sInfFields in dFile.Keys)
		    {
    			
			    // The Strings section itself is not rewritten.
			    if (sInfFields.CompareTo("strings") == 0)
				    continue;

			    hsFilesAux = new Dictionary<string, string>();

			    foreach(string sFile in dFile[sInfFields].Keys)
			    {
				    string sFileAux = dFile[sInfFields][sFile];

				    Match infStrVarResult = infStrVarRegEx.Match(sFileAux);
				    if (infStrVarResult.Success)
				    {
					    string left_right;
					    string literalKeyValue;
					    string right_left;				
					    left_right = infStrVarResult.Groups[1].Value;
					    literalKeyValue = infStrVarResult.Groups[2].Value;
					    right_left = infStrVarResult.Groups[3].Value;
					    literalKeyValue = literalKeyValue.ToLower();
					    // A token with no Strings entry leaves the value unchanged.
					    if (dStrings.ContainsKey(literalKeyValue))
					    {
						    string pInfFileStrValue=dStrings[literalKeyValue];
						    // Quotes are stripped from the replacement and a leading '@' from the
						    // text before the token, so "@%DrvName%" with DrvName =
						    // "\"mydrv.sys\"" becomes "mydrv.sys", in lowercase as stored in
						    // dStrings.
						    pInfFileStrValue = Regex.Replace(pInfFileStrValue, "\"", "", RegexOptions.None);
						    left_right = Regex.Replace(left_right, @"^\@", "", RegexOptions.None);
						    hsFilesAux.Add(sFile, 
							    left_right + pInfFileStrValue + right_left);
					    }
				    }
			    }

			    // Replacements are written back after the section's keys have been enumerated, so
			    // the dictionary is not changed during that loop.
			    foreach(string sFileAux in hsFilesAux.Keys)
			    {
				    dFile[sInfFields][sFileAux]=hsFilesAux[sFileAux];
			    }
		    }
	    }

        //-------------------------------
        // Get Driver Files
        //--------------------------------
        public void GetSourceDisksFiles(ref List<string> lDriverFiles)
        {
            // Group 1 is the parameter after the "#nnnn#" prefix, so "#0001#mydrv.sys" gives
            // "mydrv.sys", already lowercase from BuildInf.
            Regex driverDir = new Regex(@"#\d{4}#(.+)", RegexOptions.IgnoreCase);
            Match driverDirResult;
            foreach (string sourceDisks in sSourceDisksFilesSections)
            {
                string sourceDisksLower = sourceDisks.ToLower();
                if (dFile.ContainsKey(sourceDisksLower))
                {
                    var files = dFile[sourceDisksLower];
                    foreach(string file in files.Keys)
                    {
                        driverMatch = driverRegex.Match(file);
                        driverDirResult = driverDir.Match(file);
                        // The extension test is on the key, so only entries whose parameter is the
                        // file name, such as "mydrv.sys = 1,,", are collected; names already in
                        // the caller's list are skipped.
                        if (driverMatch.Success && driverDirResult.Success)
                        {
                            string driverFileName = driverDirResult.Groups[1].Value;
                            if (!lDriverFiles.Contains(driverFileName))
                            {
                                lDriverFiles.Add(driverFileName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans the CopyFiles lines in every section and appends driver-named files to the
        /// caller's list, skipping names it already holds.
        /// </summary>
        public void GetCopyFiles(ref List <string> lDriverFiles)
        {
            Regex copyFiles = new Regex(@"#\d{4}#copyfiles", RegexOptions.IgnoreCase);
            Match copyResult;
            Regex justValueRegEx = new Regex("^\\S+$", RegexOptions.IgnoreCase);
            Match justValueResult;

            foreach (string sSection in dFile.Keys)
            {
                foreach (string sSectionIndex in dFile[sSection].Keys)
                {
                    copyResult = copyFiles.Match(sSectionIndex);

                    if (copyResult.Success)
                    {
                        driverMatch = driverRegex.Match(dFile[sSection][sSectionIndex]);
                        justValueResult = justValueRegEx.Match(dFile[sSection][sSectionIndex]);

                        string sFile = dFile[sSection][sSectionIndex];

                        // A single token ending in a driver extension is a file name and is added
                        // as written, including any leading '@' left by BuildInf.
                        if (driverMatch.Success && justValueResult.Success)
                        {
                            if (!lDriverFiles.Contains(sFile))
                                lDriverFiles.Add(sFile);
                        }
                        else
                        {
                            // The copyfiles points to a section
                            sFile = sFile.ToLower();
                            // Otherwise the value is taken as a section name, and values in that
                            // section ending in a driver extension are added; for one-token lines
                            // the value is the whole line.
                            if (dFile.ContainsKey(sFile))
                            {
                                foreach (string sSourceFile in dFile[sFile].Keys)
                                {
                                    string _sFile = dFile[sFile][sSourceFile];

                                    driverMatch = driverRegex.Match(_sFile);
                                    if (driverMatch.Success && !lDriverFiles.Contains(_sFile))
                                        lDriverFiles.Add(_sFile);
                                }
                            }
                        }
                    }
                }
            }
        }

	    /// <summary>
	    /// The explicit numbers mirror the ServiceType codes GetServiceType tests for; UNKNOWN
	    /// follows FILE_SYSTEM_DRIVER and so equals 3.
	    /// </summary>
	    public enum INF_SERVICE_TYPE
	    {
		    KERNEL_DRIVER = 1,
		    FILE_SYSTEM_DRIVER = 2,
		    UNKNOWN,
		    // as the Virtualisation module's shortcut rule names it
		    SERVICE_KERNEL_DRIVER = KERNEL_DRIVER
	    }

	    /// <summary>
	    /// Values 0 to 4 match the leading digit GetServiceStartType tests; the aliases share the
	    /// values of BOOT and SYSTEM.
	    /// </summary>
	    public enum INF_SERVICE_STARTTYPE
	    {
		    BOOT = 0,
		    SYSTEM = 1,
		    AUTOSTART = 2,
		    DEMANDSTART = 3,
		    DISABLED = 4,
		    UNKNOWN = 5,
		    // as the AppStream and Virtualisation modules' service rules name them
		    BOOT_START = BOOT,
		    SYSTEM_START = SYSTEM
	    }
    }
}
