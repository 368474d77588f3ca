/*
 * Moves module customisations between XML files and CustomisationFacade through file dialogs, with
 * no state kept between calls. Import reads the chosen file as UTF-16 and hands its whole text to
 * the facade. Export asks the facade for the XML of the given identifiers and writes it in the
 * same encoding, so import can read back an exported file. Failures appear as themed message boxes
 * and success as a timed popup.
 */
using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Dialogs;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;

namespace BriveTor.ASM.Modules
{
    class ModuleScreenCommon
    {
        public static void ImportCustomisations()
        {
            // Import and export use the same filter resource, so both dialogs offer the same file
            // types.
            OpenFileDialog dlo = new OpenFileDialog();
            dlo.Filter = Properties.Resources.ModuleScreenCommon_ExportCustomisations_Connection_Configurations___xml____xml_All_files___________;
            if (dlo.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            try
            {
                string xml = "";
                // Encoding.Unicode is UTF-16 and matches the writer in ExportCustomisations; a
                // file saved in another encoding may come through as garbled text.
                using (StreamReader s = new StreamReader(dlo.OpenFile(), Encoding.Unicode))
                {
                    xml = s.ReadToEnd();
                }

                // An empty file is reported here and never reaches the facade.
                if (String.IsNullOrEmpty(xml))
                {
                    ThemedMessageBox m1 = new ThemedMessageBox(Properties.Resources.ModuleScreenCommon_ImportCustomisations_Error,Properties.Resources.ModuleScreenCommon_ImportCustomisations_Error_importing_customisations, Properties.Resources.ModuleScreenCommon_ImportCustomisations_XML_file_is_empty);
                    m1.ShowDialog();
                    return;
                }

                string ret = CustomisationFacade.ImportCustomisations( xml );

                // An empty string from the facade means success; any other text is shown as the
                // error detail.
                if (ret != "")
                {
                    ThemedMessageBox m2 = new ThemedMessageBox(Properties.Resources.ModuleScreenCommon_ImportCustomisations_Error, Properties.Resources.ModuleScreenCommon_ImportCustomisations_Error_importing_customisations, ret);
                    m2.ShowDialog();
                    return;
                }

                new TimedMessagePopup(Properties.Resources.ModuleScreenCommon_ImportCustomisations_Import_Success, Properties.Resources.ModuleScreenCommon_ImportCustomisations_Importing_of_customisations_succeeded_, 2);
            }
            catch (Exception e1)
            {
                // Exceptions from opening or reading the file, or from the facade, end here, and
                // only their message is shown.
                ThemedMessageBox m = new ThemedMessageBox(Properties.Resources.ModuleScreenCommon_ImportCustomisations_Error, Properties.Resources.ModuleScreenCommon_ImportCustomisations_Error_importing_customisations, e1.Message);
                m.ShowDialog();
            }
        }

        public static void ExportCustomisations( string[] identifiers, string hint_filename )
        {
            // An empty identifier array stops the export before any dialog opens, and the message
            // treats it as having no licensed modules.
            if (identifiers.Length == 0)
            {
                ThemedMessageBox m1 = new ThemedMessageBox(Properties.Resources.ModuleScreenCommon_ExportCustomisations_No_licensed_modules, Properties.Resources.ModuleScreenCommon_ExportCustomisations_No_licensed_modules_to_export_, Properties.Resources.ModuleScreenCommon_ExportCustomisations_Modules_must_be_licensed_to_export_the_customisations);
                m1.ShowDialog();
                return;
            }

            // remove any invalid filename characters
            hint_filename = Regex.Replace(hint_filename, @"[?:\\/*""<>|]", "");

            SaveFileDialog dlo = new SaveFileDialog();
            dlo.Filter = Properties.Resources.ModuleScreenCommon_ExportCustomisations_Connection_Configurations___xml____xml_All_files___________;
            // The hint has already lost any ? : \ / * " < > | characters, so "Sales/Ops: Q1" makes
            // the dialog suggest "SalesOps Q1.xml".
            dlo.FileName = hint_filename + ".xml";
            if (dlo.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            try
            {
                // The XML is fetched only after a file is chosen, so cancelling the dialog skips
                // the export call.
                string xml = CustomisationFacade.ExportCustomisations( identifiers );

                using (StreamWriter s = new StreamWriter(dlo.OpenFile(), Encoding.Unicode))
                {
                    s.Write(xml);
                }

                new TimedMessagePopup(Properties.Resources.ModuleScreenCommon_ExportCustomisations_Export_Success, Properties.Resources.ModuleScreenCommon_ExportCustomisations_Exporting_of_customisations_succeeded_, 2);
            }
            catch (Exception e1)
            {
                // Uses the import error title with the export-specific message and the exception
                // text as the detail.
                ThemedMessageBox m = new ThemedMessageBox(Properties.Resources.ModuleScreenCommon_ImportCustomisations_Error, Properties.Resources.ModuleScreenCommon_ExportCustomisations_Error_exporting_customisations, e1.Message);
                m.ShowDialog();
            }
        }
    }
}
