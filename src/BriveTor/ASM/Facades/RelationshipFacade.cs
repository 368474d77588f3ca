/*
 * Reads, creates and deletes application relationships through the ASMApplicationRelationship
 * service and asks it to rebuild analysed relationships. Every call sends UserProfile.Session;
 * after a timeout and a successful FacadeCommon.Login the method calls itself again. Other errors
 * go through RelationshipFacade_ErrorHandler to BaseFacade.HandleError, after which the methods
 * that return a value return null.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common.WebServices;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common;
namespace BriveTor.ASM.Facades
{
    public class RelationshipFacade : BaseFacade
    {
        public static Relationship[] GetAllRelationships()
        {
            try
            {
                    // An empty id array is what this method sends to get every direct
                    // relationship.
                    return WebServiceFactory.ASMApplicationRelationship.ReadDirect(
                    UserProfile.Session, new long[] { });
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetAllRelationships();
                }

                string err_str = "There were errors retrieving retrieving the relationships";
                RelationshipFacade_ErrorHandler(se, err_str);
            }
            return null;
        }

        private static void RelationshipFacade_ErrorHandler(
        Exception se, string err_str)
        {

            BaseFacade.HandleError("BriveTor.ASM.Facades.RelationshipFacade.cs", err_str, se);

        }

        public static ApplicationRelationship[] GetApplicationRelationships(int application_id, bool throw_errors)
        {
            try
            {
                    return WebServiceFactory.ASMApplicationRelationship.ReadApplicationRelationships(
                    UserProfile.Session, application_id);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetApplicationRelationships(application_id, throw_errors);
                }

                // With throw_errors true the caller receives the exception itself and nothing goes
                // to HandleError; a timeout is still retried first.
                if (throw_errors)
                {
                    throw se;
                }

                string err_str = "There were errors retrieving the application's relationships";
                RelationshipFacade_ErrorHandler(se, err_str);
            }
            return null;
        }

        public static ProcessingTask RebuildAnalysedRelationships()
        {
            try
            {
                // Returns the ProcessingTask the service gives back for the rebuild request, sent
                // with an empty id array.
                return WebServiceFactory.ASMApplicationRelationship.RebuildAnalysedRelationships(
                    UserProfile.Session, new long[] { });
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return RebuildAnalysedRelationships();
                }

                string err_str = "There were errors retrieving the application's relationships";
                RelationshipFacade_ErrorHandler(se, err_str);
            }
            // Null after a failure the error handler reported.
            return null;
        }

        public static List<Relationship> CreateNewRelationship(List<Relationship> relationships)
        {
            try
            {
                    // The service's array of created relationships is copied into a new list, so
                    // the result holds what the service returned rather than the input list.
                    return new List<Relationship>(WebServiceFactory.ASMApplicationRelationship.CreateDirect(
                        UserProfile.Session, relationships.ToArray()));
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return CreateNewRelationship(relationships);
                }

                string err_str = "There were errors creating new Application relationships";
                RelationshipFacade_ErrorHandler(se, err_str);
            }
            return null;
        }

        public static void DeleteRelationship(List<long> relationships)
        {
            try
            {
                    // Relationships are deleted by their long ids in a single call.
                    WebServiceFactory.ASMApplicationRelationship.DeleteDirect(
                    UserProfile.Session, relationships.ToArray());
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    DeleteRelationship(relationships);
                    return;
                }

                string err_str = "There were errors creating new Application relationships";
                RelationshipFacade_ErrorHandler(se, err_str);
            }
        }
    }
}
