/*
 * Builds and reads the XML task configuration that lists conversion and loading steps. buildMSIXml
 * appends a fixed series of task elements under a caller-supplied parent, in document order.
 * ConfigureIceLoaderTask later fills in attributes on the IceLoaderTask element, so it only has an
 * effect after buildMSIXml ran with ICE enabled. GetFileLoadResultFromFileXmlNode reads attributes
 * from a file node's ASMMsiLoaderTask and MsiDetailExtractorTask children into an
 * MSILoaderAttributes object. It returns null when any required value is missing or cannot be
 * parsed.
 */
using System;
using System.Xml;

namespace TaskManager.Tasks
{
    public class BriveTorLoadConfiguration
    {


        /// <summary>
        /// The parent must belong to a document, because every node is created through its
        /// OwnerDocument. Each call appends a new set of elements, so calling it twice on the same
        /// parent duplicates them.
        /// </summary>
        public static void buildMSIXml(XmlElement parent,  string sft_intermediate_folder, Boolean is_ice_enabled, Boolean save_msi_detail_extractor_task_logs)
        {
            XmlDocument taskConfigXml = parent.OwnerDocument;



            //SFT->MSI conversion
            XmlNode item = taskConfigXml.CreateElement("AppVToMSITask");
            parent.AppendChild(item);

            XmlAttribute att;
            // A null or empty folder leaves the attribute off entirely rather than writing an
            // empty value.
            if (!string.IsNullOrEmpty(sft_intermediate_folder))
            {
                att = taskConfigXml.CreateAttribute("SFTToMSIOutputFolder");
                att.InnerText = sft_intermediate_folder;
                item.Attributes.Append(att);
            }


            item = taskConfigXml.CreateElement("ASMSFTToMSITask");
            parent.AppendChild(item);

            if (!string.IsNullOrEmpty(sft_intermediate_folder))
            {
                att = taskConfigXml.CreateAttribute("SFTToMSIOutputFolder");
                att.InnerText = sft_intermediate_folder;
                item.Attributes.Append(att);
            }

            //file system -> MSI conversion
            item = taskConfigXml.CreateElement("ASMFileSystemToMSITask");
            parent.AppendChild(item);

            //Extract MSI properties
            item = taskConfigXml.CreateElement("MsiDetailExtractorTask");
            // From here, item refers to the MsiDetailExtractorTask element, so the next two
            // attributes attach to it and not to the earlier elements.
            parent.AppendChild(item);

            //Continue on errors
            att = taskConfigXml.CreateAttribute("continue_after_error");
            // Boolean.ToString writes "True" with a capital letter, while save_logs below is
            // written in lowercase.
            att.InnerText = true.ToString();
            item.Attributes.Append(att);
            
            //MSIDetailExtractor Save Logs?
            att = taskConfigXml.CreateAttribute("save_logs");
            att.InnerText = save_msi_detail_extractor_task_logs ? "true" : "false";
            item.Attributes.Append(att);

            //Rename sft file if required
            item = taskConfigXml.CreateElement("ASMSFTRenameTask");
            parent.AppendChild(item);


            item = taskConfigXml.CreateElement("ASMMsiLoaderTask");
            parent.AppendChild(item);

            // IceLoaderTask is appended last, and only when ICE is enabled.
            if (is_ice_enabled)
            {
                //Generate ICE Rules data
                item = taskConfigXml.CreateElement("IceLoaderTask");
                parent.AppendChild(item);
            }

        }

        
        /// <summary>
        /// The XPath //IceLoaderTask searches the whole document and takes the first match. If
        /// there is none, nothing is changed. SetAttribute overwrites values that are already
        /// there.
        /// </summary>
        public static void ConfigureIceLoaderTask(XmlDocument taskConfigXml, string cub, string validatorExe, string validatorParams)
        {

            XmlElement IceTaskNode = (XmlElement)taskConfigXml.SelectSingleNode("//IceLoaderTask");
            if (IceTaskNode == null)
                return;

            IceTaskNode.SetAttribute("cub", cub);
            IceTaskNode.SetAttribute("validator", validatorExe);
            IceTaskNode.SetAttribute("parameters", validatorParams);
                        
        }


        

