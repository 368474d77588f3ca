/*
 * Manages named report customisation profiles, each tied to a rule module and holding a list of
 * per-rule customisations, and converts them between data-layer records and the business objects
 * callers use. Constructing a ReportCustomisation loads its record and then its rule
 * customisations; Create, Update, Read, Retreive and Delete build on those constructors. Update
 * removes stored rule customisations the caller no longer lists, writes the rest, and refreshes
 * the reporting repository for rules in both the old and new lists. Export writes module, group
 * and rule on/off states plus matching profiles as one XML string, and Import reads that shape
 * back, collecting error messages rather than stopping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Web;
using System.Web.Security;
using System.Data.SqlClient;

using BriveTor.ASM.DataLayer.EntityLayer;
using System.Collections;

using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.BusinessLogic.Objects;

using BriveTor.ASM.Common.Exceptions;
using System.Security.Cryptography;



namespace BriveTor.ASM.BusinessLogic
{
    public class ReportCustomisation : Entity<asm_report_customisation>
    {
        /// <summary>
        /// Treats two entities as equal when their Identifier values are equal, and takes the hash
        /// from the same Identifier so hashed collections group them the same way.
        /// </summary>
        private class CompareEntityByIdentifier<T> : IEqualityComparer<T> where T : DefaultEntityBase
        {
            public bool Equals(T x, T y)
            {
                return (x.Identifier == y.Identifier);
            }

            public int GetHashCode(T obj)
            {
                return obj.Identifier.GetHashCode();
            }
        }

        /// <summary>
        /// Filled by the constructors from the stored rows; Update reads it from a freshly built
        /// instance as the state before the change.
        /// </summary>
        private List<RuleCustomisation> _rule_customisations = new List<RuleCustomisation>();

        /// <summary>
        /// Loads the record by id through the base class, then its rule customisations; Read treats
        /// an EntityNotFound raised while constructing as a missing id.
        /// </summary>
        public ReportCustomisation(Transaction tr, int id)
            : base(tr, id)
        {
            init_rule_customisations();
        }

        /// <summary>
        /// Wraps a record that a lookup has already returned, then loads its rule customisations
        /// the same way as the id constructor.
        /// </summary>
        internal ReportCustomisation(Transaction tr, asm_report_customisation del_entity)
            : base(tr, del_entity)
        {
            init_rule_customisations();
        }

        private void init_rule_customisations()
        {
            asm_rule_customisation del_query = new asm_rule_customisation();
            // Matches rule customisations whose report_customisation_id equals this record's
            // key_id; when none match, the list stays empty rather than null.
            del_query.report_customisation_id = DELEntity.key_id;

            asm_rule_customisation[] rule_customisations = del_query.Lookup(Transaction);

            foreach (asm_rule_customisation cust in rule_customisations)
                _rule_customisations.Add(new RuleCustomisation(Transaction, cust));
        }

        public List<RuleCustomisation> RuleCustomisations
        {
            get { return _rule_customisations; }
            // The setter only swaps the in-memory list; no database write happens here.
            set { _rule_customisations = value; }
        }

        #region Conversions

        /// <summary>
        /// Copies the record's fields into a new business object and converts each rule
        /// customisation with RuleCustomisation.Convert, keeping list order; the null check lives
        /// in the implicit operator below.
        /// </summary>
        internal static BusinessLogic.Objects.ReportCustomisation Convert(ReportCustomisation src)
        {
            BusinessLogic.Objects.ReportCustomisation dst = new BusinessLogic.Objects.ReportCustomisation();
            dst.Id = src.DELEntity.key_id;
            dst.Name = src.DELEntity.name;
            dst.Description = src.DELEntity.description;
            dst.RuleModuleIdentifier = src.DELEntity.rule_module_identifier;
            dst.RuleCustomisations = src.RuleCustomisations.ConvertAll<BusinessLogic.Objects.RuleCustomisation>(RuleCustomisation.Convert);
            return dst;
        }

        /// <summary>
        /// Lets the static methods return a ReportCustomisation where the business object type is
        /// declared; a null instance converts to null.
        /// </summary>
        public static implicit operator BusinessLogic.Objects.ReportCustomisation(ReportCustomisation src)
        {
            if (src == null)
                return null;
            return Convert(src);
        }
        #endregion

        #region Create/Retrieve/Update
        /// <summary>
        /// Inserts the record first so key_id exists, with the module active flag set to true,
        /// stores that id in entity.Id and hands off to Update, which writes the rule
        /// customisations, refreshes the reporting repository and returns a reloaded object. The
        /// new record has no stored rule customisations yet, so that Update deletes nothing.
        /// </summary>
        public static BusinessLogic.Objects.ReportCustomisation Create(Transaction tr, BusinessLogic.Objects.ReportCustomisation entity)
        {
            asm_report_customisation del_entity = new asm_report_customisation();
            del_entity.rule_module_identifier = entity.RuleModuleIdentifier;
            del_entity.name = entity.Name;
            del_entity.description = entity.Description;
            del_entity.rule_module_active = true;

            del_entity.Create(tr);
            entity.Id = del_entity.key_id;

            return Update(tr, entity);
        }

        private static List<ReportCustomisation> LookupByRuleModuleIdentifier(Transaction tr, string rule_module_identifier)
        {
            asm_report_customisation del_entity = new asm_report_customisation();

            // Builds an equality clause on rule_module_identifier and wraps each matching record;
            // no match gives an empty list.
            BriveTor.ASM.DataLayer.BaseLayer.ClauseBuilder cb = new BriveTor.ASM.DataLayer.BaseLayer.ClauseBuilder(del_entity);

            asm_report_customisation[] lookup = del_entity.LookupWhere(tr.DBL_Transaction, cb.MakeClause("rule_module_identifier", "=", rule_module_identifier));

            List<ReportCustomisation> entity = new List<ReportCustomisation>();
            foreach (asm_report_customisation del_ent in lookup)
                entity.Add(new ReportCustomisation(tr, del_ent));

            return entity;
        }

        public static BusinessLogic.Objects.ReportCustomisation Update(Transaction tr, BusinessLogic.Objects.ReportCustomisation update)
        {
            // Loaded before any change, so entity.RuleCustomisations holds the stored state; both
            // the delete set below and the repository refresh depend on that.
            ReportCustomisation entity = new ReportCustomisation(tr, update.Id);

            //Create a list of all items that are not in the passed object, these will need to be deleted in the DB
            var rules_in_update = new HashSet<string>(
                update.RuleCustomisations.Select(rule_cust => rule_cust.RuleIdentifier)
                );

            // Keeps stored customisations whose rule identifier is absent from the update.
            // Example: stored A, B, C and update B, D give A and C to delete, while CreateOrUpdate
            // then receives B and D.
            Func<RuleCustomisation, bool> rule_cust_predicate = rule_cust =>
                !rules_in_update.Contains(rule_cust.DELEntity.rule_identifier);

            asm_rule_customisation[] del_custs = entity.RuleCustomisations
                .Where(rule_cust_predicate)
                .Select(bol => bol.DELEntity)
                .ToArray();

            BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_rule_customisation>.Delete(tr, del_custs);

            RuleCustomisation.CreateOrUpdate(tr, update.Id, update.RuleCustomisations);

            // Passes both the incoming object and the pre-update entity, so rules that lost a
            // customisation are refreshed along with rules that gained or kept one.
            RefreshReportingRepository(tr, update, entity);

            // This check runs after the rule customisation writes and the refresh, so those have
            // already been issued on tr when the exception is thrown; on the record itself only
            // name and description change.
            if (update.RuleModuleIdentifier != entity.DELEntity.rule_module_identifier)
                throw new ASMException("Updating the RuleModuleIdentifier of a ReportCustomisation object is unsupported");

            entity.DELEntity.description = update.Description;
            entity.DELEntity.name = update.Name;
            entity.DELEntity.Update(tr);

            // Reloads from the database so the returned object holds the rule customisations as
            // now stored.
            return new ReportCustomisation(tr, update.Id);
        }

        //whenever a ReportCustomisation gets changed we need to refresh the
        //reporting repository for the rules involved.
        private static void RefreshReportingRepository(Transaction tr, BusinessLogic.Objects.ReportCustomisation entity, ReportCustomisation cust)
        {
            // Collects distinct numeric rule ids, resolved through asm_rule.GetRuleID, from the
            // incoming list and then the stored list. Example: update A, B and stored B, C yield
            // three ids, with B added once.
            List<int> ids = new List<int>();

            if (entity.RuleCustomisations.Count > 0)
            {
                foreach (BusinessLogic.Objects.RuleCustomisation cust_update in entity.RuleCustomisations)
                {
                    int rule_identifier = asm_rule.GetRuleID(tr, cust_update.RuleIdentifier);
                    if (!ids.Contains(rule_identifier))
                        ids.Add(rule_identifier);
                }
            }
            if (cust.RuleCustomisations.Count > 0)
            {
                foreach (RuleCustomisation curr_cust in cust.RuleCustomisations)
                {
                    int rule_identifier = asm_rule.GetRuleID(tr, curr_cust.DELEntity.rule_identifier);
                    if (!ids.Contains(rule_identifier))
                        ids.Add(rule_identifier);
                }
            }
            // The refresh runs as the currently authenticated user, obtained within the same
            // transaction.
            User user = new AuthenticatedUser().GetUser(tr);
            ReportingRepositoryAdmin admin = new ReportingRepositoryAdmin(tr, user);
            admin.RefreshDueToRuleCustomisations(ids);
        }

        /// <summary>
        /// Finds a profile by its Name and RuleModuleIdentifier pair rather than by Id, and returns
        /// null when no record matches.
        /// </summary>
        public static BusinessLogic.Objects.ReportCustomisation Retreive(Transaction tr, BusinessLogic.Objects.ReportCustomisation entity)
        {
            asm_report_customisation del_entity = asm_report_customisation.Retrieve(tr, entity.Name, entity.RuleModuleIdentifier);

            if (del_entity != null)
                return new ReportCustomisation(tr, del_entity);
            return null;
        }

        /// <summary>
        /// An empty ids list means every profile. Otherwise results follow the order of ids, and
        /// ids with no record are skipped silently, so the result can be shorter than the input:
        /// ids 3, 9, 4 with 9 missing give 3 then 4.
        /// </summary>
        public static List<BusinessLogic.Objects.ReportCustomisation> Read(Transaction tr, List<int> ids)
        {
            List<BusinessLogic.Objects.ReportCustomisation> entities = new
                List<BusinessLogic.Objects.ReportCustomisation>();

            if (ids.Count == 0)
            {
                foreach (asm_report_customisation del_entity in
                        asm_report_customisation.RetrieveAll(tr))
                {
                    entities.Add(new ReportCustomisation(tr, del_entity));

                }
            }
            else
            {
                foreach (int id in ids)
                {
                    try
                    {
                        entities.Add(new ReportCustomisation(tr, id));
                    }
                    catch (EntityNotFound)
                    {
                        //do nothing when an entity is not found.
                    }
                }
            }
            return entities;
        }

        /// <summary>
        /// Tries every id even after a failure, wrapping each exception with its id, and only after
        /// the loop hands the collected failures to ThrowOnExceptions, so one bad id does not stop
        /// the others from being attempted.
        /// </summary>
        public static void Delete(Transaction tr, List<int> ids)
        {
            BatchExceptions be = new BatchExceptions(
                "Failed to delete the ReportCustomisation objects");

            foreach (int id in ids)
            {
                try
                {
                    new ReportCustomisation(tr, id).DELEntity.Delete(tr);
                }
                catch (Exception ex)
                {
                    be.AddException(new ASMException(
                        "Failed to delete the ReportCustomisation object with id: "
                        + id, ex));
                }
            }

            be.ThrowOnExceptions();
        }
        #endregion

        #region ImportExport
        /// <summary>
        /// Concatenates the hashes of the report and rule customisation tables, so a change in
        /// either changes the combined string.
        /// </summary>
        public static String Hash(Transaction tran)
        {
            string hash = asm_report_customisation.Hash(tran)
                + asm_rule_customisation.Hash(tran);
            return hash;
        }

        /// <summary>
        /// Builds the whole document in memory. It first writes the on/off state of each listed
        /// module, its groups and their rules, then one CustomisationProfile for each stored
        /// profile whose module is in identifiers.
        /// </summary>
        public static String Export(Transaction tran, User user, string[] identifiers)
        {
            StringBuilder output = new StringBuilder();

            XmlWriter writer = new XmlTextWriter(new StringWriter(output));
            List<string> lstManagedModules = new List<string>();
            foreach (string cstrRuleModuleIdentifer in identifiers)
            {
                lstManagedModules.Add(cstrRuleModuleIdentifer);
            }

            // An empty id list makes Read return every profile; filtering by module happens
            // further down.
            List<BusinessLogic.Objects.ReportCustomisation> custs = Read(tran, new List<int>());

            writer.WriteStartDocument();

            writer.WriteStartElement("RuleSettings");

            List<RuleModule> lstModules = new List<RuleModule>();
            List<BusinessLogic.Objects.RuleGroup> lstRuleGroups = new List<BusinessLogic.Objects.RuleGroup>();
            List<BusinessLogic.Objects.Rule> lstRules = new List<BusinessLogic.Objects.Rule>();

            // Each module contributes its groups and, for each group, that group's rules, so
            // lstRules covers the rules reachable through the listed modules.
            foreach (string module_identifier in identifiers)
            {
                RuleModule module = new RuleModule(tran, user, module_identifier);
                List<BusinessLogic.Objects.RuleGroup> groups = module.ReadRuleGroups();

                lstModules.Add(module);

                foreach (BusinessLogic.Objects.RuleGroup group in groups)
                {
                    lstRuleGroups.Add(group);
                    lstRules.AddRange(module.ReadRuleGroupRules(group.Identifier));
                }
            }

            //Now there should be a complete list of the full content of every managed module

            //Dictionary to handle multiple customisation entries
            Dictionary<string, BusinessLogic.Objects.Rule> _customisation_output = new Dictionary<string, BusinessLogic.Objects.Rule>();

            writer.WriteStartElement("RuleModuleStatus");
            foreach (RuleModule process in lstModules)
            {
                writer.WriteStartElement("RuleModule");
                writer.WriteAttributeString("Identifier", process.DELEntity.identifier);
                writer.WriteAttributeString("On", process.DELEntity.active.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("RuleGroupStatus");
            foreach (BusinessLogic.Objects.RuleGroup group in lstRuleGroups)
            {
                writer.WriteStartElement("RuleGroup");
                writer.WriteAttributeString("Identifier", group.Identifier);
                writer.WriteAttributeString("On", group.Active.ToString());
                writer.WriteEndElement();

            }
            writer.WriteEndElement();

            writer.WriteStartElement("RuleStatus");
            foreach (BusinessLogic.Objects.Rule rule in lstRules)
            {
                // Records each exported rule by identifier; the profile loop uses this map to drop
                // customisations for rules outside the listed modules. A duplicate identifier
                // overwrites the earlier entry.
                _customisation_output[rule.Identifier] = rule;
                writer.WriteStartElement("Rule");
                writer.WriteAttributeString("Identifier", rule.Identifier);
                writer.WriteAttributeString("On", rule.Active.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            //Now export one profile for every identifier in the list
            //Any rule not in the customisation will have the default RAG output

            foreach (BusinessLogic.Objects.ReportCustomisation profile in custs)
            {
                if (lstManagedModules.Contains(profile.RuleModuleIdentifier))
                {
                    writer.WriteStartElement("CustomisationProfile");
                    writer.WriteAttributeString("name", profile.Name);
                    writer.WriteAttributeString("description", profile.Description);
                    writer.WriteAttributeString("rule_module_identifier", profile.RuleModuleIdentifier);

                    // A rule gets default values, with NewRAG equal to OriginalRAG, only when no
                    // customisation in this profile names it by exact string match. Example: rules
                    // R1 and R2 with a customisation for R2 write a default for R1 here and R2's
                    // own values in the next loop.
                    foreach (BusinessLogic.Objects.Rule rule in lstRules)
                    {
                        bool bolSkip = false;
                        foreach (BusinessLogic.Objects.RuleCustomisation ruleCust in profile.RuleCustomisations)
                        {
                            if (ruleCust.RuleIdentifier == rule.Identifier.ToString())
                            {
                                bolSkip = true;
                            }
                        }

                        if (!bolSkip)
                        {

                            _customisation_output[rule.Identifier] = rule;

                            writer.WriteStartElement("Customisation");
                            writer.WriteAttributeString("RuleID", rule.Identifier.ToString());
                            writer.WriteAttributeString("OriginalRAG", rule.RAG.ToString());

                            // Customisation has not been made, just output the original RAG values
                            writer.WriteAttributeString("NewRAG", rule.RAG.ToString());
                            
                            writer.WriteAttributeString("Hidden", "False");
                            writer.WriteAttributeString("Description", "Default RAG Status");
                            writer.WriteEndElement();
                        }
                    }

                    foreach (BusinessLogic.Objects.RuleCustomisation custs_in_profile in profile.RuleCustomisations)
                    {

                        // Customisations for rules not exported above are left out. OriginalRAG
                        // and NewRAG read .Value, so each written customisation needs both set, or
                        // the nullable throws.
                        if (_customisation_output.ContainsKey(custs_in_profile.RuleIdentifier))
                        {
                            writer.WriteStartElement("Customisation");
                            writer.WriteAttributeString("RuleID", custs_in_profile.RuleIdentifier);
                            writer.WriteAttributeString("OriginalRAG",
                                custs_in_profile.Orig_rag.Value.ToString());
                            writer.WriteAttributeString("NewRAG",
                                custs_in_profile.RAG.Value.ToString());
                            writer.WriteAttributeString("Hidden",
                                custs_in_profile.Hidden.ToString());
                            writer.WriteAttributeString("Description",
                                custs_in_profile.Description);
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();

            return output.ToString();
        }

        /// <summary>
        /// Applies an XML document shaped like Export's output and returns the collected error
        /// messages, one per line, or an empty string when nothing failed. Profiles are matched by
        /// name and rule module identifier and created when absent, their customisations are then
        /// passed to CreateOrUpdate, and module, group and rule on/off states are applied
        /// afterwards.
        /// </summary>
        public static String Import(Transaction tran, User user, string xml)
        {
            string ret = "";

            XmlDocument doc = new XmlDocument();
            // Clearing the resolver stops external resources named in the document from being
            // fetched while it loads.
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            XmlNodeList profiles = doc.SelectNodes("/RuleSettings/CustomisationProfile");
            foreach (XmlNode profile in profiles)
            {
                XmlNodeList nl = profile.SelectNodes("*");

                // Each profile has its own try, so a failure such as a missing attribute or an
                // unparsable number adds a message and moves on to the next profile; a profile
                // created before the failure remains.
                try
                {
                    if (nl != null)
                    {
                        string name = profile.Attributes["name"].Value.ToString();
                        string description = profile.Attributes["description"].Value.ToString();
                        string rule_module_identifier =
                            profile.Attributes["rule_module_identifier"].Value.ToString();

                        asm_report_customisation del_entity = asm_report_customisation.Retrieve(tran,
                            name, rule_module_identifier);
                        ReportCustomisation cust = null;
                        if (del_entity != null)
                            cust = new ReportCustomisation(tran, del_entity);

                        if (cust == null)
                        {
                            BusinessLogic.Objects.ReportCustomisation currProfile =
                                new BusinessLogic.Objects.ReportCustomisation();
                            currProfile.Name = name;
                            currProfile.Description = description;
                            currProfile.RuleModuleIdentifier = rule_module_identifier;

                            currProfile = Create(tran, currProfile);
                            // Create returns the business object, so the profile is reloaded by
                            // its new Id to get the record that the write below needs.
                            cust = new ReportCustomisation(tran, currProfile.Id);
                        }

                        if (cust != null)
                        {
                            List<BusinessLogic.Objects.RuleCustomisation> customisations =
                                new List<BusinessLogic.Objects.RuleCustomisation>();

                            // Every child element is read as a customisation whatever its name,
                            // and each needs RuleID, NewRAG, OriginalRAG, Hidden and Description
                            // attributes; one missing attribute throws and abandons the whole
                            // batch for this profile.
                            foreach (XmlNode rule in nl)
                            {
                                BusinessLogic.Objects.RuleCustomisation rule_cust = new BusinessLogic.Objects.RuleCustomisation();
                                rule_cust.RuleIdentifier = rule.Attributes["RuleID"].Value.ToString();
                                rule_cust.RAG = int.Parse(rule.Attributes["NewRAG"].Value);
                                rule_cust.Orig_rag = int.Parse(rule.Attributes["OriginalRAG"].Value);
                                rule_cust.Hidden = Boolean.Parse(rule.Attributes["Hidden"].Value);
                                rule_cust.Description =
                                    rule.Attributes["Description"].Value.ToString();
                                customisations.Add(rule_cust);
                            }

                            if (customisations.Count > 0)
                            {
                                // Calls CreateOrUpdate directly rather than Update, so this path
                                // runs no delete step of its own.
                                RuleCustomisation.CreateOrUpdate(tran,
                                    cust.DELEntity.report_customisation_id, customisations);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Newlines in the message are stripped so each failure takes exactly one line
                    // of the returned text.
                    ret += e.Message.Replace(System.Environment.NewLine, "")
                        + System.Environment.NewLine;
                }
            }
            // One try covers all three status sections, so the first failure skips every remaining
            // module, group and rule status entry.
            try
            {
                //Check for status of each rule
                XmlNodeList lstRuleModuleStatus =
                    doc.SelectNodes("/RuleSettings/RuleModuleStatus/*");

                foreach (XmlNode node in lstRuleModuleStatus)
                {
                    // Boolean.Parse accepts the True and False text that Export writes with
                    // ToString.
                    bool bolStatus = Boolean.Parse(node.Attributes["On"].Value);

                    RuleModule module = new RuleModule(tran,
                        user, node.Attributes["Identifier"].Value.ToString());
                    // Activate is called only when the stored flag differs from the requested one.
                    if (module != null && module.DELEntity.active != bolStatus)
                    {
                        module.Activate(bolStatus);
                    }
                }


                XmlNodeList lstRuleGroupStatus = doc.SelectNodes("/RuleSettings/RuleGroupStatus/*");

                 foreach (XmlNode node in lstRuleGroupStatus)
                {
                    bool bolStatus = Boolean.Parse(node.Attributes["On"].Value);

                    RuleGroup group = new RuleGroup(tran, node.Attributes["Identifier"].Value.ToString());
                    if (group != null && group.DELEntity.active != bolStatus)
                    {
                        group.Activate(bolStatus);
                    }
                }

                XmlNodeList lstRuleStatus = doc.SelectNodes("/RuleSettings/RuleStatus/*");
                foreach (XmlNode node in lstRuleStatus)
                {
                    bool bolStatus = Boolean.Parse(node.Attributes["On"].Value);

                    // Unlike modules and groups, rules are resolved with RuleFromIdentifier, and a
                    // null result is skipped.
                    Rule rule = Rule.RuleFromIdentifier(tran, node.Attributes["Identifier"].Value.ToString());
                    if (rule != null && rule.DELEntity.active != bolStatus)
                    {
                        rule.Activate(bolStatus);

                    }
                }
            }
            catch (Exception e)
            {
                ret += e.Message.Replace(System.Environment.NewLine, "")
                    + System.Environment.NewLine;
            }
            return ret;
        }
        #endregion
    }
}
