/*
 * Gives the current user access to the VM configuration web service, passing UserProfile.Session
 * on every call. Retrieval rewrites any configuration whose XML root is a LegacySetupCaptureTask
 * into a VMExecutionTask root with the same attributes and content before returning the array.
 * Retrieve and delete report failures through VMConfigurationFacade_ErrorHandler and, if that
 * returns, give back an empty array or nothing. Save rethrows instead, turning a duplicate-name
 * database error into a readable message and anything else into the exception from
 * unwrap_and_log_exception.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common.WebServices;
using System.Xml;

namespace BriveTor.ASM.Facades
{
    public class VMConfigurationFacade : BaseFacade
    {

        #region User VM Configuration

        public static VMConfiguration[] RetrieveUserVMConfigurations()
        {
            try
            {
                VMConfiguration[] configs = WebServiceFactory.ASMVMConfiguration.RetrieveUserVMConfigurations(UserProfile.Session);

                foreach (VMConfiguration config in configs)
                {
                    XmlDocument doc = new XmlDocument();
                    // An empty ConfigXml leaves the document without a root, so the lookup below
                    // finds nothing and the configuration is returned untouched.
                    if (config.ConfigXml != string.Empty)
                    {
                        doc.LoadXml(config.ConfigXml);
                    }

                    // if the config contains a LegacySetupCaptureTask element replace it
                    // with VMExecutionTask and update the XML
                    XmlElement legacyTask = doc.SelectSingleNode("/LegacySetupCaptureTask") as XmlElement;
                    // The XPath is rooted, so only a LegacySetupCaptureTask that is the document
                    // element is converted; one nested deeper is left as it is.
                    if (legacyTask != null)
                    {
                        XmlElement newTask = doc.CreateElement("VMExecutionTask");
                        // InnerXml copies the children as markup, so child elements and text come
                        // across unchanged under the new root.
                        newTask.InnerXml = legacyTask.InnerXml;
                        foreach (XmlAttribute attrib in legacyTask.Attributes)
                        {
                            // Clones are appended so the legacy element's own attribute collection
                            // is not altered while the foreach is enumerating it.
                            newTask.Attributes.Append(attrib.Clone() as XmlAttribute);
                            
                        }
                        doc.ReplaceChild(newTask, legacyTask);
                        // Only converted configurations get their ConfigXml rewritten; the others
                        // keep the exact string the service sent.
                        config.ConfigXml = doc.OuterXml;
                    }
                    
                }

                return configs;
            }
            catch (Exception ex)
            {
                string str = "There was an error retrieving Virtual Machine Configurations";
                VMConfigurationFacade_ErrorHandler(ex, str);
                return new VMConfiguration[0];
            }
        }

        public static VMConfiguration[] SaveUserVMConfigurations(VMConfiguration[] VMConfigurations)
        {
            try
            {
                return WebServiceFactory.ASMVMConfiguration.SaveUserVMConfigurations(UserProfile.Session, VMConfigurations);
            }
            catch (Exception ex)
            {
                // This is a plain substring match on the server's message text, so any change to
                // that wording or index name sends the error down the generic path below.
                if (ex.Message.Contains("Cannot insert duplicate key row in object 'dbo.prod_product_user_setting_vm_configuration' with unique index"))
                {
                    throw new ApplicationException("You have a duplicate names for one or more of your VM configurations.\nPlease ensure that the names are unique.");
                }
                // unwrap_and_log_exception turns a SOAP fault back into the server exception and
                // logs it under this class's name before it is rethrown.
                Exception sub_ex = WebServiceFactory.unwrap_and_log_exception(ex);
                throw sub_ex;
            }
        }

        public static void DeleteUserVMConfigurations(ICollection<VMConfiguration> VMConfigurations)
        {
            try
            {
                List<int> configIdsList = new List<int>(VMConfigurations.Count);

                foreach (VMConfiguration item in VMConfigurations)
                {
                    // Items with a null ID are skipped; if none have one, an empty ID array is
                    // still sent to the service.
                    if (item.ID.HasValue) configIdsList.Add(item.ID.Value);
                }

                WebServiceFactory.ASMVMConfiguration.DeleteUserVMConfigurations(UserProfile.Session, configIdsList.ToArray());
            }
            catch (Exception se)
            {
                string str = "There was an error deleting Virtual Machine Configurations";
                VMConfigurationFacade_ErrorHandler(se, str);
            }

        }

        #endregion


        /// <summary>
        /// Tags every error from this facade with this file's name as its source before passing it
        /// to BaseFacade.HandleError.
        /// </summary>
        public static void VMConfigurationFacade_ErrorHandler(Exception se, string err_str)
        {
            BaseFacade.HandleError("BriveTor.ASM.Facades.VMConfigurationFacade.cs", err_str, se);
        }
    }
}
