/*
 * Brings the rule taxonomy in the database into line with a rule-module XML file. Synchronise
 * parses the file and walks every entity in it; ProcessAttributes writes the module row at once
 * and collects groups, rules and attributes into dictionaries keyed by upper-cased identifiers.
 * The module's current groups, rules and attributes are then read, the CompareValues overloads
 * create or update rows, CleanUp deletes rows the file no longer lists, and SyncAxis adds report
 * axes. English text (LCID 1033) goes to the main tables and every other locale to the
 * globalization tables.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BriveTor.ASM.DataLayer.BaseLayer;                

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.EntityLayer;              

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{                                                    
  public class XmlDatasynchroniser                   
  {                                                  
    #region Private properties
    private object _value;
    private static RuleModuleXML _taxonomy = new RuleModuleXML();
    private Dictionary<Guid, int> _ActionIDs = new Dictionary<Guid, int>();
    #endregion
    #region Public properties
    public object Value
    {
      get { return _value; }
      set { _value = value; }
    }
    #endregion

    /// <summary>
    /// Loads the rule module meta data from an XML file into the DB.
    /// </summary>
    /// <param name="tran">Transaction object. Must be properly initialized and connected to Sql Server</param>
    /// <param name="fileName">The name of the rule-module xml file.</param>
    public void LoadActions(Transaction tran, string fileName)
    {
    }
    /// <summary>
    /// Maps a RAG word to a number without regard to case: "amber" becomes "AMBER" and returns 5,
    /// GREEN gives 0, RED gives 10, and any other word gives -1; a null argument throws on ToUpper.
    /// </summary>
    private int GetRag(string rag)
    {
      switch (rag.ToUpper())
      {
        case "GREEN":
          return 0;
        case "AMBER":
          return 5;
        case "RED":
          return 10;
      }

      return -1;
    }

    /// <summary>
    /// When the file holds no modules, only CreateFamilies runs. Otherwise module.guid drives every
    /// later lookup, so the walk has to reach a module entity before the tables are read.
    /// </summary>
    public void Synchronise(Transaction tran, string fileName)
    {
      Dictionary<string, GroupAttribute> currentGroups = new Dictionary<string, GroupAttribute>();
      Dictionary<string, RuleAttribute> currentRules = new Dictionary<string, RuleAttribute>();
      Dictionary<string, Rules.Attribute> currentAttributes = new Dictionary<string, Rules.Attribute>();

      //This should always succeed
      RuleModuleXML dd = RuleModuleXML.FromXML(fileName);
      snap_os_family.CreateFamilies(tran);

      if (dd._modules.Count > 0)
      {
        ModuleAttribute module = null;
        
        // recursively fetch all entities for all levels in the 
        // rules taxonomy
        foreach (HierarchichalIdentifier i in dd)
        {
          // module is set through the ref parameter when the module entity comes by, and for
          // repeated group, rule or attribute keys the first entity met is kept.
          ProcessAttributes(tran, i, currentGroups, currentRules, currentAttributes, ref module, dd.LCID);
        }

        
        // These tables are read before any create, so groups made by CompareValues in this run are
        // absent from dtgroups: CleanUp cannot delete them, and the rule pass finds no
        // rule_group_id for them here.
        System.Data.DataTable dtgroups = asm_rule_group.SelectTable(tran, module.guid);
        System.Data.DataTable dtRules = asm_rule.SelectTable(tran, module.guid, 1033); // we need to select rules for all languages.
        System.Data.DataTable dtAttributes = att_attribute.GetCurrentAttributes(tran, module.guid);

        // Groups are written before rules, and attributes come last; CreateRule is given the
        // rule's group identifier, not a row id.
        CompareValues(tran, currentGroups, dtgroups, module.guid, dd.LCID);
        CompareValues(tran, currentRules, dtRules, dtgroups, dd.LCID);
        CompareValues(tran, currentAttributes, dtAttributes, dd.LCID);
        // Deletion comes after every create and update and works on the tables read above,
        // including any rule_group_id changes the rule pass made in dtRules.
        CleanUp(tran,
                 module,
                 currentGroups,
                 currentRules,
                 currentAttributes,
                 dtgroups,
                 dtRules,
                 dtAttributes);

        SyncAxis(tran, module, currentGroups, currentRules);
      }
    }

    /// <summary>
    /// Dispatches on entity.Type and ignores any other type. The module is written to the database
    /// at once, while groups, rules and attributes are only collected for the compare and clean-up
    /// passes. Group and rule keys join the parent Id and the entity's own Id, so parent "M1" and
    /// group "g1" give "M1.G1"; attribute keys are the upper-cased TextIdentifier alone.
    /// </summary>
    private void ProcessAttributes(Transaction tran,
                                   HierarchichalIdentifier entity,
                                   Dictionary<string, GroupAttribute> currentGroups,
                                   Dictionary<string, RuleAttribute> currentRules,
                                   Dictionary<string, Attribute> currentAttributes,
                                   ref ModuleAttribute module, int LCID)
    {

      string identifier;
      switch (entity.Type)
      {
        #region "module"
        case "module":
          // Returned through ref so that Synchronise can read its guid after the loop.
          module = (ModuleAttribute)entity;

          if (LCID == 1033)
          {
            // We synchronize neutral module only in the case when the locale is EN-US.
            // After that we have to do explicit "update" querries in order to change name, description
            // of the module in the asm_rule_module_globalization table.
            asm_rule_module.SynchroniseModule(tran,
                                              module.Id,
                                              module.IsActive,
                                              module.guid,
                                              module.Xslt,
                                              module.VersionMajor,
                                              module.VersionMinor,
                                              module.VersionBuild,
                                              module.VersionRevision,
                                              module.ReleaseNotes,
                                              module.StartDate,
                                              module.Expiry,
                                              module.Company,
                                              module.Address,
                                              module.InstallId,
                                              module.Description,
                                              module.Name,
                                              module.Product,
                                              module.IsOpenQuery,
                                              module.IsTechPreview,
                                              module.IsStack);
          }
          else
          {
            // In the case if LCID is not EN-US we want to create (or update exisitng) globalized data.
            System.Data.DataTable dt = asm_rule_module.SelectTable(tran, module.guid);
            // There should be exactly one module specified with the guid.
            if (dt.Rows.Count == 1)
            {
              // Loads the whole module globalization table and filters it in memory.
              System.Data.DataTable data_table_globalization = BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_rule_module_globalization>.SelectTable(tran);
              // The module id is read as text, trimmed and parsed, so LCID 1036 and id 7 give the
              // filter "locale = 1036 AND rule_module_id = 7".
              string filter_expr = string.Format("locale = {0} AND rule_module_id = {1}", LCID, int.Parse(dt.Rows[0]["rule_module_id"].ToString().Trim()));
              System.Data.DataRow[] rows_found = data_table_globalization.Select(filter_expr);
              if (rows_found.Length == 0)
              {
                // Module does not exist for this locale so create a new one
                asm_rule_module_globalization.CreateModule(tran, int.Parse(dt.Rows[0]["rule_module_id"].ToString().Trim()), LCID, module.Description, module.Name);
              }
              else
              {
                // Module exists - so update it
                asm_rule_module_globalization.UpdateModule(tran, rows_found[0], int.Parse(dt.Rows[0]["rule_module_id"].ToString().Trim()), LCID, module.Description, module.Name);
              }
            }
            else
            {
              // The main module row is only written in the English branch, so an English file for
              // the module must be synchronised before any other locale, or this throws.
              throw new Exception(RuleModuleArchitecture.Properties.Resource.strExceptionOrigRuleModuleNotExist);
            }
          }
          break;
        #endregion
        #region "group"
        case "group":
          identifier = string.Format("{0}.{1}", entity.Parent.Id, entity.Id).ToUpper();
          // A later entity with the same key does not replace the first.
          if (!currentGroups.ContainsKey(identifier))
            currentGroups[identifier] = (GroupAttribute)entity;
          break;
        #endregion
        #region "rule"
        case "rule":
          identifier = string.Format("{0}.{1}", entity.Parent.Id, entity.Id).ToUpper();
          if (!currentRules.ContainsKey(identifier))
            currentRules[identifier] = (RuleAttribute)entity;
          break;
        #endregion
        #region "attribute"
        case "attribute":

          // Attributes are keyed only by their own identifier, not by their parent.
          identifier = entity.TextIdentifier.ToUpper();
          if (!currentAttributes.ContainsKey(identifier))
          {
            currentAttributes[identifier] = (Attribute)entity;
          }
          break;
        #endregion
        // else, ignore

      }

    }

    /// <summary>
    /// Matches each collected group against the table on its bare Id, not on the dotted key. A
    /// group missing from the table is created; for an existing group, English updates the main row
    /// but keeps its stored active flag, and any other locale creates or updates that locale's row
    /// in the globalization table.
    /// </summary>
    private void CompareValues(Transaction tran,
                               Dictionary<string, GroupAttribute> currentGroups,
                               System.Data.DataTable data_table,
                               System.Guid guid, int LCID)
    {
      foreach (GroupAttribute c in currentGroups.Values)
      {
        string filter_expr = string.Format("identifier = '{0}'", c.Id);
        System.Data.DataRow[] rows_found = data_table.Select(filter_expr);
        // There is no such group in the database - so create a new one.
        if (rows_found.Length == 0)
        {
          // New groups go to the main table whatever the LCID, so a first run in another language
          // stores that language's name and description as the main text.
          asm_rule_group.CreateGroup(tran, guid, c.Id, c.IsActive, c.Name, c.Description);
        }
        else
        {
          if (LCID == 1033)
          {
            // Update is performed only in the case when locale is EN-US
            asm_rule_group.UpdateGroup(tran, rows_found[0],
                    c.Id, bool.Parse(rows_found[0]["active"].ToString().Trim()), c.Name, c.Description);
          }
          else
          {
            // Use globalization table to create language depended artifacts.
            System.Data.DataTable data_table_globalization = BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_rule_group_globalization>.SelectTable(tran);
            // The locale row is found by LCID and by the numeric rule_group_id of the matched main
            // row.
            string filter = string.Format("locale = {0} AND rule_group_id = {1}", LCID, int.Parse(rows_found[0]["rule_group_id"].ToString().Trim()));
            System.Data.DataRow[] rows_found_globalization = data_table_globalization.Select(filter);
            if (rows_found_globalization.Length == 0)
            {
              // There is no such record for this locale - so create a new one.
              asm_rule_group_globalization.CreateGroup(tran, int.Parse(rows_found[0]["rule_group_id"].ToString().Trim()), LCID, c.Description, c.Name);
            }
            else
            {
              // The record exists for the given module - update it at least (considering that guid is invariant).
              asm_rule_group_globalization.UpdateGroup(tran, rows_found_globalization[0], int.Parse(rows_found[0]["rule_group_id"].ToString().Trim()), LCID, c.Description, c.Name);
            }
          }
        }
      }
    }

    /// <summary>
    /// For each collected rule, finds its row by bare rule Id and the rule_group_id of its group by
    /// GroupId. A missing rule is created together with its OS family links. An existing rule may
    /// be moved to the group the file gives; its text is then updated for English, or its locale
    /// row is created or updated, and its OS family links are rebuilt. Versions are added or
    /// refreshed only for English.
    /// </summary>
    private void CompareValues(Transaction tran,
                               Dictionary<string, RuleAttribute> newRules, System.Data.DataTable data_table,
                               System.Data.DataTable data_table_groups, int LCID)
    {

      System.Text.StringBuilder warningMessage = new System.Text.StringBuilder();

      foreach (RuleAttribute c in newRules.Values)
      {
        string filter_expr = string.Format("identifier = '{0}'", c.Id);
        System.Data.DataRow[] rows_found = data_table.Select(filter_expr);
        // fromDb is the group the rule is in now and groupFromVariant the group the file puts it
        // in; both are strings, so the move test below compares text.
        string fromDb = rows_found.Length > 0 ? rows_found[0]["rule_group_id"].ToString() : null;
        filter_expr = string.Format("identifier = '{0}'", c.GroupId);
        System.Data.DataRow[] groups_found = data_table_groups.Select(filter_expr);

        string groupFromVariant = groups_found.Length > 0 ? groups_found[0]["rule_group_id"].ToString() : null;

        int rule_id = 0;
        if (rows_found.Length == 0)
        {
          // This rule_id is used for the OS family links and the version rows below.
          rule_id = asm_rule.CreateRule(tran,
                                        c.GroupId,
                                        c.Id,
                                        c.IsActive,
                                        c.Name,
                                        c.Description,
                                        c.Manifestion,
                                        c.Remediation,
                                        c.Rag);
          if (c.Families != null)
          {
          foreach (Family f in c.Families)
            {
              asm_rule_os_family.AddRuleOSFamily(tran, rule_id, f.FamilyIdentifier, f.preOS);
            }
          }

        }
        else
        {
          // Update primary key - rule_group_id
          if (groupFromVariant != null && fromDb != null && groupFromVariant != fromDb)
          {
            // The group id is changed on the in-memory row and AcceptChanges marks the row
            // unmodified; in the English case this row is what UpdateRule receives, and
            // CleanUpRules later keys the rule by its new group.
            rows_found[0]["rule_group_id"] = groupFromVariant;
            rows_found[0].AcceptChanges();
          }
          if (LCID == 1033)   // We want to update asm_rule tabel only in the case of English language.
          {
            // For an existing rule, only this branch assigns rule_id; the globalization branch
            // leaves it at 0.
            rule_id = asm_rule.UpdateRule(tran, rows_found[0],
                          bool.Parse(rows_found[0]["active"].ToString().Trim()),
                          c.Name,
                          c.Description,
                          c.Manifestion,
                          c.Remediation,
                          c.Rag);
          }
          else  // For all other languages we want to update the globalization table.
          {
            // Loads the whole rule globalization table and filters it by LCID and the rule's
            // numeric id.
            System.Data.DataTable data_table_globalization = BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_rule_globalization>.SelectTable(tran);
            string filter = string.Format("locale = {0} AND rule_id = {1}", LCID, int.Parse(rows_found[0]["rule_id"].ToString().Trim()));
            System.Data.DataRow[] rows_found_globalization = data_table_globalization.Select(filter);
            if (rows_found_globalization.Length == 0)   // There is no such entry in the globalization table for the rule. Create it.
            {
              asm_rule_globalization.CreateRule(tran, int.Parse(rows_found[0]["rule_id"].ToString().Trim()), LCID, c.Description, c.Name, c.Manifestion, c.Remediation);
            }
            else
            {
              // Rule exists - so update it
              asm_rule_globalization.UpdateRule(tran, rows_found_globalization[0], int.Parse(rows_found[0]["rule_id"].ToString().Trim()), LCID, c.Description, c.Name, c.Manifestion, c.Remediation);
            }
          }
          // Remove the used os_family_link
          asm_rule_os_family.DeleteRuleOSRelationships(tran, rule_id);
          // Create new os_family_link 
          if (LCID == 1033 && c.Families != null)
          {
            // Links are recreated only for English, after the delete above removed the old ones.
            foreach (Family f in c.Families)
            {
              asm_rule_os_family.AddRuleOSFamily(tran, rule_id, f.FamilyIdentifier, f.preOS);
            }
          }
        }

        // A rule with no Versions adds a "module : group : rule" line to warningMessage instead.
        if (LCID == 1033)
        {
          // Populate versions only in the case of English language.
          int CurrentVersionId = db_version.Current(tran).version_id;

          if (c.Versions == null)
          {
            warningMessage.AppendLine(String.Format("{0} : {1} : {2}", c.ModuleName, c.GroupName, c.Id));
          }
          else
          {
            foreach (Version v in c.Versions)
            {
              asm_rule_version ar = new asm_rule_version();
              ClauseBuilder cb = new ClauseBuilder(ar);
              // Version 2.1.5 of rule 40 matches only a row with rule_id 40, major 2, minor 1 and
              // revision 5.
              Clause clause = cb.MakeClause("rule_id", "=", rule_id);
              clause = cb.MakeClause(clause, "and", cb.MakeClause("major", "=", v.Major), false);
              clause = cb.MakeClause(clause, "and", cb.MakeClause("minor", "=", v.Minor), false);
              clause = cb.MakeClause(clause, "and", cb.MakeClause("revision", "=", v.Revision), true);

              asm_rule_version[] matches = ar.LookupWhere(tran, clause);

              // An existing version is written only when its description differs; its date,
              // category and db_version_id stay as stored.
              if (matches.Length > 0)
              {
                ar = matches[0];
                if (ar.description != v.Description)
                {
                  //only update the changes of the description.
                  ar.description = v.Description;
                  ar.Update(tran);
                }
              }
              else
              {
                // A new version is stamped with the current database version, read once per rule
                // above.
                ar.rule_id = rule_id;
                ar.db_version_id = CurrentVersionId;
                ar.major = v.Major;
                ar.minor = v.Minor;
                ar.revision = v.Revision;
                ar.date = v.Date;
                ar.catagory = v.Category;
                ar.description = v.Description;

                ar.Create(tran);
              }
            }
          }
        }
      }
    }


    /// <summary>
    /// Matches each collected attribute on TextIdentifier. Every matching row is compared on active
    /// flag, value, description, short identifier and type, and it is updated when any of them
    /// differ. An unmatched attribute is created under its parent, which is named by TextIdentifier
    /// when the parent is itself an attribute and by Id otherwise.
    /// </summary>
    private void CompareValues(Transaction tran, Dictionary<string, Attribute> currentAttributes, System.Data.DataTable data_table, int LCID)
    {
      foreach (Rules.Attribute c in currentAttributes.Values)
      {
        string filter_expr = string.Format("identifier='{0}'", c.TextIdentifier);
        System.Data.DataRow[] rows = data_table.Select(filter_expr);
        if (rows.Length > 0)
        {
          // loop over all rows (with that identifier)
          foreach (System.Data.DataRow r in rows)
          {
            bool old_is_active = (bool)r["is_active"];
            object old_value = r["datum"];
            string old_desc = GetStringFromDB(r, "description");
            string old_short = GetStringFromDB(r, "short_identifier");
            string old_at = GetStringFromDB(r, "attribute_type");

            // This writes back to the collected attribute, so a null description compares equal to
            // an empty stored one and is saved as empty.
            if (String.IsNullOrEmpty(c.Description))
              c.Description = "";

            if (old_is_active != c.IsActive
                || !old_value.Equals(c.Value)
                || old_desc != c.Description
                || old_short != c.Id
                || old_at != c.AttributeType)
            {
              att_attribute.UpdateAttribute(tran, r, c.Value, c.IsSystem, c.IsActive, c.Description, c.Id, false, c.AttributeType);
            }
          }
        }
        else
        {
          // there is no matching value from the current database, so create a new attribute
          if (c.Parent.Type == "attribute")
          {
            att_attribute.CreateAttibute(tran, c.Parent.Type, c.Parent.TextIdentifier, c.AttributeType, c.Value, c.TextIdentifier, c.IsSystem, c.IsActive, c.Description, c.Id, c.Name);
          }
          else
          {
            att_attribute.CreateAttibute(tran, c.Parent.Type, c.Parent.Id, c.AttributeType, c.Value, c.TextIdentifier, c.IsSystem, c.IsActive, c.Description, c.Id, c.Name);
          }
        }
      }
    }

    /// <summary>
    /// Does nothing when the module has no report. Otherwise each collected group is added as an
    /// axis-two entry by its Id, and each rule as an axis-three entry by group Id and rule Id.
    /// </summary>
    private void SyncAxis(Transaction tran, ModuleAttribute module, Dictionary<string, GroupAttribute> currentGroups, Dictionary<string, RuleAttribute> currentRules)
    {
      BriveTor.ASM.DataLayer.EntityLayer.rep_report rep = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Report.GetReport(tran, module.Id);
      if (rep != null)
      {
        foreach (GroupAttribute c in currentGroups.Values)
        {
          rep_axis_two.AddAxis(tran, rep.report_id, c.Id);
        }

        foreach (RuleAttribute c in currentRules.Values)
        {
          rep_axis_three.AddAxis(tran, rep.report_id, c.GroupId, c.Id);
        }
      }

    }

    /// <summary>
    /// Works out deletions in three steps, each feeding the next: stale groups, then the rules of
    /// those groups plus rules no longer listed, then the attributes of those rules plus attributes
    /// no longer listed. Deletes run attributes first, then rules, then groups, so rows go before
    /// the rows they belong to, and each delete gets a new command from tran.CreateCommand.
    /// </summary>
    private void CleanUp(Transaction tran, ModuleAttribute module, Dictionary<string, GroupAttribute> currentGroups,
                         Dictionary<string, RuleAttribute> currentRules, Dictionary<string, Rules.Attribute> currentAttributes,
                         System.Data.DataTable dtgroups, System.Data.DataTable dtRules, System.Data.DataTable dtAttributes)
    {
      List<asm_rule_group> delGroups = CleanUpGroups(module, currentGroups, dtgroups);
      Dictionary<int, asm_rule> delRules = CleanUpRules(dtRules, dtgroups, currentRules, delGroups);
      List<att_attribute> delAttribute = CleanupAttributes(currentRules, currentAttributes, dtAttributes, delRules);

      //merged delete attributes and delete rules

      if (delAttribute.Count > 0)
      {
        tran.CreateCommand();
        att_attribute.DeleteAttributes(tran, delAttribute.ToArray());

      }
      if (delRules.Count > 0)
      {
        // The dictionary values are copied into an array because asm_rule.Delete takes an array.
        asm_rule[] delRulesArray = new asm_rule[delRules.Count];
        int i = 0;
        foreach (asm_rule r in delRules.Values)
        {
          delRulesArray[i++] = r;
        }
        tran.CreateCommand();
        asm_rule.Delete(tran, delRulesArray);
      }
      if (delGroups.Count > 0)
      {
        tran.CreateCommand();
        asm_rule_group.Delete(tran, delGroups.ToArray());
      }

    }


    /// <summary>
    /// A group row is marked for deletion when its key, built from module.TextIdentifier and the
    /// row identifier (module "m" and group "g" give "M.G"), is not in currentGroups and its
    /// openquery flag is not set. Only rule_group_id is filled in on each returned entity.
    /// </summary>
    private List<asm_rule_group> CleanUpGroups(ModuleAttribute module, Dictionary<string, GroupAttribute> currentGroups, System.Data.DataTable dtgroups)
    {

      List<BriveTor.ASM.DataLayer.EntityLayer.asm_rule_group> delGroups = new List<asm_rule_group>();

      System.Data.DataRow[] groupRows = dtgroups.Select();
      foreach (System.Data.DataRow groupRow in groupRows)
      {
        string groupIdentifier = GetStringFromDB(groupRow, "identifier").ToUpper();
        // A null openquery cell counts as false, so such a group can be deleted.
        bool openQuery = GetBoolFromDB(groupRow, "openquery");
        string identifier = String.Format("{0}.{1}", module.TextIdentifier, groupIdentifier).ToUpper();

        if (!currentGroups.ContainsKey(identifier) && !openQuery)
        {
          asm_rule_group dd = new asm_rule_group();
          dd.rule_group_id = (int)groupRow["rule_group_id"];
          delGroups.Add(dd);
        }
      }
      return delGroups;
    }

    /// <summary>
    /// First takes the rules of every group being deleted, then every rule whose "GROUP.RULE" key
    /// is not in currentRules, unless that rule's group has its openquery flag set. The group
    /// identifier is found through the row's rule_group_id. Keying by rule_id keeps each rule once.
    /// </summary>
    private Dictionary<int, asm_rule> CleanUpRules(System.Data.DataTable dt_rules, System.Data.DataTable dtgroups, Dictionary<string, RuleAttribute> currentRules, List<asm_rule_group> delGroups)
    {
      Dictionary<int, BriveTor.ASM.DataLayer.EntityLayer.asm_rule> delRules =
                     new Dictionary<int, BriveTor.ASM.DataLayer.EntityLayer.asm_rule>();

      foreach (asm_rule_group dg in delGroups)
      {
        // finally find the rules that belong to this group and remove them
        string filter_expr = string.Format("rule_group_id={0}", dg.rule_group_id);
        System.Data.DataRow[] rows = dt_rules.Select(filter_expr);

        foreach (System.Data.DataRow r in rows)
        {
          asm_rule rule = new asm_rule();
          rule.rule_id = (int)r["rule_id"];
          if (rule.openquery != true)
          {
            delRules.Add(rule.rule_id, rule);
          }
        }
      }

      System.Data.DataRow[] rows_found = dt_rules.Select();
      foreach (System.Data.DataRow r in rows_found)
      {
        string identifier = GetStringFromDB(r, "identifier");
        string filter_expr = string.Format("rule_group_id={0}", r["rule_group_id"]);
        System.Data.DataRow[] groups_found = dtgroups.Select(filter_expr);
        string groupIdentifier = groups_found[0]["identifier"].ToString();
        // A null openquery on the group counts as false.
        bool openquery = groups_found[0]["openquery"] == System.DBNull.Value ? false : (bool)groups_found[0]["openquery"];

        // we will select rules from the database and check these (along with their groups)
        // against our current set of currently valid entities
        string local_identifier = String.Format("{0}.{1}", groupIdentifier, identifier).ToUpper();

        // if there isn't a group-rule pair in the current (valid) group list, then we want to remove the rule
        // (the group will be taken care of when the group is processed)
        if (!currentRules.ContainsKey(local_identifier))
        {
          int rule_id = (int)r["rule_id"];
          // Rules already taken from deleted groups are skipped here.
          if (!delRules.ContainsKey(rule_id))
          {
            // all rules added in the previous steps have openquery flag = false by default, but if this rule
            // was added elsewhere and it is already in the taxonomy, we leave it
            BriveTor.ASM.DataLayer.EntityLayer.asm_rule dr = new BriveTor.ASM.DataLayer.EntityLayer.asm_rule();
            dr.rule_id = (int)r["rule_id"];
            if (!openquery)
              delRules.Add(dr.rule_id, dr);
          }
        }
      }
      return delRules;
    }

    /// <summary>
    /// Collects every attribute row whose rule_id belongs to a rule being deleted, then every row
    /// whose upper-cased identifier is not in currentAttributes. Only att_attribute_id is filled in
    /// on each entry.
    /// </summary>
    private List<att_attribute> CleanupAttributes(Dictionary<string, RuleAttribute> currentRules, 
      Dictionary<string, Attribute> currentAttributes, System.Data.DataTable dtAttributes, 
      Dictionary<int, asm_rule> delRules)
    {
      List<att_attribute> delAttribute = new List<att_attribute>();
      foreach (asm_rule dd in delRules.Values)
      {
        // find the attributes that belong to this rule and remove them
        string filter_expr = string.Format("rule_id={0}", dd.rule_id);
        System.Data.DataRow[] rows = dtAttributes.Select(filter_expr);

        foreach (System.Data.DataRow dr in rows)
        {
          att_attribute att = new att_attribute();
          att.att_attribute_id = (int)dr["att_attribute_id"];
          delAttribute.Add(att);
        }

      }

      // then we clean up the attributes

      System.Data.DataRow[] rows_found = dtAttributes.Select();
      // The row identifier is upper-cased to match how ProcessAttributes keyed TextIdentifier.
      foreach (System.Data.DataRow r in rows_found)
      {
        
        // identifier is global - cannot be used solely to find a match
        if (!currentAttributes.ContainsKey(r["identifier"].ToString().ToUpper()))
        {
          att_attribute att = new att_attribute();
          att.att_attribute_id = (int)r["att_attribute_id"];
          delAttribute.Add(att);
        }

      }
      return delAttribute;
    }

    // this adds attributes that are children of the attributes being removed
    // if this module is the only refer to this attribute (perhaps shared through symlink)
    // the referring reference in the child will also be removed
    private void AddChildren(System.Data.DataTable data_table, string longIdentifier, List<att_attribute> delAttribute)
    {
      // longIdentifier "A.B" matches "A.B.C" and "A.B.C.D" but not "A.BC", because the pattern
      // needs the dot.
      string filter_expr = string.Format("entity_type='{0}' and identifier like '{1}.%'", "attribute", longIdentifier);
      System.Data.DataRow[] rows = data_table.Select(filter_expr);
      foreach (System.Data.DataRow r in rows)
      {
        BriveTor.ASM.DataLayer.EntityLayer.att_attribute att = new BriveTor.ASM.DataLayer.EntityLayer.att_attribute();
        att.att_attribute_id = (int)r["att_attribute_id"];
        delAttribute.Add(att);
        // not recursive - these are only top level references for this module
      }
    }

    // converts a value from a row from the database into a string
    // null == ""
    private string GetStringFromDB(System.Data.DataRow row, string column)
    {
      string ret = "";
      // A DBNull cell is not null, so it reaches ToString, which gives an empty string for DBNull
      // as well.
      if (row[column] != null)
        ret = row[column].ToString();

      return ret;
    }

    // converts a value from a row from the database into a bool
    // DBNull == false
    private bool GetBoolFromDB(System.Data.DataRow row, string column)
    {
      bool ret = false;
      // Any value other than DBNull has to be a bool, or the cast throws.
      if (row[column] != System.DBNull.Value)
        ret = (bool)row[column];

      return ret;
    }

    /// <summary>
    /// Writes one entity as an attribute in a single call. The parent is named by TextIdentifier
    /// when it is an attribute and by Id otherwise, the same rule CompareValues uses when it
    /// creates attributes.
    /// </summary>
    private void ProcessAttribute(Transaction tran, HierarchichalIdentifier entity)
    {
      if (entity.Parent.Type == "attribute")
      {
        att_attribute.SynchroniseAttribute(tran,
                                         entity.Parent.Type,
                                         entity.Parent.TextIdentifier,
                                         entity.Name,
                                         entity.Type,
                                         entity.Value,
                                         entity.IsSystem,
                                         entity.IsActive,
                                         entity.TextIdentifier,
                                         entity.Description,
                                         entity.Id);

      }
      else
      {
        att_attribute.SynchroniseAttribute(tran, entity.Parent.Type,
                                         entity.Parent.Id,
                                         entity.Name,
                                         entity.Type,
                                         entity.Value,
                                         entity.IsSystem,
                                         entity.IsActive,
                                         entity.TextIdentifier,
                                         entity.Description,
                                         entity.Id);
      }
    }


  }
}