        /// <summary>
        /// Indexing Attributes by a name that is absent gives null, so a missing file,
        /// application_id, load_taskid, attach_taskid or attach_taskcreated throws, and the catch
        /// below turns that into a null result. GetAttribute returns an empty string instead, which
        /// keeps group_taskid optional.
        /// </summary>
        public static MSILoaderAttributes GetFileLoadResultFromFileXmlNode(XmlNode fileNode)
        {
            string fn = "";
            string appid = "";
            string msiDetailTaskId = "";
            string rawTaskId= "";
            string attachTaskId = "";
            string attachTaskCreated = "";
            string groupTaskId = "";


            XmlNodeList loadTaskNode = fileNode.SelectNodes("ASMMsiLoaderTask");
            try
            {
                if (loadTaskNode.Count > 0)
                {
                    XmlElement ele = (XmlElement)loadTaskNode[0];
                     fn = ele.Attributes["file"].Value;
                     appid = ele.Attributes["application_id"].Value;
                     rawTaskId = ele.Attributes["load_taskid"].Value;
                     attachTaskId = ele.Attributes["attach_taskid"].Value;
                     attachTaskCreated = ele.Attributes["attach_taskcreated"].Value;

                    groupTaskId = ele.GetAttribute("group_taskid");
                }

                // Without this child, msiDetailTaskId stays empty. TryParse then fails on it, so
                // the whole result is null.
                XmlNodeList MsiLoadTaskNode = fileNode.SelectNodes("MsiDetailExtractorTask");
                if (MsiLoadTaskNode.Count > 0)
                {
                    XmlNode ele = MsiLoadTaskNode[0];
                    //massaged task node could be missing the loadtaskid attribute
                    if (ele.Attributes["loadtaskid"] != null)
                    {
                        msiDetailTaskId = ele.Attributes["loadtaskid"].Value;
                    }
                }

                int? grouptaskIdInt = null;

                if (!string.IsNullOrEmpty(groupTaskId))
                {
                    // A non-numeric group id such as "abc" makes int.Parse throw, and the catch
                    // returns null.
                    grouptaskIdInt = int.Parse(groupTaskId);
                }


                int raw_task_id_int, hierarchy_attach_task_id_int, analysis_load_task_int;
                bool attachTaskCreatedbool;

                // All four values must parse for a result. For example, "12", "7", "True" and ""
                // give null because the empty detail id fails, while "12", "7", "false" and "3"
                // succeed.
                if (Int32.TryParse(rawTaskId, out raw_task_id_int) && Int32.TryParse(attachTaskId, out hierarchy_attach_task_id_int) && bool.TryParse(attachTaskCreated, out attachTaskCreatedbool) & Int32.TryParse(msiDetailTaskId, out analysis_load_task_int))
                {
                    return new MSILoaderAttributes(fn, appid, raw_task_id_int, hierarchy_attach_task_id_int, attachTaskCreatedbool, grouptaskIdInt, analysis_load_task_int);
                }
                else
                {
                    return null;
                }
            }

            catch (Exception)
            {
                return null;
            }
        }

        #region classes
        /// <summary>
        /// The field defaults are overwritten by the constructor, since it assigns every field.
        /// </summary>
        public class MSILoaderAttributes
        {
            public string file = "";
            public string application_id = "";
            public int load_taskid = -1;
            public int attach_taskid = -1;
            public int analyisload_taskid = -1;
            public bool attach_taskcreated = false;
            
            /// <summary>
            /// Stays null when the file node had no group_taskid, which keeps "no group" distinct
            /// from any number.
            /// </summary>
            public int? group_taskid;

            public MSILoaderAttributes(string pfile, string papplicationid, int loadtaskid, int attachtaskid, bool attachtaskcreated, int? grouptaskid, int analysisloadtaskid)
            {
                file = pfile;
                application_id = papplicationid;
                load_taskid = loadtaskid;
                attach_taskid = attachtaskid;
                attach_taskcreated = attachtaskcreated;
                group_taskid = grouptaskid;
                analyisload_taskid = analysisloadtaskid;
            }
            
        }

        #endregion






    }
}
