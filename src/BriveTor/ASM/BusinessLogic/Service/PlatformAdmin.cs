/*
 * Gives token holders access to platform-wide data: licensing, loaded OS snapshots and images,
 * deprecated-table mappings, database maintenance, and image configuration profiles. Most methods
 * wrap one call to Platform or OSSnapshot in a short or medium transaction from
 * PermissionsServiceHelper and commit before returning. The database name read and the profile
 * read, save and update calls pass svc.Transaction on with no BeginTran or CommitTran in this
 * class. Maintenance makes the same queue-or-run choice as the file loaders, and
 * PerformMaintenanceFromQueue processes a queued item later.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;
using static BriveTor.ASM.Common.BusinessLogic.Transaction;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.Service;

namespace BriveTor.ASM.BusinessLogic.Service
{
    using ImageConfigurationProfile = BriveTor.ASM.BusinessLogic.Objects.ImageConfigurationProfile;

    public static class PlatformAdmin
    {
        #region OS Snapshot Loading

        public static Objects.Platform Read(string token)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                Objects.Platform plt;

                svc.BeginTran(TransactionLengthEnum.Short);
                plt = Platform.GetPlatformLicensing(svc.Transaction);
                svc.CommitTran();

                return plt;
            }
        }

        public static List<Objects.OSSnapshot> ReadLoadedSnapshots(string token)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                List<Objects.OSSnapshot> lst;

                svc.BeginTran(TransactionLengthEnum.Short);
                lst = Platform.ReadLoadedSnapshots(svc.Transaction);
                svc.CommitTran();

                return lst;
            }
        }

        /// <summary> Creates the deprecated tables.</summary>
        public static void CreateDeprecatedTables(string token)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                svc.BeginTran(TransactionLengthEnum.Medium);

                // CreateDeprecatedTables is an instance method, so a fresh OSSnapshot is built
                // only to call it, under a medium transaction.
                OSSnapshot o = new OSSnapshot();
                o.CreateDeprecatedTables(svc.Transaction);

                svc.CommitTran();
            }
        }

        public static List<OSImageItem> ReadLoadedImages(string token)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                List<OSImageItem> lst;

                svc.BeginTran(TransactionLengthEnum.Short);
                // The flag passed here is false, while ReadLoadedImagesByFamilyIdentifier passes
                // true. Its effect is decided inside OSSnapshot.
                lst = OSSnapshot.GetAllOSImages(svc.Transaction, false);
                svc.CommitTran();

                return lst;
            }
        }

        public static void UpdateDeprecatedMappings(string token, List<DeprecatedMappingItem> newmappings)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                svc.BeginTran(TransactionLengthEnum.Short);
                // The whole mapping list goes over in one call within one transaction.
                OSSnapshot.UpdateDeprecatedDeltaMappings(svc.Transaction, newmappings);
                svc.CommitTran();

            }
        }

        public static List<DeprecatedMappingItem> ReadDeprecatedOSMappings(string token)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                List<DeprecatedMappingItem> lst;

                svc.BeginTran(TransactionLengthEnum.Short);
                // An empty id array is passed. Which mappings an empty filter selects is up to
                // RetrieveDeprecatedDeltaMappings.
                lst = OSSnapshot.RetrieveDeprecatedDeltaMappings(svc.Transaction, new int[0]);
                svc.CommitTran();

                return lst;
            }
        }
        public static string ReadDatabaseName(string token)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                // Reads the configured database name directly from the helper's transaction
                // configuration. No transaction is begun for this.
                return svc.Transaction.DBL_Transaction.DBConfiguration.ASMDatabase;
            }
        }
        #endregion

        #region Database Maintenance
        /// <summary>
        /// Performs database maintenance.
        /// </summary>
        public static int PerformMaintenance(string token)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                int queued_id;

                svc.BeginTran(TransactionLengthEnum.Short);

                //always attempt to queue over running directly
                if (ProcessingQueue.IsQueueEnabled(svc.Transaction))
                {
                    // With the queue on, Queue returns a queued item id, which
                    // PerformMaintenanceFromQueue later runs.
                    PerformMaintenanceQueueHandler handler = new PerformMaintenanceQueueHandler(svc.Transaction);
                    queued_id = handler.Queue();
                }
                else
                {
                    PerformMaintenanceQueueHandler handler = new PerformMaintenanceQueueHandler(svc.Transaction);
                    // Run returns a nullable id. .Value throws InvalidOperationException if it is
                    // null, so this path either returns an id or fails before the commit.
                    queued_id = handler.Run().Value;
                }
                svc.CommitTran();

                return queued_id;
            }
        }
        public static int? PerformMaintenanceFromQueue(string token, int queued_item_id)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                int? complete_item_id;

                svc.BeginTran(TransactionLengthEnum.Short);
                // Unlike the direct path, the nullable result is returned as is, so callers must
                // handle null.
                complete_item_id = new PerformMaintenanceQueueHandler(svc.Transaction, queued_item_id).Run();
                svc.CommitTran();

                return complete_item_id;
            }
        }

        #endregion

        #region Licensing

        /// <summary>Deletes the specified image.</summary>
        /// <param name="image_id">The image id.</param>
        public static void DeleteLoadedImage(string token, int image_id)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                svc.BeginTran(TransactionLengthEnum.Short);

                // Deleting and renaming each work by image id in their own short transaction. A
                // failure skips the commit.
                Platform.DeleteImage(svc.Transaction, image_id);

                svc.CommitTran();
            }
        }

        public static void RenameLoadedImage(string token, int image_id, string newname, string newdescription)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                svc.BeginTran(TransactionLengthEnum.Short);

                Platform.RenameImage(svc.Transaction, image_id, newname, newdescription);

                svc.CommitTran();
            }
        }

        #endregion Licensing

        #region Image Configuration Stuff
        /// <summary> Gets the image configuration profiles.</summary>
        public static List<ImageConfigurationProfile> GetImageConfigurationProfiles(string token)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                List<ImageConfigurationProfile> lst = new List<ImageConfigurationProfile>();

                // The list allocated above is replaced by the result of
                // GetImageConfigurationProfiles, which receives svc.Transaction.
                lst = Platform.GetImageConfigurationProfiles(svc.Transaction);

                return lst;
            }
        }

        public static ModuleImageConfiguration GetImageConfigurationForModule(string token,
                                                                              string profile,
                                                                              string mod_identifier,
                                                                              bool get_images,
                                                                              bool use_loaded_snapshots)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                svc.BeginTran(TransactionLengthEnum.Short);
                // The authenticated user is resolved and committed first. The configuration lookup
                // then receives that user together with the same transaction object.
                User u = new AuthenticatedUser().GetUser(svc.Transaction);
                svc.CommitTran();

                ModuleImageConfiguration config = new ModuleImageConfiguration();
                config = Platform.GetImageConfigurationForModule(svc.Transaction, u, profile, mod_identifier, get_images, use_loaded_snapshots);
                return config;
            }
        }

        public static ImageConfigurationProfile UpdateProfileWithDefaults(string token, ImageConfigurationProfile profile)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                return Platform.UpdateProfileWithDefaults(svc.Transaction, profile);
            }
        }

        public static Boolean SaveImageConfigurationProfile(ImageConfigurationProfile changedProfile, string token)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                // In this signature token comes second, unlike the other methods in this class.
                return Platform.SaveImageConfigurationProfile(svc.Transaction, changedProfile);
            }
        }

        /// <summary>Retrieves the loaded images for the given os family identifer.</summary>
        /// <param name="familyIdentifier">OS family identifier</param>
        /// <returns>Collection of images</returns>
        public static List<OSImageItem> ReadLoadedImagesByFamilyIdentifier(string token, string familyIdentifier)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                List<OSImageItem> lst;

                svc.BeginTran(TransactionLengthEnum.Short);
                // The flag is true here, and results are filtered by familyIdentifier.
                lst = OSSnapshot.GetAllOSImagesByFamilyIdentifier(svc.Transaction, true, familyIdentifier);
                svc.CommitTran();

                return lst;
            }
        }

        #endregion Image Configuration Stuff
    }
}
