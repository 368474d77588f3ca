using System;
using System.Collections.Generic;
using System.Text;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.Relationships;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.BusinessLogic.Objects.Relationships;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic.Service
{
    /// <summary>
    /// This class provides static functions that cover the creation and maintenance
    /// of ApplicationRelationships
    /// </summary>
    public class ApplicationRelationshipAdmin
    {
        #region ReadDirect

        /// <summary>
        /// Read a single or multiple ApplicationRelationships
        /// </summary>
        /// <param name="token">The session token</param>
        /// <param name="ids">The list of ids to find</param>
        /// <returns>A list of Relationship objects for each of the supplied Ids</returns>
        public static List<Objects.Relationships.Relationship> ReadDirect(string token, List<long> ids)
        {
            // Convert runs on the results before CommitTran, while the transaction is still open.
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                List<DirectApplicationRelationship> dl = DirectApplicationRelationship.Read(sh.Transaction, ids);
                List<Objects.Relationships.Relationship> dli = dl.ConvertAll<Objects.Relationships.Relationship>(DirectApplicationRelationship.Convert);
                sh.CommitTran();
                return dli;
            }
        }
        #endregion
        #region ReadApplicationRelationships

        /// <summary>
        /// Reads the application relationships for the supplied id - these can represent Transitive and Direct relationships
        /// that could exist for an applcation
        /// </summary>
        public static List<Objects.Relationships.ApplicationRelationship> ReadApplicationRelationships(string token, int application_id)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                // The int argument is cast to StickyApplicationId, so it is a sticky id, not a row
                // id.
                List<BriveTor.ASM.BusinessLogic.Relationships.ApplicationRelationship> dar = BriveTor.ASM.BusinessLogic.Relationships.ApplicationRelationship.ReadApplicationRelationships(sh.Transaction, (StickyApplicationId)application_id);
                List<Objects.Relationships.ApplicationRelationship> dar2 = dar.ConvertAll<Objects.Relationships.ApplicationRelationship>(Relationships.ApplicationRelationship.Convert);
                sh.CommitTran();
                return dar2;

            }
        }
        #endregion

        #region CreateDirect
        /// <summary>
        /// Create a list of Application relationships
        /// </summary>
        /// <param name="token">The session token</param>
        /// <param name="relationships">The list of application relationships that should be created</param>
        /// <returns>Returns the saved application relationships - populating new server saved items (new relationship ids)</returns>
        public static List<Objects.Relationships.Relationship> CreateDirect(string token, List<Objects.Relationships.Relationship> relationships)
        {
            // Validation runs over every relationship first and collects all errors, up to four
            // per relationship. Nothing is created unless every relationship passes. The existence
            // check still runs even when an actor type is wrong.
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                BatchExceptions x = new BatchExceptions("Failed to create the specified relationships");
                foreach (Objects.Relationships.Relationship al in relationships)
                {
                    if (al.RelationshipDefinition.RelationshipSource != Objects.Relationships.RelationshipDefinition.RelationshipSourceEnum.USER_DEFINED)
                    {
                        x.AddException(new ASMException("Relationship definitions for user created relationships must specify USER_DEFINED in the RelationshipSource field"));
                    }
                    if (al.LeftActor.ActorTypeId != Objects.Relationships.Actor.ActorTypeEnum.Application)
                    {
                        x.AddException(new ASMException("The actor type for Application Relationship entries must be 'Application'."));
                    }
                    if (al.RightActor.ActorTypeId != Objects.Relationships.Actor.ActorTypeEnum.Application)
                    {
                        x.AddException(new ASMException("The actor type for Application Relationship entries must be 'Application'."));
                    }
                    try
                    {
                        // The Application instances are built only as an existence check and then
                        // discarded.
                        new Application(sh.Transaction, new ApplicationId((StickyApplicationId)al.LeftActor.ApplicationId.Value));
                        new Application(sh.Transaction, new ApplicationId((StickyApplicationId)al.RightActor.ApplicationId.Value));
                    }
                    catch (Exception e)
                    {
                        // Any exception from the lookup is reported as EntityNotFound, with the
                        // original kept as the inner exception.
                        x.AddException(new EntityNotFound("One or more of the applications in the relationship could not be found", e));
                    }
                }
                x.ThrowOnExceptions();
                // Creation is reached only after ThrowOnExceptions has passed. The returned
                // relationships are converted while the transaction is open.
                List<DirectApplicationRelationship> r = DirectApplicationRelationship.Create(sh.Transaction, relationships);
                List<Objects.Relationships.Relationship> r2 = r.ConvertAll<Objects.Relationships.Relationship>(DirectApplicationRelationship.Convert);
                sh.CommitTran();
                return r2;
            }
        }
        #endregion

        #region DeleteDirect
        /// <summary>
        /// Deletes the supplied list of relationships, populates the BatchExceptions object
        /// with the exceptions that occured
        /// </summary>
        public static void DeleteDirect(string token, List<Int64> ids)
        {
            // Each id is handled independently, and any exception is wrapped with that id. If one
            // delete fails, ThrowOnExceptions throws before CommitTran, so even successful
            // deletions in the batch are not committed.
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                BatchExceptions x = new BatchExceptions("Failed to delete the specified ApplicationRelationships");
                foreach (long id in ids)
                {
                    try
                    {
                        DirectApplicationRelationship al = new DirectApplicationRelationship(sh.Transaction, id);
                        // The definition is loaded to check user_defined before anything is
                        // deleted.
                        Relationships.RelationshipDefinition rd = new Relationships.RelationshipDefinition(sh.Transaction, al.DELEntity.relation_definition_id);
                        // Users can ONLY delete relationships they can manage - if the relationship
                        // is SYSTEM_CREATED it cannot be deleted by a user
                        if (!rd.DELEntity.user_defined)
                        {
                            throw new ASMException("An attempt was made by a user to explicitly delete a non-user defined relationship");
                        }
                        // ALL is the deletion mode passed for every relationship a user removes
                        // here.
                        al.Delete(Relationships.Relationship.RelationshipDeletionEnum.ALL);

                    }
                    catch (Exception e)
                    {
                        x.AddException(new ASMException("Failed to delete relationship with id: " + id.ToString(), e));
                    }
                }
                x.ThrowOnExceptions();
                sh.CommitTran();
            }
        }
        #endregion

        #region Rebuild Relationships

        /// <summary>
        /// This function instructs the ASM Framework to rebuild all relationships that are system created and
        /// of 'Analysed' type (this includes GAC and Database relationships)
        /// </summary>
        /// <param name="token">The session token</param>
        /// <returns>A processing task to monitor the progress of the relationship rebuilding</returns>
        public static Objects.ProcessingTask RebuildAnalysedRelationships(string token)
        {
            // Rebuilding is handed to RelationshipBuilder, and the call returns a ProcessingTask
            // for monitoring progress. The transaction commits only after the task is obtained.
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                RelationshipBuilder rb = new RelationshipBuilder(sh.Transaction);
                Objects.ProcessingTask p = rb.RebuildRelationships(token);
                sh.CommitTran();
                return p;
                
            }
        }
        
        #endregion
    }
}
