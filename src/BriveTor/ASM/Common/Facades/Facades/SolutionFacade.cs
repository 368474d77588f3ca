/*
 * Wraps each call on WebServiceFactory.ASMSolution, covering solution templates, solutions and
 * their settings, in one shared failure pattern, and always passes UserProfile.Session as the
 * first argument. When a call throws and FacadeCommon.ExceptionIsTimeout reports a timeout,
 * FacadeCommon.Login is called; if it returns true, the same method runs again with the same
 * arguments. Any other failure goes to WebServiceFactory.handle_service_exception with the
 * declaring type name, and if that throws, its message is shown in a warning dialog. The method
 * then falls through to a fallback result, an empty collection or null, so service failures reach
 * callers as a fallback value rather than as the service's exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Common.Facades.Facades
{
    /// <summary>
    /// Holds only static members. The session is read from UserProfile.Session at the moment of
    /// each call, so a retry after FacadeCommon.Login uses whatever session is stored there by
    /// then.
    /// </summary>
    public class SolutionFacade : BriveTor.ASM.Facades.BaseFacade
    {
        /// <summary>
        /// Returns the service's template array as it is. On a failure that re-login does not
        /// recover, the fallback is an empty array rather than null.
        /// </summary>
        public static SolutionTemplate[] GetAllSolutionTemplates()
        {
            SolutionTemplate[] array;
            try
            {
                array = WebServiceFactory.ASMSolution.GetAllSolutionTemplates(UserProfile.Session);
                return array;
            }
            catch (Exception ex)
            {
                // Both conditions must hold. A non-timeout error, or a timeout whose re-login
                // returns false, falls through to the error reporting below. Retrying recurses, so
                // each further timeout followed by a successful login adds another nested call.
                if (FacadeCommon.ExceptionIsTimeout(ex) && FacadeCommon.Login())
                {
                    return GetAllSolutionTemplates();
                }
                try
                {
                    // A StackFrame built with no arguments describes the current method, so
                    // DeclaringType.FullName gives this class's full name. That name is passed to
                    // handle_service_exception to label the failure.
                    MethodBase method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(method.DeclaringType.FullName, ex);
                }
                catch (Exception ex2)
                {
                    // Reached only if handle_service_exception throws. The message shown comes
                    // from that thrown exception, not from the original service exception.
                    BriveTor.ASM.Facades.BaseFacade.ShowWarningMessageDialog("There were errors retrieving solution templates", ex2.Message);
                }
            }
            // Fallback when the service call failed and no retry returned. It is also reached when
            // handle_service_exception returns without throwing.
            return new SolutionTemplate[0];
        }

        /// <summary>
        /// Looks up a single template by its string identifier. Null is the fallback for an
        /// unrecovered failure, so callers cannot tell it apart from a service call that returned
        /// null.
        /// </summary>
        public static SolutionTemplate GetSolutionTemplateByIdentifier(string identifier)
        {
            SolutionTemplate result;
            try
            {
                result = WebServiceFactory.ASMSolution.GetSolutionTemplateByIdentifier(UserProfile.Session, identifier);
                return result;
            }
            catch (Exception ex)
            {
                if (FacadeCommon.ExceptionIsTimeout(ex) && FacadeCommon.Login())
                {
                    return GetSolutionTemplateByIdentifier(identifier);
                }
                try
                {
                    MethodBase method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(method.DeclaringType.FullName, ex);
                }
                catch (Exception ex2)
                {
                    BriveTor.ASM.Facades.BaseFacade.ShowWarningMessageDialog("There were errors retrieving solutions", ex2.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Fetches the solutions for a numeric template id and converts the array to a List. If the
        /// service returns null, ToList throws ArgumentNullException inside the try, and that
        /// exception takes the same handling path as a service failure, ending in an empty list.
        /// </summary>
        public static List<Solution> GetAllSolutions(int templateId)
        {
            Solution[] array;
            try
            {
                array = WebServiceFactory.ASMSolution.GetAllSolutions(UserProfile.Session, templateId);
                return array.ToList<Solution>();
            }
            catch (Exception ex)
            {
                if (FacadeCommon.ExceptionIsTimeout(ex) && FacadeCommon.Login())
                {
                    return GetAllSolutions(templateId);
                }
                try
                {
                    MethodBase method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(method.DeclaringType.FullName, ex);
                }
                catch (Exception ex2)
                {
                    BriveTor.ASM.Facades.BaseFacade.ShowWarningMessageDialog("There were errors retrieving solutions", ex2.Message);
                }
            }
            return new List<Solution>();
        }

        /// <summary>
        /// Does the same as the integer overload but selects solutions by template identifier
        /// through GetAllSolutionsByIdentifier. The fallback is likewise a new empty list.
        /// </summary>
        public static List<Solution> GetAllSolutions(string templateIdentifier)
        {
            Solution[] array;
            try
            {
                array = WebServiceFactory.ASMSolution.GetAllSolutionsByIdentifier(UserProfile.Session, templateIdentifier);
                return array.ToList<Solution>();
            }
            catch (Exception ex)
            {
                if (FacadeCommon.ExceptionIsTimeout(ex) && FacadeCommon.Login())
                {
                    return GetAllSolutions(templateIdentifier);
                }
                try
                {
                    MethodBase method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(method.DeclaringType.FullName, ex);
                }
                catch (Exception ex2)
                {
                    BriveTor.ASM.Facades.BaseFacade.ShowWarningMessageDialog("There were errors retrieving solutions", ex2.Message);
                }
            }
            return new List<Solution>();
        }

        /// <summary>
        /// Fetches one solution by identifier and returns null on an unrecovered failure. A timeout
        /// retry calls this method again with the same identifier.
        /// </summary>
        public static Solution GetSolution(string identifier)
        {
            Solution result;
            try
            {
                result = WebServiceFactory.ASMSolution.GetSolutionByIdentifier(UserProfile.Session, identifier);
                return result;
            }
            catch (Exception ex)
            {
                if (FacadeCommon.ExceptionIsTimeout(ex) && FacadeCommon.Login())
                {
                    return GetSolution(identifier);
                }
                try
                {
                    MethodBase method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(method.DeclaringType.FullName, ex);
                }
                catch (Exception ex2)
                {
                    BriveTor.ASM.Facades.BaseFacade.ShowWarningMessageDialog("There were errors retrieving solution", ex2.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Sends the solution to the service and returns the object the service gives back, not the
        /// argument; null signals failure. A timeout retry resends the same object once the login
        /// succeeds.
        /// </summary>
        public static Solution CreateSolution(Solution solution)
        {
            try
            {
                return WebServiceFactory.ASMSolution.CreateSolution(UserProfile.Session, solution);
            }
            catch (Exception ex)
            {
                if (FacadeCommon.ExceptionIsTimeout(ex) && FacadeCommon.Login())
                {
                    return CreateSolution(solution);
                }
                try
                {
                    MethodBase method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(method.DeclaringType.FullName, ex);
                }
                catch (Exception ex2)
                {
                    BriveTor.ASM.Facades.BaseFacade.ShowWarningMessageDialog("There were errors retrieving solutions", ex2.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns nothing, so a failure shows only through handle_service_exception or the warning
        /// dialog. The caller carries on as if the update ran.
        /// </summary>
        public static void UpdateSolution(Solution solution)
        {
            try
            {
                WebServiceFactory.ASMSolution.UpdateSolution(UserProfile.Session, solution);
            }
            catch (Exception ex)
            {
                if (FacadeCommon.ExceptionIsTimeout(ex) && FacadeCommon.Login())
                {
                    // The explicit return after the retry stops control from falling into the
                    // error reporting for the original timeout.
                    UpdateSolution(solution);
                    return;
                }
                try
                {
                    MethodBase method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(method.DeclaringType.FullName, ex);
                }
                catch (Exception ex2)
                {
                    BriveTor.ASM.Facades.BaseFacade.ShowWarningMessageDialog("There were errors retrieving solutions", ex2.Message);
                }
            }
        }

        /// <summary>
        /// Deletes by numeric id. Like UpdateSolution, it reports failure only through the shared
        /// handlers and never to the caller.
        /// </summary>
        public static void DeleteSolution(int id)
        {
            try
            {
                WebServiceFactory.ASMSolution.DeleteSolution(UserProfile.Session, id);
            }
            catch (Exception ex)
            {
                if (FacadeCommon.ExceptionIsTimeout(ex) && FacadeCommon.Login())
                {
                    DeleteSolution(id);
                    return;
                }
                try
                {
                    MethodBase method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(method.DeclaringType.FullName, ex);
                }
                catch (Exception ex2)
                {
                    BriveTor.ASM.Facades.BaseFacade.ShowWarningMessageDialog("There were errors retrieving solutions", ex2.Message);
                }
            }
        }

        /// <summary>
        /// String-identifier counterpart of DeleteSolution(int). It calls
        /// DeleteSolutionByIdentifier with the same retry and reporting steps.
        /// </summary>
        public static void DeleteSolution(string identifier)
        {
            try
            {
                WebServiceFactory.ASMSolution.DeleteSolutionByIdentifier(UserProfile.Session, identifier);
            }
            catch (Exception ex)
            {
                if (FacadeCommon.ExceptionIsTimeout(ex) && FacadeCommon.Login())
                {
                    DeleteSolution(identifier);
                    return;
                }
                try
                {
                    MethodBase method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(method.DeclaringType.FullName, ex);
                }
                catch (Exception ex2)
                {
                    BriveTor.ASM.Facades.BaseFacade.ShowWarningMessageDialog("There were errors retrieving solutions", ex2.Message);
                }
            }
        }

        /// <summary>
        /// Reads the settings of a solution by numeric id. An unrecovered failure yields an empty
        /// array, which looks the same as a solution with no settings.
        /// </summary>
        public static SolutionSetting[] GetSettings(int solutionId)
        {
            try
            {
                return WebServiceFactory.ASMSolution.GetSettings(UserProfile.Session, solutionId);
            }
            catch (Exception ex)
            {
                if (FacadeCommon.ExceptionIsTimeout(ex) && FacadeCommon.Login())
                {
                    return GetSettings(solutionId);
                }
                try
                {
                    MethodBase method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(method.DeclaringType.FullName, ex);
                }
                catch (Exception ex2)
                {
                    BriveTor.ASM.Facades.BaseFacade.ShowWarningMessageDialog("There were errors retrieving solutions", ex2.Message);
                }
            }
            return new SolutionSetting[0];
        }

        /// <summary>
        /// String-identifier counterpart that calls GetSettingsByIdentifier, with the same
        /// empty-array fallback.
        /// </summary>
        public static SolutionSetting[] GetSettings(string solutionIdentifier)
        {
            try
            {
                return WebServiceFactory.ASMSolution.GetSettingsByIdentifier(UserProfile.Session, solutionIdentifier);
            }
            catch (Exception ex)
            {
                if (FacadeCommon.ExceptionIsTimeout(ex) && FacadeCommon.Login())
                {
                    return GetSettings(solutionIdentifier);
                }
                try
                {
                    MethodBase method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(method.DeclaringType.FullName, ex);
                }
                catch (Exception ex2)
                {
                    BriveTor.ASM.Facades.BaseFacade.ShowWarningMessageDialog("There were errors retrieving solutions", ex2.Message);
                }
            }
            return new SolutionSetting[0];
        }

        /// <summary>
        /// Passes the whole settings array to CreateSettings for the numeric solution id and
        /// returns the array the service sends back. An unrecovered failure yields an empty array.
        /// </summary>
        public static SolutionSetting[] CreateSolutionSettings(int solutionId, SolutionSetting[] settings)
        {
            try
            {
                return WebServiceFactory.ASMSolution.CreateSettings(UserProfile.Session, solutionId, settings);
            }
            catch (Exception ex)
            {
                if (FacadeCommon.ExceptionIsTimeout(ex) && FacadeCommon.Login())
                {
                    return CreateSolutionSettings(solutionId, settings);
                }
                try
                {
                    MethodBase method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(method.DeclaringType.FullName, ex);
                }
                catch (Exception ex2)
                {
                    BriveTor.ASM.Facades.BaseFacade.ShowWarningMessageDialog("There were errors updating solution settings", ex2.Message);
                }
            }
            return new SolutionSetting[0];
        }

        /// <summary>
        /// Identifier-based variant of the method above, using CreateSettingsByIdentifier. A
        /// timeout retry resends the same settings array.
        /// </summary>
        public static SolutionSetting[] CreateSolutionSettings(string identifier, SolutionSetting[] settings)
        {
            try
            {
                return WebServiceFactory.ASMSolution.CreateSettingsByIdentifier(UserProfile.Session, identifier, settings);
            }
            catch (Exception ex)
            {
                if (FacadeCommon.ExceptionIsTimeout(ex) && FacadeCommon.Login())
                {
                    return CreateSolutionSettings(identifier, settings);
                }
                try
                {
                    MethodBase method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(method.DeclaringType.FullName, ex);
                }
                catch (Exception ex2)
                {
                    BriveTor.ASM.Facades.BaseFacade.ShowWarningMessageDialog("There were errors updating solution settings", ex2.Message);
                }
            }
            return new SolutionSetting[0];
        }

        /// <summary>
        /// Creates a template and returns the object the service gives back. Null is the failure
        /// fallback, and a timeout retry resends the same template once the login succeeds.
        /// </summary>
        public static SolutionTemplate CreateSolutionTemplate(SolutionTemplate solutionTemplate)
        {
            try
            {
                return WebServiceFactory.ASMSolution.CreateSolutionTemplate(UserProfile.Session, solutionTemplate);
            }
            catch (Exception ex)
            {
                if (FacadeCommon.ExceptionIsTimeout(ex) && FacadeCommon.Login())
                {
                    return CreateSolutionTemplate(solutionTemplate);
                }
                try
                {
                    MethodBase method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(method.DeclaringType.FullName, ex);
                }
                catch (Exception ex2)
                {
                    BriveTor.ASM.Facades.BaseFacade.ShowWarningMessageDialog("There were errors retrieving solutions", ex2.Message);
                }
            }
            return null;
        }
    }
}
