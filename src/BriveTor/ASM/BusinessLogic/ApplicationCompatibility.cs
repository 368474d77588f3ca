using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// The compatibility status of an application in a rule module: the journal of statuses set for it
    /// (asm_compatibility_comment) and the one chosen of them (asm_compatibility_application).
    /// </summary>
    public class ApplicationCompatibility : Entity<asm_compatibility_application>
    {
        public ApplicationCompatibility(Transaction tr, int id) :
            base(tr, id)
        {
        }

        public ApplicationCompatibility(Transaction tr, asm_compatibility_application del_entity) :
            base(tr, del_entity)
        {
        }

        /// <summary>
        /// Reads the compatibility entries of a rule module and/or an application (null reads them all).
        /// </summary>
        public static List<ApplicationCompatibility> Read(Transaction tr, int? rule_module_id, ApplicationId app_id)
        {
            asm_compatibility_application search = new asm_compatibility_application();
            if (rule_module_id != null)
                search.rule_module_id = rule_module_id.Value;
            if (app_id != null)
                search.sticky_application_id = (int)app_id.GetSticky(tr);

            // With neither filter set, every row is read through RetrieveAll. Otherwise only the
            // filters set above narrow the Lookup.
            asm_compatibility_application[] found = (rule_module_id == null && app_id == null)
                ? asm_compatibility_application.RetrieveAll(tr)
                : search.Lookup(tr);
            return found.Select(e => new ApplicationCompatibility(tr, e)).ToList();
        }

        public static string Hash(Transaction tr)
        {
            return asm_compatibility_application.Hash(tr) + asm_compatibility_comment.Hash(tr);
        }

        /// <summary>
        /// Journals the status for the application in each rule module and makes it the chosen one.
        /// </summary>
        public static List<ApplicationCompatibility> Create(Transaction tr, List<int> rule_module_id_list, ApplicationId app_id, Objects.ApplicationCompatibilityComment status, User creating_user)
        {
            List<ApplicationCompatibility> result = new List<ApplicationCompatibility>();
            // An empty module list writes nothing and returns an empty list.
            foreach (int rule_module_id in rule_module_id_list)
            {
                // The journal entry is written first so that its id can become the chosen status.
                ApplicationCompatibilityComment comment = ApplicationCompatibilityComment.Create(tr, rule_module_id, app_id, status, creating_user);

                asm_compatibility_application search = new asm_compatibility_application();
                search.sticky_application_id = comment.DELEntity.sticky_application_id;
                search.rule_module_id = rule_module_id;
                asm_compatibility_application[] existing = search.FindByStickyModuleID(tr);

                // Only the first existing row for this sticky id and module is reused. With none,
                // the search entity itself is inserted as the new row.
                ApplicationCompatibility app_compat = new ApplicationCompatibility(tr, existing.Length > 0 ? existing[0] : search);
                app_compat.Choose(comment.DELEntity.compatibility_comment_id, existing.Length == 0);
                result.Add(app_compat);
            }
            return result;
        }

        public static List<Objects.ApplicationCompatibility> Convert(Transaction tr, List<ApplicationCompatibility> src)
        {
            return src.Select(a => a.Convert()).ToList();
        }

        /// <summary>
        /// ChosenComment stays null when the chosen status id matches none of the journal entries.
        /// </summary>
        private Objects.ApplicationCompatibility Convert()
        {
            Objects.ApplicationCompatibility dest = new Objects.ApplicationCompatibility();
            dest.Id = DELEntity.compatibility_application_id;
            dest.ApplicationId = DELEntity.sticky_application_id;
            dest.RuleModuleId = DELEntity.rule_module_id;
            dest.Comments = new List<Objects.ApplicationCompatibilityComment>();
            foreach (asm_compatibility_comment comment in ReadComments())
            {
                // Converted through the implicit operator. Constructing the internal comment also
                // refreshes the trust cache that the conversion reads.
                Objects.ApplicationCompatibilityComment status = new ApplicationCompatibilityComment(Transaction, comment);
                dest.Comments.Add(status);
                if (comment.compatibility_comment_id == DELEntity.compatibility_status_id)
                    dest.ChosenComment = status;
            }
            return dest;
        }

        /// <summary>
        /// Journals a new status for this application and rule module and makes it the chosen one.
        /// </summary>
        public void SetStatus(Objects.ApplicationCompatibilityComment status, User creating_user)
        {
            ApplicationCompatibilityComment comment = ApplicationCompatibilityComment.Create(Transaction, DELEntity.rule_module_id,
                new ApplicationId((StickyApplicationId)DELEntity.sticky_application_id), status, creating_user);
            Choose(comment.DELEntity.compatibility_comment_id, false);
        }

        /// <summary>
        /// Removes a status from the journal. When it was the chosen one the latest status left is chosen,
        /// and with none left the application has no compatibility entry for the rule module any more.
        /// </summary>
        public void DeleteStatus(int status_id)
        {
            asm_compatibility_comment[] comments = ReadComments();
            asm_compatibility_comment deleted = comments.FirstOrDefault(c => c.compatibility_comment_id == status_id);
            if (deleted == null)
                throw new BriveTor.ASM.Common.Exceptions.EntityNotFound("The compatibility entry has no status with id: " + status_id);

            // The chosen status is moved off the deleted entry, or the compatibility row is
            // removed, before the entry itself is deleted. This way the row never points at a
            // deleted status.
            if (DELEntity.compatibility_status_id == status_id)
            {
                // Picks the latest by created time. OrderBy is stable, so among equal times the
                // last one in read order wins.
                asm_compatibility_comment latest = comments.Where(c => c != deleted).OrderBy(c => c.created).LastOrDefault();
                if (latest == null)
                    DELEntity.Delete(Transaction);
                else
                    Choose(latest.compatibility_comment_id, false);
            }
            deleted.Delete(Transaction);
        }

        private asm_compatibility_comment[] ReadComments()
        {
            asm_compatibility_comment search = new asm_compatibility_comment();
            search.sticky_application_id = DELEntity.sticky_application_id;
            search.rule_module_id = DELEntity.rule_module_id;
            return search.FindByStickyIDRuleModuleID(Transaction);
        }

        /// <summary>
        /// is_new inserts the entity; otherwise it is updated in place.
        /// </summary>
        private void Choose(int compatibility_comment_id, bool is_new)
        {
            DELEntity.compatibility_status_id = compatibility_comment_id;
            if (is_new)
                DELEntity.Create(Transaction);
            else
                DELEntity.Update(Transaction);
        }
    }
}
