using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;
using System.Xml.Serialization;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over SolutionAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMSolution : WebService
    {
        /// <summary>
        /// Every method in this service only forwards to SolutionAdmin and sends any exception
        /// through XMLExceptionWrapper, so failures reach the caller by way of that wrapper rather
        /// than raw.
        /// </summary>
        [WebMethod]
        public List<Objects.SolutionTemplate> GetAllSolutionTemplates(string token)
        {
            try
            {
                return SolutionAdmin.GetAllSolutionTemplates(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // Needed for the catch to compile, since the compiler does not treat the wrapper
                // call as leaving the method. If the wrapper returns, err is rethrown with its
                // original stack trace. The same holds for every catch in this service.
                throw;
            }
        }

        /// <summary>
        /// Two web methods cannot share a name unless each is given a distinct message name. That
        /// is why the string-keyed lookups carry a ByIdentifier or ByName suffix instead of
        /// overloading the int-keyed ones.
        /// </summary>
        [WebMethod]
        public Objects.SolutionTemplate GetSolutionTemplateByIdentifier(string token, string identifier)
        {
            try
            {
                return SolutionAdmin.GetSolutionTemplate(token, identifier);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.SolutionTemplate GetSolutionTemplateByName(string token, string name)
        {
            try
            {
                // Loads every template and filters in memory. Find returns the first template in
                // list order whose Name is exactly equal, using ordinal, case-sensitive
                // comparison. If no template matches, it returns null rather than throwing, so
                // callers must check for null.
                return SolutionAdmin.GetAllSolutionTemplates(token).Find(template => template.Name == name);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.SolutionTemplate CreateSolutionTemplate(string token, Objects.SolutionTemplate template)
        {
            try
            {
                return SolutionAdmin.CreateSolutionTemplate(token, template);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void UpdateSolutionTemplate(string token, Objects.SolutionTemplate template)
        {
            try
            {
                SolutionAdmin.UpdateSolutionTemplate(token, template);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// Unlike DeleteSolution, this takes its id as a string and passes it on without converting
        /// it.
        /// </summary>
        [WebMethod]
        public void DeleteSolutionTemplate(string token, string id)
        {
            try
            {
                SolutionAdmin.DeleteSolutionTemplate(token, id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Solution> GetAllSolutions(string token, int templateId)
        {
            try
            {
                return SolutionAdmin.GetAllSolutions(token, templateId);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Solution> GetAllSolutionsByIdentifier(string token, string templateIdentifier)
        {
            try
            {
                return SolutionAdmin.GetAllSolutions(token, templateIdentifier);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.Solution GetSolution(string token, int id)
        {
            try
            {
                return SolutionAdmin.GetSolution(token, id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.Solution GetSolutionByIdentifier(string token, string identifier)
        {
            try
            {
                return SolutionAdmin.GetSolution(token, identifier);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.Solution CreateSolution(string token, Objects.Solution solution)
        {
            try
            {
                return SolutionAdmin.CreateSolution(token, solution);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void UpdateSolution(string token, Objects.Solution solution)
        {
            try
            {
                SolutionAdmin.UpdateSolution(token, solution);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void DeleteSolution(string token, int id)
        {
            try
            {
                SolutionAdmin.DeleteSolution(token, id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void DeleteSolutionByIdentifier(string token, string identifier)
        {
            try
            {
                SolutionAdmin.DeleteSolution(token, identifier);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.SolutionSetting> GetSettings(string token, int solutionId)
        {
            try
            {
                return SolutionAdmin.GetSettings(token, solutionId);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.SolutionSetting> GetSettingsByIdentifier(string token, string solutionIdentifier)
        {
            try
            {
                return SolutionAdmin.GetSettings(token, solutionIdentifier);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.SolutionSetting> CreateSettings(string token, int solutionId, List<Objects.SolutionSetting> settings)
        {
            try
            {
                return SolutionAdmin.CreateSettings(token, solutionId, settings);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.SolutionSetting> CreateSettingsByIdentifier(string token, string solutionIdentifier, List<Objects.SolutionSetting> settings)
        {
            try
            {
                return SolutionAdmin.CreateSettings(token, solutionIdentifier, settings);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void UpdateSettings(string token, List<Objects.SolutionSetting> settings)
        {
            try
            {
                SolutionAdmin.UpdateSettings(token, settings);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void DeleteSettings(string token, List<string> ids)
        {
            try
            {
                // Ids arrive as strings and are all converted with int.Parse before SolutionAdmin
                // is called. A null list, or a single null, non-numeric or out-of-range entry,
                // throws before anything is passed on. For example, ["4", "x"] fails on "x", and
                // neither id reaches DeleteSettings.
                SolutionAdmin.DeleteSettings(token, ids.ConvertAll(int.Parse));
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
