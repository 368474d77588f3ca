/*
 * Exposes static service calls for solution templates, solutions and solution settings. Each
 * working call builds a PermissionsServiceHelper from the token, and the helper's constructor
 * authorises the calling method and commits that check. The call then opens a second long
 * transaction on the same helper and hands its Transaction to a data-layer object. The result is
 * committed and returned before the using block disposes the helper. An exception before
 * CommitTran skips the commit and leaves this method through the using block.
 */
using static BriveTor.ASM.Common.BusinessLogic.Transaction;
using System.Collections.Generic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.DataLayer.StoredProcedure;
using BriveTor.ASM.BusinessLogic.Objects;

namespace BriveTor.ASM.BusinessLogic.Service
{
	public class SolutionAdmin
	{

		#region Constructor

		#endregion

		/// <summary>
		/// This method returns all SolutionTemplates.
		/// </summary>		
		public static List<Objects.SolutionTemplate> GetAllSolutionTemplates(string token)
		{
			// Built here rather than in a shared helper method, because the constructor reads its
			// immediate caller to form the service name checked against permissions.
			using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
			{
				// The permission check's transaction is already committed, so the data work needs
				// a new one opened here.
				helper.BeginTran(TransactionLengthEnum.Long);
				// The unqualified SolutionTemplate is the type bound to the transaction. The
				// Objects.SolutionTemplate list it returns is what callers receive.
				List<Objects.SolutionTemplate> templates = new SolutionTemplate(helper.Transaction).GetAllSolutionTemplates();
				// Committing comes before return. The list is handed back while the using block
				// disposes the helper.
				helper.CommitTran();
				return templates;

			}
		}

		public static Objects.SolutionTemplate GetSolutionTemplate(string token, int id)
		{
			return null;
		}


		/// <summary>
		/// This method returns a SolutionTemplate.
		/// </summary>
		public static Objects.SolutionTemplate GetSolutionTemplate(string token, string identifier)
		{
			// Same pattern as GetAllSolutionTemplates, but it looks up a single template by its
			// string identifier.
			using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
			{
				helper.BeginTran(TransactionLengthEnum.Long);
				SolutionTemplate temp = new SolutionTemplate(helper.Transaction);
				Objects.SolutionTemplate template = temp.GetSolutionTemplate(identifier);
				helper.CommitTran();
				return template;

			}
		}


		/// <summary>
		/// This method creates a new SolutionTemplate in the database.
		/// </summary>
		public static Objects.SolutionTemplate CreateSolutionTemplate(string token, Objects.SolutionTemplate template)
		{
			using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
			{
				helper.BeginTran(TransactionLengthEnum.Long);
				// The caller gets the object that Create hands back, not the template passed in.
				Objects.SolutionTemplate newTemplate = new SolutionTemplate(helper.Transaction).Create(template);
				helper.CommitTran();
				return newTemplate;				
			}
		}


		public static void UpdateSolutionTemplate(string token, Objects.SolutionTemplate template)
		{

		}


		public static void DeleteSolutionTemplate(string token, string id)
		{

		}

		#region Solution

		/// <summary>
		/// The overloads differ only in key type: this one filters by the numeric template id, the
		/// next by the template's string identifier.
		/// </summary>
		public static List<Objects.Solution> GetAllSolutions(string token, int templateId)
		{
			using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
			{
				helper.BeginTran(TransactionLengthEnum.Long);
				Solution sol = new Solution(helper.Transaction);
				// The data object returns solutions under the given template.
				List<Objects.Solution> solutions = sol.GetAll(templateId);
				helper.CommitTran();
				return solutions;
			}
		}

		public static List<Objects.Solution> GetAllSolutions(string token, string templateIdentifier)
		{
			using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
			{
				helper.BeginTran(TransactionLengthEnum.Long);
				Solution sol = new Solution(helper.Transaction);
				List<Objects.Solution> solutions = sol.GetAll(templateIdentifier);
				helper.CommitTran();
				return solutions;
			}
		}

		/// <summary>
		/// Looks up one solution by numeric id. The string overload below uses the identifier
		/// instead.
		/// </summary>
		public static Objects.Solution GetSolution(string token, int id)
		{
			using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
			{
				helper.BeginTran(TransactionLengthEnum.Long);
				Solution sol = new Solution(helper.Transaction);
				Objects.Solution solution = sol.Get(id);
				helper.CommitTran();
				return solution;
			}
		}

