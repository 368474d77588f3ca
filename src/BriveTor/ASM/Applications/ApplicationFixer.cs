/*
 * Builds a transform file that records a set of modifications against an installer database.
 * ApplicationSource splits the source path into a database path and transform names. LoadSourceMSI
 * opens the database, copying it to a temp file when asked, and applies each listed transform.
 * ApplyTransformFixes applies every fix to a writable copy and generates a transform from it
 * against a read-only load. It then disposes the copy and deletes the file named by its
 * backing_file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using BriveTor.ASM.Common.WebServices;
using BriveTor.MSI;

namespace BriveTor.ASM.Applications
{
    class ApplicationFixer
    {
        public delegate string FileNotFoundHandler();

        /// <summary>
        /// Returns false when no replacement path is given, when loading yields null, or when the
        /// null-path GenerateTransform call reports false; exceptions from loading or from a fix
        /// propagate to the caller.
        /// </summary>
        public static bool ApplyTransformFixes(Application app, IEnumerable<Modification> fixes, string output_mst, FileNotFoundHandler file_not_found_handler)
        {
            ApplicationSource app_source = new ApplicationSource(app.SourceFile);

            // The handler is asked for a path only when the file is missing; with no handler, the
            // missing path goes on to the load, where File.Copy throws.
            if (!File.Exists(app_source.msi) && file_not_found_handler != null)
            {
                app_source.msi = file_not_found_handler();

                if (String.IsNullOrEmpty(app_source.msi))
                    return false;
            }

            BriveTor.MSI.Database msi = LoadSourceMSI(app_source, true, BriveTor.MSI.Database.PersistModeEnum.msiOpenDatabaseModeTransact);

            if (msi == null) return false;

            try
            {
                foreach (Modification fix in fixes)
                {
                    fix.Apply(msi, output_mst);
                }

                // Without a local copy, this load opens the source path itself, with the same
                // transforms applied, and serves as the baseline for the comparison.
                using (Database temp = LoadSourceMSI(app_source, false, BriveTor.MSI.Database.PersistModeEnum.msiOpenDatabaseModeReadOnly))
                {
                    // Only when the null-path call returns true is the output file written and
                    // given summary info; otherwise the method falls through to return false.
                    if (msi.GenerateTransform(temp, null))
                    {
                        bool success = msi.GenerateTransform(temp, output_mst);

                        msi.CreateTransformSummaryInfo(temp, output_mst, BriveTor.MSI.Database.TransformErrorsEnum.NONE, BriveTor.MSI.Database.ValidationEnum.NONE);

                        return success;
                    }
                }
            }
            finally
            {
                // The backing path is read before Dispose, and every error is swallowed, so a
                // failed delete never replaces the method's result or exception.
                try
                {
                    string temp_file = msi.backing_file;
                    msi.Dispose();
                    File.Delete(temp_file);
                }
                catch { }
            }

            return false;
        }

        private static BriveTor.MSI.Database LoadSourceMSI(ApplicationSource app_source, bool copy_locally, BriveTor.MSI.Database.PersistModeEnum mode)
        {
            string msi_path = app_source.msi;
            string source_folder = Path.GetDirectoryName(msi_path);

            string temp_file = Path.GetTempFileName();

            if (copy_locally)
            {
                File.Copy(msi_path, temp_file, true);

                // File.Copy keeps the source file's attributes, so the read-only flag is cleared
                // when the database will be opened for writing.
                if (mode != BriveTor.MSI.Database.PersistModeEnum.msiOpenDatabaseModeReadOnly)
                {
                    FileAttributes original_attributes = File.GetAttributes(temp_file);
                    if ((original_attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        File.SetAttributes(temp_file, original_attributes & ~FileAttributes.ReadOnly);
                }

                msi_path = temp_file;
            }

            try
            {
                BriveTor.MSI.Database msi = new BriveTor.MSI.Database(msi_path, mode);

                foreach (string mst_name in app_source.msts)
                {
                    try
                    {
                        // Transform names are resolved against the database's folder rather than
                        // the current directory.
                        msi.ApplyTransform(Path.Combine(source_folder, mst_name), BriveTor.MSI.Database.TransformErrorsEnum.ADDEXISTINGROW | BriveTor.MSI.Database.TransformErrorsEnum.ADDEXISTINGTABLE | BriveTor.MSI.Database.TransformErrorsEnum.CODEPAGE | BriveTor.MSI.Database.TransformErrorsEnum.DELMISSINGROW | BriveTor.MSI.Database.TransformErrorsEnum.DELMISSINGTABLE | BriveTor.MSI.Database.TransformErrorsEnum.UPDATEMISSINGROW);
                    }
                    catch (Exception e)
                    {
                        throw new ApplicationException(String.Format("Failed to apply transform {0} due to error {1}. The source msi and mst's must be available to generate the fix mst", mst_name, e.Message));
                    }
                }

                return msi;
            }
            catch
            {
                // In the case of an error we delete the temporary file.
                if (copy_locally)
                {
                    try { File.Delete(temp_file); } catch { }
                }
                throw;
            }
        }
    }

    class ApplicationSource
    {
        public string msi;
        public List<string> msts = new List<string>();

        public ApplicationSource(string app_source)
        {
            // Example: "app.msi <- a.mst <- b.mst" gives msi "app.msi" and msts a.mst then b.mst;
            // a string without the separator gives only the msi path.
            string[] parts = app_source.Split(new string[] { " <- " }, StringSplitOptions.None);

            if (parts.Length == 0)
                throw new ApplicationException("Invalid Application source path");

            msi = parts[0];

            for (int i = 1; i < parts.Length; i++)
                msts.Add(parts[i]);
        }
    }
}
