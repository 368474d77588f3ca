using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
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
        [WebMethod]
        public List<Objects.SolutionTemplate> GetAllSolutionTemplates(string token)
        {
            return SolutionAdmin.GetAllSolutionTemplates(token);
        }

        [WebMethod]
        public Objects.SolutionTemplate GetSolutionTemplateByIdentifier(string token, string identifier)
        {
            return SolutionAdmin.GetSolutionTemplate(token, identifier);
        }

        [WebMethod]
        public Objects.SolutionTemplate CreateSolutionTemplate(string token, Objects.SolutionTemplate template)
        {
            return SolutionAdmin.CreateSolutionTemplate(token, template);
        }

        [WebMethod]
        public void UpdateSolutionTemplate(string token, Objects.SolutionTemplate template)
        {
            SolutionAdmin.UpdateSolutionTemplate(token, template);
        }

        [WebMethod]
        public void DeleteSolutionTemplate(string token, string id)
        {
            SolutionAdmin.DeleteSolutionTemplate(token, id);
        }

        [WebMethod]
        public List<Objects.Solution> GetAllSolutions(string token, int templateId)
        {
            return SolutionAdmin.GetAllSolutions(token, templateId);
        }

        [WebMethod]
        public List<Objects.Solution> GetAllSolutionsByIdentifier(string token, string templateIdentifier)
        {
            return SolutionAdmin.GetAllSolutions(token, templateIdentifier);
        }

        [WebMethod]
        public Objects.Solution GetSolution(string token, int id)
        {
            return SolutionAdmin.GetSolution(token, id);
        }

        [WebMethod]
        public Objects.Solution GetSolutionByIdentifier(string token, string identifier)
        {
            return SolutionAdmin.GetSolution(token, identifier);
        }

        [WebMethod]
        public Objects.Solution CreateSolution(string token, Objects.Solution solution)
        {
            return SolutionAdmin.CreateSolution(token, solution);
        }

        [WebMethod]
        public void UpdateSolution(string token, Objects.Solution solution)
        {
            SolutionAdmin.UpdateSolution(token, solution);
        }

        [WebMethod]
        public void DeleteSolution(string token, int id)
        {
            SolutionAdmin.DeleteSolution(token, id);
        }

        [WebMethod]
        public void DeleteSolutionByIdentifier(string token, string identifier)
        {
            SolutionAdmin.DeleteSolution(token, identifier);
        }

        [WebMethod]
        public List<Objects.SolutionSetting> GetSettings(string token, int solutionId)
        {
            return SolutionAdmin.GetSettings(token, solutionId);
        }

        [WebMethod]
        public List<Objects.SolutionSetting> GetSettingsByIdentifier(string token, string solutionIdentifier)
        {
            return SolutionAdmin.GetSettings(token, solutionIdentifier);
        }

        [WebMethod]
        public List<Objects.SolutionSetting> CreateSettings(string token, int solutionId, List<Objects.SolutionSetting> settings)
        {
            return SolutionAdmin.CreateSettings(token, solutionId, settings);
        }

        [WebMethod]
        public List<Objects.SolutionSetting> CreateSettingsByIdentifier(string token, string solutionIdentifier, List<Objects.SolutionSetting> settings)
        {
            return SolutionAdmin.CreateSettings(token, solutionIdentifier, settings);
        }

        [WebMethod]
        public void UpdateSettings(string token, List<Objects.SolutionSetting> settings)
        {
            SolutionAdmin.UpdateSettings(token, settings);
        }

        [WebMethod]
        public void DeleteSettings(string token, List<string> ids)
        {
            SolutionAdmin.DeleteSettings(token, ids.ConvertAll(int.Parse));
        }
    }
}