		public static Objects.Solution GetSolution(string token, string identifier)
		{
			using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
			{
				helper.BeginTran(TransactionLengthEnum.Long);
				Solution sol = new Solution(helper.Transaction);
				Objects.Solution solution = sol.Get(identifier);
				helper.CommitTran();
				return solution;
			}

		}

		/// <summary>
		/// The solution passed in is given to Create, and the object Create returns is what the
		/// caller receives.
		/// </summary>
		public static Objects.Solution CreateSolution(string token, Objects.Solution currentSolution)
		{
			using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
			{
				helper.BeginTran(TransactionLengthEnum.Long);
				Solution sol = new Solution(helper.Transaction);
				Objects.Solution newSolution = sol.Create(currentSolution);
				helper.CommitTran();
				return newSolution;
			}

		}

		/// <summary>
		/// Nothing is returned. Reaching CommitTran without an exception is the only sign the
		/// update was applied.
		/// </summary>
		public static void UpdateSolution(string token, Objects.Solution currentSolution)
		{
			using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
			{
				helper.BeginTran(TransactionLengthEnum.Long);
				Solution sol = new Solution(helper.Transaction);
				sol.Update(currentSolution);
				helper.CommitTran();
			}
		}

		/// <summary>
		/// The delete runs in the long transaction and is committed only if Delete returns
		/// normally.
		/// </summary>
		public static void DeleteSolution(string token, int id)
		{
			using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
			{
				helper.BeginTran(TransactionLengthEnum.Long);
				Solution sol = new Solution(helper.Transaction);
				sol.Delete(id);
				helper.CommitTran();
			}
		}

		/// <summary>
		/// Same as the numeric overload, but the solution is addressed by its string identifier.
		/// </summary>
		public static void DeleteSolution(string token, string identifier)
		{
			using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
			{
				helper.BeginTran(TransactionLengthEnum.Long);
				Solution sol = new Solution(helper.Transaction);
				sol.Delete(identifier);
				helper.CommitTran();
			}

		}

		#endregion

		#region Settings

		/// <summary>
		/// Reads every setting of one solution by its numeric id. The next overload accepts the
		/// solution's identifier.
		/// </summary>
		public static List<Objects.SolutionSetting> GetSettings(string token, int solutionId)
		{
			using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
			{
				helper.BeginTran(TransactionLengthEnum.Long);
				SolutionSetting solSet = new SolutionSetting(helper.Transaction);
				List<Objects.SolutionSetting> settings = solSet.GetAll(solutionId);
				helper.CommitTran();
				return settings;

			}			
		}

		public static List<Objects.SolutionSetting> GetSettings(string token, string solutionIdentifier)
		{
			using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
			{
				helper.BeginTran(TransactionLengthEnum.Long);
				SolutionSetting solSet = new SolutionSetting(helper.Transaction);
				List<Objects.SolutionSetting> settings = solSet.GetAll(solutionIdentifier);
				helper.CommitTran();
				return settings;
			}
		}

		/// <summary>
		/// The numeric solution id is passed straight to CreateSettings without first looking up
		/// the solution.
		/// </summary>
		public static List<Objects.SolutionSetting> CreateSettings(string token, int solutionId, List<Objects.SolutionSetting> newSettings)
		{ 
			using(PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
			{
				helper.BeginTran(TransactionLengthEnum.Long);
				SolutionSetting solSet = new SolutionSetting(helper.Transaction);
				// The list returned by CreateSettings, not newSettings, is what the caller gets
				// back.
				List<Objects.SolutionSetting> settings = solSet.CreateSettings(solutionId, newSettings);
				helper.CommitTran();
				return settings;
			}
		
		}

		public static List<Objects.SolutionSetting> CreateSettings(string token, string solutionIdentifier, List<Objects.SolutionSetting> newSettings)
		{
			using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
			{
				helper.BeginTran(TransactionLengthEnum.Long);
				// The identifier is resolved to a solution inside the same transaction as the
				// insert, so both steps see the same data. A null result would fail at sol.Id
				// before any setting is created, and nothing would be committed.
				Objects.Solution sol = new Solution(helper.Transaction).Get(solutionIdentifier);
				SolutionSetting solSet = new SolutionSetting(helper.Transaction);
				List<Objects.SolutionSetting> settings = solSet.CreateSettings(sol.Id, newSettings);
				helper.CommitTran();
				return settings;
			}

		}

		public static void UpdateSettings(string token, List<Objects.SolutionSetting> settings)
		{ 		
		
		}

		public static void DeleteSettings(string token, List<int> ids)
		{
		
		
		}

		#endregion


	}
}
