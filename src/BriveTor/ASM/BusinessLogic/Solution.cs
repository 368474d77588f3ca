/*
 * Wraps sol_instance rows as business entities and offers create, read, update and delete
 * operations over them in the instance's Transaction. Reads build a Solution entity by id, which
 * the base loads, and the implicit operator converts it to the Delta.Solution object returned to
 * callers. Create and Update copy fields from that object back onto the row.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;
using ClauseBuilder = BriveTor.ASM.DataLayer.BaseLayer.ClauseBuilder;
using System.Linq;
using System.Linq.Expressions;
using Delta = BriveTor.ASM.BusinessLogic.Objects;

namespace BriveTor.ASM.BusinessLogic
{
    public class Solution : Entity<sol_instance>
    {
        #region Constructors
        public Solution(Transaction transaction) : base(transaction) { }
        public Solution(Transaction transaction, int id) : base(transaction, id) { }
        public Solution(Transaction transaction, long id) : base(transaction, id) { }
        public Solution(Transaction transaction, sol_instance del_entity) : base(transaction, del_entity) { }
        #endregion

        #region Public CRUD Functions
        /// <summary>
        /// Returned through the implicit conversion below, so callers get a Delta.Solution copy,
        /// not the entity.
        /// </summary>
        public Delta.Solution Get(int id)
        {
            return new BriveTor.ASM.BusinessLogic.Solution(Transaction, id);
        }
        public Delta.Solution Get(string identifier)
        {
            // The identifier is resolved to its id, then the row is loaded again through the
            // entity constructor.
            var solution = sol_instance.GetByIdentifier(Transaction, identifier);
            return new BriveTor.ASM.BusinessLogic.Solution(Transaction, solution.sol_instance_id);
        }
        /// <summary>
        /// Returns one Solution per instance whose sol_template_id equals templateId; no match
        /// gives an empty list.
        /// </summary>
        public List<Delta.Solution> GetAll(int templateId)
        {
            sol_instance solInstance = new sol_instance();
            var iClause = new ClauseBuilder(solInstance);
            var iLookup = solInstance.LookupWhere(Transaction, iClause.MakeClause("sol_template_id", "=", templateId));
            List<Delta.Solution> solutions = new List<Delta.Solution>();
            foreach (sol_instance solution in iLookup)
            {
                solutions.Add(new BriveTor.ASM.BusinessLogic.Solution(Transaction, solution.sol_instance_id));
            }
            return solutions;
        }
        public List<Delta.Solution> GetAll(string templateIdentifier)
        {
            // Single throws when no template, or more than one, has this identifier, so the
            // instance query runs only for exactly one template.
            var solTemplate = new sol_template().LookupWhere(Transaction, ClauseBuilder.MakeClause<sol_template>(st => st.identifier == templateIdentifier)).Single();
            sol_instance solInstance = new sol_instance();
            var iClause = new ClauseBuilder(solInstance);
            var iLookup = solInstance.LookupWhere(Transaction, iClause.MakeClause("sol_template_id", "=", solTemplate.sol_template_id));
            List<Delta.Solution> solutions = new List<Delta.Solution>();
            foreach (sol_instance solution in iLookup)
            {
                solutions.Add(new BriveTor.ASM.BusinessLogic.Solution(Transaction, solution.sol_instance_id));
            }
            return solutions;
        }
        /// <summary>
        /// Copies every field except Id onto a new row, then reloads by the id sI holds after
        /// Create, so the result reflects what was stored.
        /// </summary>
        public Delta.Solution Create(Delta.Solution solution)
        {
            sol_instance sI = new sol_instance();
            sI.sol_template_id = solution.TemplateId;
            sI.name = solution.Name;
            sI.description = solution.Description;
            sI.active = solution.Enable;
            sI.identifier = solution.Identifier;
            sI.Create(Transaction);
            return new BriveTor.ASM.BusinessLogic.Solution(Transaction, sI.sol_instance_id);
        }

        /// <summary>
        /// Only name, description and active change; TemplateId and Identifier on the passed object
        /// are ignored, and Id selects the row.
        /// </summary>
        public void Update(Delta.Solution solution)
        {
            Solution solutionObj = new BriveTor.ASM.BusinessLogic.Solution(Transaction, solution.Id);
            solutionObj.DELEntity.name = solution.Name;
            solutionObj.DELEntity.description = solution.Description;
            solutionObj.DELEntity.active = solution.Enable;
            solutionObj.DELEntity.Update(Transaction);
        }

        public void Delete(int id)
        {
            Solution solutionObj = new BriveTor.ASM.BusinessLogic.Solution(Transaction, id);
            solutionObj.DELEntity.Delete(Transaction);
        }
        /// <summary>
        /// Any failure, including a failed identifier lookup, surfaces as one generic exception
        /// with the original kept as its inner exception.
        /// </summary>
        public void Delete(string identifier)
        {
            try
            {
                var solutionObj = sol_instance.GetByIdentifier(Transaction, identifier);
                solutionObj.Delete(Transaction);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Solution can't be deleted", ex);
            }
        }
        #endregion

        /// <summary>
        /// A null entity, or one without a loaded row, converts to null rather than throwing.
        /// </summary>
        public static implicit operator Delta.Solution(Solution solution)
        {
            if (solution == null || solution.DELEntity == null) return null;
            var e = new Delta.Solution
            {
                Id = solution.DELEntity.sol_instance_id,
                TemplateId = solution.DELEntity.sol_template_id,
                Name = solution.DELEntity.name,
                Description = solution.DELEntity.description,
                Enable = solution.DELEntity.active,
                Identifier = solution.DELEntity.identifier
            };

            return e;
        }
    }
}
