/*
 * Wraps sol_template rows, which hold a template's identifier, name, description and active flag.
 * The lookup by identifier and the read of all rows both return plain Objects.SolutionTemplate
 * values, produced by the implicit conversion from a wrapper around each found entity. Create
 * copies a template object into a new row and returns the converted result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic
{
    public class SolutionTemplate : Entity<sol_template>
    {
        public SolutionTemplate(Transaction transaction)
            : base(transaction) { }

        /// <summary>Creates from a DAL sol_template identifier</summary>
        /// <param name="id">a sol_template identifier</param>
        /// <param name="transaction">Transaction within which this instance shall be operational</param>
        public SolutionTemplate(Transaction transaction, int id)
            : base(transaction, id) { }

        public SolutionTemplate(Transaction transaction, long id)
            : base(transaction, id) { }

        /// <summary>Creates from a DAL entity</summary>
        /// <param name="del_entity">A DAL entity</param>
        /// <param name="transaction">Transaction within which this instance shall be operational</param>
        public SolutionTemplate(Transaction transaction, sol_template del_entity)
            : base(transaction, del_entity) { }


        public Objects.SolutionTemplate GetSolutionTemplate(string identifier)
        {
            var sol = new sol_template();

            var cBuilder = new DataLayer.BaseLayer.ClauseBuilder(sol);


            var solutions = sol.LookupWhere(Transaction, cBuilder.MakeClause("identifier", "=", identifier));

            // FirstOrDefault gives null when no template has this identifier, and the conversion
            // returns null whenever the wrapper's DELEntity is null; with several matches only the
            // first is used.
            return new SolutionTemplate(Transaction, solutions.FirstOrDefault());
            
        }

        public List<Objects.SolutionTemplate> GetAllSolutionTemplates()
        {
            var sol = new sol_template();

           
            // LookupAll gets an empty Clause, which adds no condition of its own.
            var solutions = sol.LookupAll(Transaction, new DataLayer.BaseLayer.Clause());

            // The explicit cast invokes the implicit operator so Select yields
            // Objects.SolutionTemplate items.
            return solutions.Select(s => (Objects.SolutionTemplate) new SolutionTemplate(Transaction, s)).ToList();
        }

        /// <summary>Operator overload: Cast a SolutionTemplate object into a Objects.SolutionTemplate object</summary>
        /// <param name="solutionTemplate">SolutionTemplate object</param>
        public static implicit operator Objects.SolutionTemplate(SolutionTemplate solutionTemplate)
        {
            if (solutionTemplate == null || solutionTemplate.DELEntity == null) {
                return null;
            }

            // The entity's active flag becomes Enable.
            return new Objects.SolutionTemplate() {
                Id = solutionTemplate.DELEntity.sol_template_id,
                Name = solutionTemplate.DELEntity.name,
                Description = solutionTemplate.DELEntity.description,
                Enable = solutionTemplate.DELEntity.active,
                Identifier = solutionTemplate.DELEntity.identifier
            };
        }

        public Objects.SolutionTemplate Create(Objects.SolutionTemplate template)
        {
            var s = new sol_template();

            s.identifier = template.Identifier;
            s.name = template.Name;
            s.description = template.Description;
            s.active = template.Enable;
            // The returned Id is read from s after Create, so it shows whatever Create set on the
            // entity.
            s.Create(Transaction);
            return new SolutionTemplate(Transaction, s);
        }
    }
}
