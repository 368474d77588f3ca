/*
 * Wraps rule-customisation rows that belong to a report customisation and offers batch operations
 * over them. CreateOrUpdate upserts one row per incoming object, keyed by rule identifier and
 * report customisation id. Read loads rows by id, and Delete removes rows by id. The write
 * operations keep going after a failure on one item, collect it in a BatchExceptions, and call
 * ThrowOnExceptions only once the whole list is processed. Convert and the implicit operator turn
 * a wrapper into the plain object returned to callers.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using D = BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.Exceptions;
using D2 = BriveTor.ASM.Common.DataSets;

namespace BriveTor.ASM.BusinessLogic
{
    public class RuleCustomisation : Entity<D.asm_rule_customisation>
    {
        #region Constructors
        public RuleCustomisation(Transaction tr)
            : base(tr)
        { }
        public RuleCustomisation(Transaction tr, int id)
            : base(tr, id)
        { }
        internal RuleCustomisation(Transaction tr, D.asm_rule_customisation del_entity)
            : base(tr, del_entity)
        { }

        /// <summary>
        /// Copies the five customisation fields off the loaded row; src must be non-null, which the
        /// implicit operator below checks.
        /// </summary>
        internal new static BriveTor.ASM.BusinessLogic.Objects.RuleCustomisation Convert(RuleCustomisation src)
        {
            return new Objects.RuleCustomisation()
            {
                Description = src.DELEntity.description,
                Hidden = src.DELEntity.hidden,
                RAG = src.DELEntity.rag,
                RuleIdentifier = src.DELEntity.rule_identifier,
                Orig_rag = src.DELEntity.original_rag
            };
        }
        public static implicit operator BriveTor.ASM.BusinessLogic.Objects.RuleCustomisation(RuleCustomisation src)
        {
            if (src != null)
            {
                return RuleCustomisation.Convert(src);
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Items are handled independently within tr. Rows for items that succeeded are already
        /// created or updated when ThrowOnExceptions runs after the loop, and if it throws, the
        /// result list is not returned.
        /// </summary>
        public static List<Objects.RuleCustomisation> CreateOrUpdate(Transaction tr, int report_customisation_id, List<Objects.RuleCustomisation> entities)
        {
            List<Objects.RuleCustomisation> res = new List<Objects.RuleCustomisation>();
            BatchExceptions bex = new BatchExceptions("Failed to create the RuleCustomisations");
            foreach (Objects.RuleCustomisation rule_customisation in entities)
            {
                try
                {
                    // The upsert key matches a rule identifier within the given report
                    // customisation, so the same rule under another report customisation is a
                    // separate row; only the first match is used.
                    D.asm_rule_customisation lookup = new D.asm_rule_customisation() { rule_identifier = rule_customisation.RuleIdentifier, report_customisation_id = report_customisation_id };
                    D.asm_rule_customisation[] lookup_result = lookup.Lookup(tr);
                    D.asm_rule_customisation report_csutomisation = null;
                    if (lookup_result.Length > 0)
                    {
                        report_csutomisation = lookup_result[0];
                        report_csutomisation.report_customisation_id = report_customisation_id;
                    }
                    else
                    {
                        report_csutomisation = new D.asm_rule_customisation();
                        report_csutomisation.rule_identifier = rule_customisation.RuleIdentifier;
                        report_csutomisation.report_customisation_id = report_customisation_id;
                    }
                    #region Assign all other fields
                    report_csutomisation.rag = rule_customisation.RAG;
                    report_csutomisation.hidden = rule_customisation.Hidden;
                    // Reading Orig_rag.Value throws when it holds no value; the catch records that
                    // like any other failure, and that item is left out of the result.
                    report_csutomisation.original_rag = rule_customisation.Orig_rag.Value;
                    report_csutomisation.description = rule_customisation.Description;
                    #endregion
                    // The earlier lookup result decides between Update and Create, because the
                    // fields above were assigned either to the found row or to a fresh one.
                    if (lookup_result.Length > 0)
                    {
                        report_csutomisation.Update(tr);
                    }
                    else
                    {
                        report_csutomisation.Create(tr);
                    }
                    res.Add(new RuleCustomisation(tr, report_csutomisation));
                }
                catch (Exception ex)
                {
                    bex.AddException(ex);
                }
            }
            bex.ThrowOnExceptions();
            return res;
        }

        /// <summary>
        /// Ids whose row is not found are skipped silently, so the result may be shorter than ids
        /// while keeping their order; any other exception ends the read.
        /// </summary>
        public static List<Objects.RuleCustomisation> Read(Transaction tr, List<int> ids)
        {
            List<Objects.RuleCustomisation> res = new List<Objects.RuleCustomisation>();
            foreach (int id in ids)
            {
                try
                {
                    res.Add(new RuleCustomisation(tr, id));
                }
                catch (EntityNotFound)
                {
                }
            }
            return res;
        }

        /// <summary>
        /// Each id is loaded before its row is deleted, so a missing id fails at construction and
        /// is wrapped with its id in an ASMException; the loop still goes on with the remaining
        /// ids.
        /// </summary>
        public static void Delete(Transaction tr, List<int> ids)
        {
            BatchExceptions bex = new BatchExceptions("Failed to delete the RuleCustomisation objects");

            foreach (int customisation_id in ids)
            {
                try
                {
                    new RuleCustomisation(tr, customisation_id).DELEntity.Delete(tr);
                }
                catch (Exception e)
                {
                    bex.AddException(new ASMException("Failed to delete RuleCustomisation with id: " + customisation_id, e));
                }
            }
            bex.ThrowOnExceptions();
        }
    }


}
