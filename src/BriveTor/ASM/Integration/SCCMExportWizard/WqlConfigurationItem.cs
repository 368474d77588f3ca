/*
 * Wraps a WMI object that describes a configuration item and pulls its install command line out of
 * the package XML it carries. SDMPackageXML reads one property through the base class indexer as
 * text. InstallCommand parses that text and runs an XPath query for the install argument. When
 * there is no XML or no matching argument, it returns an empty string.
 */
using System;
using System.Collections.Generic;
using WbemScripting;
using System.Xml;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class WqlConfigurationItem : WqlObject
    {
        public WqlConfigurationItem(SWbemObject obj)
            : base(obj)
        {
            
            
        }

        private List<string> wmiProperties = new List<string>()
        {
            "ApplicabilityCondition",
            "CategoryInstance_UniqueIDs",
            "CI_ID",
            "CI_UniqueID",
            "CIType_ID",
            "CIVersion",
            "CreatedBy",
            "DateCreated",
            "DateLastModified",
            "EffectiveDate",
            "EULAAccepted",
            "EULAExists",
            "EULASignoffDate",
            "EULASignoffUser",
            "IsBundle",
            "IsDigest",
            "IsEnabled",
            "IsExpired",
            "IsHidden",
            "IsQuarantined",
            "IsSuperseded",
            "IsUserDefined",
            "LastModifiedBy",
            "LocalizedCategoryInstanceNames",
            "LocalizedDescription",
            "LocalizedDisplayName",
            "LocalizedEulas[]",
            "LocalizedInformation[]",
            "LocalizedInformativeURL",
            "LocalizedPropertyLocaleID",
            "ModelName",
            "PermittedUses",
            "SDMPackageLocalizedData[]",
            "SDMPackageVersion",
            "SDMPackageXML",
            "SourceSite"            
        };

        internal string SDMPackageXML
        {
            get
            {
                // The base indexer value goes through ToString, so callers always get text rather
                // than a WMI variant.
                return this["SDMPackageXML"].ToString();
            }
        }

        public string InstallCommand
        {
            get
            {
                // An empty package string skips parsing entirely and falls through to the empty
                // result.
                if (this.SDMPackageXML != String.Empty)
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, loading the XML does not fetch external DTDs or entities
                    // it may reference.
                    doc.XmlResolver = null;
                    XmlNamespaceManager nameSpace = new XmlNamespaceManager(doc.NameTable);
                    // XPath ignores a document's default namespace, so the digest namespace is
                    // bound to the "amd" prefix and every step of the query below uses it.
                    nameSpace.AddNamespace("amd", "http://schemas.microsoft.com/SystemCenterConfigurationManager/2009/AppMgmtDigest");
                    doc.LoadXml(this.SDMPackageXML);
                    // The query takes the first Arg named InstallCommandLine under the deployment
                    // type's install action. The as-cast leaves null when nothing matches.
                    XmlElement node = (doc.SelectSingleNode("//amd:AppMgmtDigest/amd:DeploymentType/amd:Installer/amd:InstallAction/amd:Args/amd:Arg[@Name='InstallCommandLine']", nameSpace) as XmlElement);
                    if (node != null)
                    {
                        return node.InnerText;
                    }
                }
                return "";
            }
        }



    }
}
