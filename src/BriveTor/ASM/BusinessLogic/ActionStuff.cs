/*
 * Moves the action catalogue between database entity rows and the ActionInfoPack business object,
 * in both directions. ReadActionInfoPack builds a pack from stored complexities, actions, sub
 * actions, suggestions, choices, visibilities, application-to-rule mappings and rule
 * customisations. SynchroniseActionInfoPack writes a pack back: stored rows are matched by
 * identifier and updated, missing ones are created, and rows left out of the pack are deleted. It
 * then refreshes the reporting repository. The write order matters: complexities come before
 * actions, and actions before visibilities, suggestions and choices, because each later section
 * resolves keys from the earlier ones. Both methods do all their database work through the
 * caller's transaction.
 */
namespace BriveTor.ASM.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Threading;

    using BriveTor.ASM.BusinessLogic.Objects;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.BusinessLogic;
    using BriveTor.ASM.Common.Exceptions;
    using BriveTor.ASM.Common.Tuples.Generic;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.DataLayer.EntityLayer;

    using Action = BriveTor.ASM.BusinessLogic.Objects.Action;
    using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

    /// <summary>
    /// Holds no fields and both methods are static, so anything shared between calls travels only
    /// through the ActionInfoPack and the transaction.
    /// </summary>
    public class ActionStuff
    {
        #region // Public Functions
        /// <summary>
        /// Builds a new pack on each call. Complexities, actions and sub actions are read in full.
        /// Suggestions, choices, visibilities, application mappings and rule customisations are
        /// filtered by rule_module_identifier.
        /// </summary>
        public static ActionInfoPack ReadActionInfoPack(Transaction transaction, string rule_module_identifier, bool skip_appsXrules)
        {
            ActionInfoPack action_info_pack = new ActionInfoPack();
            // Every list is created up front, so callers can iterate the pack even when a table
            // returns no rows.
            action_info_pack.Actions = new List<Action>();
            action_info_pack.ActionComplexities = new List<ActionComplexity>();
            action_info_pack.Suggestions = new List<ActionSuggestion>();
            action_info_pack.Chosen = new List<ActionChoice>();
            action_info_pack.Visibility = new List<ActionVisibility>();
            action_info_pack.RuleCustomisations = new List<Objects.RuleCustomisation>();

            //Don't load AppXRules, AppsAnalysedNoRules if calling to the actioninfopack from Enhanced Reports.
            if (!skip_appsXrules)
            {
                // These two lists are created only when the mapping step below runs; otherwise
                // they are left as the pack's defaults.
                action_info_pack.AppsXRules = new List<AppRule>();
                action_info_pack.AppsAnalysedNoRules = new List<int>();
            }
                        
            DataLayer.BaseLayer.Transaction DBTransaction = transaction.DBL_Transaction;

            // Keyed by database key_id because action rows point at their complexity by key id,
            // while the pack exposes only the complexity identifier.
            Dictionary<int, ActionComplexity> complexities = new Dictionary<int, ActionComplexity>();
            act_action_complexity[] deacts = act_action_complexity.RetrieveAll(DBTransaction);
            foreach (act_action_complexity deact in deacts)
            {
                ActionComplexity action_complexity = new ActionComplexity();
                action_complexity.Identifier = deact.identifier;
                action_complexity.Name = deact.name;
                action_complexity.Description = deact.description;
                action_info_pack.ActionComplexities.Add(action_complexity);
                // Dictionary.Add throws ArgumentException if two complexity rows share a key_id.
                complexities.Add(deact.key_id, action_complexity);
            }

            act_action[] actions = act_action.RetrieveAll(DBTransaction);
            // All sub actions are loaded once and matched to actions in memory, rather than
            // queried per action.
            act_sub_action[] subactions = act_sub_action.RetrieveAll(DBTransaction);

            foreach (act_action action in actions)
            {
                Action bizact = new Action();
                bizact.Identifier = action.identifier;
                bizact.Name = action.name;
                bizact.Description = action.description;
                // The indexer throws KeyNotFoundException if an action refers to a complexity key
                // that was not among the rows loaded above.
                bizact.ComplexityIdentifier = complexities[action.action_complexity_id].Identifier;
                bizact.RAG = action.rag;
                bizact.IsSystem = action.is_system;

                // Each action scans every sub action, so the cost grows with actions times sub
                // actions. A sub action whose action_id matches no action is never added to the
                // pack.
                foreach (act_sub_action subaction in subactions)
                {
                    if (action.action_id == subaction.action_id)
                    {
                        SubAction subbizact = new SubAction();
                        subbizact.Identifier = subaction.identifier;
                        subbizact.Name = subaction.name;
                        subbizact.IsSystem = subaction.is_system;
                        subbizact.Description = subaction.description;
                        subbizact.Cost = subaction.cost;
                        bizact.SubActions.Add(subbizact);
                    }
                }

                action_info_pack.Actions.Add(bizact);
            }

            // The two trailing null arguments leave the other context levels unset; only the rule
            // module narrows the query.
            DataTable suggestions_table = act_suggestion.GetByContext(DBTransaction, rule_module_identifier, null, null);
            
            foreach (DataRow sugg_row in suggestions_table.Rows)
            {
                ActionSuggestion suggestion = new ActionSuggestion();
                // c walks the columns in a fixed order: rule, rule group, rule module, action, sub
                // action, is-system. A query that returned them in another order would fill the
                // wrong fields.
                int c = 0;
                suggestion.RuleIdentifier = sugg_row[c] == DBNull.Value ? null : (string)sugg_row[c]; c++;
                suggestion.RuleGroupIdentifier = sugg_row[c] == DBNull.Value ? null : (string)sugg_row[c]; c++;
                suggestion.RuleModuleIdentifier = sugg_row[c] == DBNull.Value ? null : (string)sugg_row[c]; c++;
                // The action column is converted with ToString instead of being checked for
                // DBNull, so it always yields a string.
                suggestion.ActionIdentifier = sugg_row[c].ToString(); c++;
                suggestion.SubActionIdentifier = sugg_row[c] == DBNull.Value ? null : (string)sugg_row[c]; c++;
                // Cast directly, so this column must hold a non-null boolean; otherwise the cast
                // throws InvalidCastException.
                suggestion.IsSystem = (bool)sugg_row[c]; 
                action_info_pack.Suggestions.Add(suggestion);
            }

            DataTable choices_table = act_choice.GetByContext(DBTransaction, rule_module_identifier, null, null);

            foreach (DataRow sugg_row in choices_table.Rows)
            {
                ActionChoice choice = new ActionChoice();
                int c = 0;
                // Unlike suggestions, the rule column is cast without a DBNull check, so a choice
                // row with no rule throws InvalidCastException.
                choice.RuleIdentifier = (string)sugg_row[c]; c++;
                choice.RuleGroupIdentifier = sugg_row[c] == DBNull.Value ? null : (string)sugg_row[c]; c++;
                choice.RuleModuleIdentifier = sugg_row[c] == DBNull.Value ? null : (string)sugg_row[c]; c++;
                choice.ActionIdentifier = sugg_row[c].ToString(); c++;
                choice.SubActionIdentifier = sugg_row[c] == DBNull.Value ? null : (string)sugg_row[c]; c++;
                choice.IsSystem = (bool)sugg_row[c]; 
                action_info_pack.Chosen.Add(choice);
            }

            DataTable vis_tab = act_visibility.GetByContext(DBTransaction, rule_module_identifier);
            foreach (DataRow r in vis_tab.Rows)
            {
                ActionVisibility vis = new ActionVisibility();
                // Columns are read by position: action, rule module, is-system, invisible. Each is
                // cast directly, so none may be DBNull.
                vis.ActionIdentifier = (string)r[0];
                vis.RuleModuleIdentifier = (string)r[1];
                vis.IsSystem = (bool)r[2];
                vis.Invisible = (bool)r[3];
                action_info_pack.Visibility.Add(vis);
            }

            {
                if (skip_appsXrules == false)
                {
                    //Recalulate axis assessment mappings table.  
                    DataTable dt;
                    // The Type object of AxisMappings serves as a process-wide lock, so concurrent
                    // calls run the upload-and-select one at a time. If the lock is not acquired
                    // within the configured SQL query timeout, a TimeoutException is thrown and
                    // nothing is uploaded. The lock is entered before the try block, so the
                    // finally block releases only a lock that was actually taken.
                    if (!Monitor.TryEnter(typeof(AxisMappings), DBTransaction.DBConfiguration.SQLQueryTimeout))
                    {
                        throw new TimeoutException("Failed to acquire the lock for AxisMappings");
                    }
                    try
                    {
                        // The using block sits inside the try, so the mappings object is disposed
                        // before the lock is released.
                        using (AxisMappings mappings = new AxisMappings(transaction))
                        {
                            mappings.UploadAssessmentMappings(new Guid().ToString ());
                            // The table is selected while the lock is still held, right after the
                            // upload and before any other caller can upload again.
                            dt = asm_application.SelectAppsXRulesTable(DBTransaction, rule_module_identifier);
                        }
                    }
                    finally
                    {
                        Monitor.Exit(typeof(AxisMappings));
                    }

                    // Column 0 is cast to int as the application SID. Column 1 holds either a rule
                    // identifier or the marker text tested below.
                    foreach (DataRow r in dt.Rows)
                    {
                        // Example: the row (42, "APPLICATION_TRIGGERED_NO_RULES") adds 42 to
                        // AppsAnalysedNoRules, while the row (42, "R1") becomes an AppRule with
                        // AppSID 42 and RuleIdentifier "R1".
                        if (r[1].ToString() == "APPLICATION_TRIGGERED_NO_RULES")
                        {
                            action_info_pack.AppsAnalysedNoRules.Add((int)r[0]);
                        }
                        else
                        {
                            AppRule x = new AppRule();
                            x.AppSID = (int)r[0];
                            x.RuleIdentifier = (string)r[1];
                            action_info_pack.AppsXRules.Add(x);
                        }
                    }
                }

                // Looks up report customisations by rule module identifier. Only the first
                // matching record is used for the rule customisations below.
                asm_report_customisation reportCustomisation = new asm_report_customisation() { rule_module_identifier = rule_module_identifier };
                asm_report_customisation[] reportCustomisationRecs = reportCustomisation.Lookup(DBTransaction);

                if (reportCustomisationRecs.Length > 0)
                {
                    asm_rule_customisation ruleCust = new asm_rule_customisation();
                    ruleCust.report_customisation_id = reportCustomisationRecs[0].report_customisation_id;
                    asm_rule_customisation[] ruleCustomisationRecs = ruleCust.Lookup(DBTransaction);
                    // Replaces the empty list with one sized to the records found. When no report
                    // customisation exists, the pack keeps the empty list created at the top.
                    action_info_pack.RuleCustomisations = new List<Objects.RuleCustomisation>(ruleCustomisationRecs.Length);
                    foreach (asm_rule_customisation r in ruleCustomisationRecs)
                    {
                        Objects.RuleCustomisation custom = new Objects.RuleCustomisation();
                        custom.RuleIdentifier = r.rule_identifier;
                        custom.RAG = r.rag;
                        custom.Orig_rag = r.original_rag;
                        custom.Hidden = r.hidden;
                        custom.Description = r.description;
                        action_info_pack.RuleCustomisations.Add(custom);
                    }
                }
            }

            return action_info_pack;
        }

        /// <summary>
        /// Writes the pack into the database through tr. An inconsistent pack causes EntityNotFound
        /// or ApplicationException partway through. Writes issued before that point have already
        /// gone through tr, so whether they persist depends on the caller's transaction handling.
        /// </summary>
        public static void SynchroniseActionInfoPack(
                    Transaction tr, 
                    int rule_module_id, 
                    ActionInfoPack action_info_pack, 
                    bool delete_actions_not_in_pack,
                    string Token)
        {
            // The current user is needed twice: to open the rule module here and to build the
            // reporting repository at the end.
            User CurrentUser = new AuthenticatedUser().GetUser(tr);
            RuleModule RuleModule = new RuleModule(tr, CurrentUser, rule_module_id);

            // Maps an action identifier to its row and sub-action rows. Later sections resolve
            // actions only through this map, so actions created in this call must be added to it.
            var actions = new Dictionary<string,   // guid
                                  SubActionLookup>();

            act_sub_action[] subactions = act_sub_action.RetrieveAll(tr);
            // Every stored action row is loaded here; all of them become the starting contents of
            // the actions map.
            act_action[] deleted_actions = act_action.RetrieveAll(tr);
            
            foreach (act_action action in deleted_actions)
            {
                var s = new SubActionLookup();
                s.action = action;
                s.subactions = new Dictionary<string,    // guid
                                              act_sub_action>();
                // Dictionary.Add throws ArgumentException if two stored actions share an
                // identifier.
                actions.Add(action.identifier, s);

                foreach (act_sub_action subaction in subactions)
                {
                    if (subaction.action_id == action.action_id)
                    {
                        s.subactions.Add(subaction.identifier, subaction);
                    }
                }
            }
            
            // Keyed by identifier rather than key_id, as on the read path, because the pack refers
            // to complexities only by identifier.
            Dictionary<string, act_action_complexity> complexities = new Dictionary<string, act_action_complexity>();
            act_action_complexity[] deacts = act_action_complexity.RetrieveAll(tr);
            foreach (act_action_complexity deact in deacts)
            {
                complexities.Add(deact.identifier, deact);
            }

            // Complexities
            {
                foreach (Objects.ActionComplexity bizact in action_info_pack.ActionComplexities)
                {
                    act_action_complexity action_complexity;
                    // Upserts each complexity. An existing row is updated in place. A new row is
                    // created and added to the lookup, so actions later in the same pack can refer
                    // to it.
                    if (complexities.TryGetValue(bizact.Identifier, out action_complexity))
                    {
                        action_complexity.description = bizact.Description;
                        action_complexity.identifier = bizact.Identifier;
                        action_complexity.name = bizact.Name;
                        action_complexity.Update(tr);
                    }
                    else
                    {
                        action_complexity = new act_action_complexity();
                        action_complexity.description = bizact.Description;
                        action_complexity.identifier = bizact.Identifier;
                        action_complexity.name = bizact.Name;
                        action_complexity.Create(tr);
                        complexities.Add(action_complexity.identifier, action_complexity);
                    }
                }

                // Delete old complexities
                {
                    // Complexities missing from the pack are removed only from this in-memory
                    // lookup. As a result, any pack action that names one of them fails below with
                    // EntityNotFound.
                    List<act_action_complexity> deact_to_delete = new List<act_action_complexity>();
                    foreach (act_action_complexity deact in complexities.Values)
                    {
                        bool found = false;
                        foreach (Objects.ActionComplexity bizact in action_info_pack.ActionComplexities)
                        {
                            if (deact.identifier == bizact.Identifier)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            deact_to_delete.Add(deact);
                        }
                    }

                    // Removal is done in a second loop because changing a dictionary while
                    // enumerating its Values throws InvalidOperationException.
                    foreach (act_action_complexity deact in deact_to_delete)
                    {
                        complexities.Remove(deact.identifier);
                    }
                }
            }
            
            // Actions
            { 
                foreach (Objects.Action bizact in action_info_pack.Actions)
                {
                    SubActionLookup lu;
                    // SubActionLookup is a struct, so lu is a copy. Its subactions dictionary is
                    // still the same object as in the stored entry, so sub actions added or
                    // removed below are visible to later sections.
                    if (actions.TryGetValue(bizact.Identifier, out lu))
                    {
                        lu.action.identifier = bizact.Identifier;
                        lu.action.is_system = bizact.IsSystem;
                        lu.action.description = bizact.Description;
                        lu.action.name = bizact.Name;
                        lu.action.rag = bizact.RAG;
                        act_action_complexity complexity;
                        // The complexity must be known, either stored or created above. If it is
                        // not, the method throws before Update and this action row is not written.
                        if (complexities.TryGetValue(bizact.ComplexityIdentifier, out complexity))
                        {
                            lu.action.action_complexity_id = complexity.key_id;
                        }
                        else
                        {
                            throw new EntityNotFound("The application complexity " + bizact.ComplexityIdentifier + " does not exist.");
                        }
                        lu.action.Update(tr);
                    }
                    else
                    {
                        // A new action starts with an empty sub-action map, so every sub action
                        // listed under it in the pack is created.
                        lu = new SubActionLookup();
                        lu.subactions = new Dictionary<string, act_sub_action>();
                        lu.action = new act_action();
                        lu.action.identifier = bizact.Identifier;
                        lu.action.is_system = bizact.IsSystem;
                        lu.action.description = bizact.Description;
                        lu.action.name = bizact.Name;
                        lu.action.rag = bizact.RAG;
                        act_action_complexity complexity;
                        if (complexities.TryGetValue(bizact.ComplexityIdentifier, out complexity))
                        {
                            lu.action.action_complexity_id = complexity.key_id;
                        }
                        else
                        {
                            throw new EntityNotFound("The application complexity " + bizact.ComplexityIdentifier + " does not exist.");
                        }
                        lu.action.Create(tr);
                        // Storing the new entry lets visibilities, suggestions and choices further
                        // down resolve this action.
                        actions[lu.action.identifier] = lu;
                    }

                    // Starts as a copy of the stored sub actions, and each one matched from the
                    // pack is taken out. What remains are the sub actions absent from the pack.
                    // Sub actions created below were never in this list, so they are never
                    // deleted.
                    List<act_sub_action> deleted_subactions = new List<act_sub_action>(lu.subactions.Values);

                    foreach (Objects.SubAction subbizact in bizact.SubActions)
                    {
                        act_sub_action subaction;
                        if (lu.subactions.TryGetValue(subbizact.Identifier, out subaction))
                        {
                            subaction.description = subbizact.Description;
                            subaction.name = subbizact.Name;
                            subaction.cost = subbizact.Cost;
                            subaction.Update(tr);
                            deleted_subactions.Remove(subaction);
                        }
                        else
                        {                            
                            subaction = new act_sub_action();
                            subaction.identifier = subbizact.Identifier;
                            subaction.description = subbizact.Description;
                            // Links the sub action to its parent's key_id. For a new action, that
                            // key comes from the Create call above.
                            subaction.action_id = lu.action.key_id;
                            subaction.name = subbizact.Name;
                            subaction.cost = subbizact.Cost;
                            subaction.Create(tr);
                            lu.subactions.Add(subaction.identifier, subaction);
                        }
                    }

                    // Without the flag, stored sub actions missing from the pack are left in
                    // place.
                    if (delete_actions_not_in_pack)
                    {
                        foreach (act_sub_action subaction in deleted_subactions)
                        {
                            subaction.Delete(tr);
                            // Removing the sub action from the lookup makes any suggestion or
                            // choice that still names it fail with EntityNotFound.
                            lu.subactions.Remove(subaction.identifier);
                        }
                    }
                }

                // Runs after every pack action has been processed, so newly created actions are
                // already in the map and count as found. Deletion is deferred until after
                // enumeration because the map is changed.
                if (delete_actions_not_in_pack)
                {
                    List<act_action> deleted_actions2 = new List<act_action>();
                    foreach (SubActionLookup lu in actions.Values)
                    {
                        bool found = false;
                        foreach (Objects.Action bizact in action_info_pack.Actions)
                        {
                            if (lu.action.identifier == bizact.Identifier)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            deleted_actions2.Add(lu.action);
                        }
                    }
                    foreach (act_action action in deleted_actions2)
                    {
                        // Deleted actions are also dropped from the map before the visibility,
                        // suggestion and choice sections run, so references to them throw
                        // EntityNotFound there.
                        action.Delete(tr);
                        actions.Remove(action.identifier);
                    }
                }
            }

            // Visibility
            {
                // Loads the visibilities stored for this rule module. The copy made next shrinks
                // as pack entries match rows, and whatever remains is deleted.
                List<act_visibility> activeVisibilities = new List<act_visibility>((
                    new act_visibility() { rule_module_id = rule_module_id }).Lookup(tr));
                List<act_visibility> toDeleteActiveVisibilities = new List<act_visibility>(activeVisibilities);

                foreach (Objects.ActionVisibility vis in action_info_pack.Visibility)
                {
                    // Every visibility must name exactly the module being synchronised; a null
                    // module identifier also fails this check.
                    if (vis.RuleModuleIdentifier != RuleModule.DELEntity.identifier)
                    {
                        throw new ApplicationException("The rule module identifier specified to SyncronisationActionInfoPack is different to that specified in the ActionVisibility");
                    }

                    SubActionLookup lu;
                    if (!actions.TryGetValue(vis.ActionIdentifier, out lu))
                    {
                         throw new EntityNotFound("The action identifier specified to SyncronisationActionInfoPack in the ActionVisibility does not exist");
                    }

                    bool found = false;
                    // Matches on the action's key_id. Only the first matching stored row is
                    // updated and taken off the delete list.
                    foreach (act_visibility activeVis in activeVisibilities)
                    {
                        if (activeVis.action_id == lu.action.key_id)
                        {
                            activeVis.is_system = vis.IsSystem;
                            activeVis.invisible = vis.Invisible;
                            activeVis.Update(tr);
                            found = true;
                            toDeleteActiveVisibilities.Remove(activeVis);
                            break;
                        }
                    }

                    // A new row is added to activeVisibilities but not to the delete list. A
                    // repeated pack entry for the same action then updates this row instead of
                    // creating a second one.
                    if (!found)
                    {
                        act_visibility activeVis = new act_visibility();
                        activeVis.action_id = lu.action.key_id;
                        activeVis.invisible = vis.Invisible;
                        activeVis.is_system = vis.IsSystem;
                        activeVis.rule_module_id = RuleModule.DELEntity.key_id;
                        activeVis.Create(tr);
                        activeVisibilities.Add(activeVis);
                    }
                }

                // Stored visibilities that no pack entry matched are deleted whether or not
                // delete_actions_not_in_pack is set.
                foreach (act_visibility vis in toDeleteActiveVisibilities)
                {
                    vis.Delete(tr);
                }
            }

            // Maps a group identifier to the group and its rules keyed by rule identifier. Both
            // the suggestion section and the choice section resolve rules through it.
            Dictionary<string, Pair<Objects.RuleGroup, Dictionary<string, Objects.Rule>>> group_to_rule = new Dictionary<string, Pair<Objects.RuleGroup, Dictionary<string, Objects.Rule>>>();

            // Rule to suggestions
            {
                // Dictionary.Add throws ArgumentException if the module returns two groups with
                // the same identifier.
                foreach (Objects.RuleGroup group in RuleModule.ReadRuleGroups())
                {
                    Pair<Objects.RuleGroup, Dictionary<string, Objects.Rule>> pair = new Pair<Objects.RuleGroup, Dictionary<string, Objects.Rule>>(group, new Dictionary<string, Objects.Rule>());
                    group_to_rule.Add(group.Identifier, pair);
                    foreach (Objects.Rule rule in RuleModule.ReadRuleGroupRules(group.Identifier))
                    {
                        pair.second.Add(rule.Identifier, rule);
                    }
                }

                List<act_suggestion> activeSuggestions = new List<act_suggestion>(
                   (new act_suggestion() { rule_module_id = rule_module_id }).Lookup(tr));
                List<act_suggestion> unmatchedSuggestions = new List<act_suggestion>(activeSuggestions);

                // A suggestion may be scoped at the module, group and rule levels. Each level is
                // optional, and a null identifier leaves that level unset.
                foreach (Objects.ActionSuggestion sugg in action_info_pack.Suggestions)
                {
                    // A null module identifier is accepted; a non-null one must equal this
                    // module's identifier.
                    if (sugg.RuleModuleIdentifier != null && sugg.RuleModuleIdentifier != RuleModule.DELEntity.identifier)
                    {
                        throw new ApplicationException("The rule module identifier specified to SyncronisationActionInfoPack is different to that specified in the ActionSuggestion");
                    }
                    SubActionLookup lu;
                    if (!actions.TryGetValue(sugg.ActionIdentifier, out lu))
                    {
                        throw new EntityNotFound("The action identifier specified to SyncronisationActionInfoPack in the ActionSuggestion does not exist");
                    }
                    act_sub_action suba;
                    // The sub action is required. A null SubActionIdentifier makes TryGetValue
                    // throw ArgumentNullException.
                    if (!lu.subactions.TryGetValue(sugg.SubActionIdentifier, out suba))
                    {
                        throw new EntityNotFound("The sub action identifier specified to SyncronisationActionInfoPack in the ActionSuggestion does not exist");                        
                    }
                    Pair<Objects.RuleGroup, Dictionary<string, Objects.Rule>> pp = null;
                    // The group is optional, and pp stays null when no group is given.
                    if (sugg.RuleGroupIdentifier != null && !group_to_rule.TryGetValue(sugg.RuleGroupIdentifier, out pp))
                    {
                        throw new EntityNotFound("The rule group identifier "
                                       + sugg.RuleGroupIdentifier + " does not exist in the module" + sugg.RuleModuleIdentifier);
                    }

                    Objects.Rule rul = null;
                    // A rule is resolved only when a group was resolved. A rule identifier given
                    // without a group is ignored, and rul stays null.
                    if (pp != null && sugg.RuleIdentifier != null &&
                        !pp.second.TryGetValue(sugg.RuleIdentifier, out rul))
                    {
                        throw new EntityNotFound("The rule identifier " + sugg.RuleGroupIdentifier
                            + " does not exist in the module " + sugg.RuleModuleIdentifier + " and group "
                            + sugg.RuleGroupIdentifier);
                    }

                    bool found = false;
                    // A stored suggestion matches when its sub action is equal and, at each level,
                    // both sides are unset or both are equal. Example: for a pack suggestion on
                    // sub action 7 with group Id 3 and no rule, the stored row (7, group 3, rule
                    // null) matches. The row (7, group null) is skipped because pp is set. The row
                    // (7, group 3, rule 9) is skipped because rul is null.
                    foreach (act_suggestion sug in activeSuggestions)
                    {
                        if (sug.sub_action_id == suba.key_id)
                        {
                            // If either side names a module, the stored row must carry this
                            // module's key_id. This means a pack suggestion with no module still
                            // matches a stored row scoped to this module.
                            if (sug.rule_module_id != null || sugg.RuleModuleIdentifier != null)
                            {
                                if (sug.rule_module_id != RuleModule.DELEntity.key_id)
                                {
                                    continue;
                                }
                            }
                            if (sug.rule_group_id != null || pp != null)
                            {
                                if (pp == null || sug.rule_group_id != pp.first.Id)
                                {
                                    continue;
                                }
                            }
                            if (sug.rule_id != null || rul != null)
                            {
                                if (rul == null || sug.rule_id != rul.Id)
                                {
                                    continue;
                                }
                            }
                            found = true;
                            unmatchedSuggestions.Remove(sug);
                            break;
                        }
                    }
                    // The new row records only the levels that were given. It is added to
                    // activeSuggestions so a duplicate pack entry matches it, but not to
                    // unmatchedSuggestions, so it survives the deletion pass.
                    if (!found)
                    {
                        var sug = new act_suggestion();
                        sug.sub_action_id = suba.key_id;
                        if (sugg.RuleModuleIdentifier != null)
                        {
                            sug.rule_module_id = RuleModule.DELEntity.key_id;
                        }
                        if (pp != null)
                        {
                            sug.rule_group_id = pp.first.Id;
                        }
                        if (rul != null)
                        {
                            sug.rule_id = rul.Id;
                        }
                        sug.is_system = sugg.IsSystem;

                        sug.Create(tr);
                        activeSuggestions.Add(sug);
                    }
                }


                // Stored suggestions for this module that no pack entry matched are deleted
                // regardless of delete_actions_not_in_pack.
                foreach (act_suggestion sugg in unmatchedSuggestions)
                {
                    sugg.Delete(tr);
                }
            }

            // Rule to choice
            {
                List<act_choice> allChoices = new List<act_choice>(act_choice.RetrieveAll(tr));
                // Unlike suggestions, a choice needs the module, group and rule all present. A
                // null group or rule identifier makes TryGetValue throw ArgumentNullException, and
                // a null module fails the equality check.
                foreach (Objects.ActionChoice sugg in action_info_pack.Chosen)
                {
                    if (sugg.RuleModuleIdentifier != RuleModule.DELEntity.identifier)
                    {
                        throw new ApplicationException("The rule module identifier specified to SyncronisationActionInfoPack is different to that specified in the ActionSuggestion");
                    }

                    SubActionLookup lu;
                    if (!actions.TryGetValue(sugg.ActionIdentifier, out lu))
                    {
                        throw new EntityNotFound("The action identifier specified to SyncronisationActionInfoPack in the ActionChoice does not exist");
                    }
                    act_sub_action suba;
                    if (!lu.subactions.TryGetValue(sugg.SubActionIdentifier, out suba))
                    {
                        throw new EntityNotFound("The sub action identifier specified to SyncronisationActionInfoPack in the ActionChoice does not exist");                        
                    }

                    Pair<Objects.RuleGroup, Dictionary<string, Objects.Rule>> pp = null;
                    if (!group_to_rule.TryGetValue(sugg.RuleGroupIdentifier, out pp))
                    {
                        throw new EntityNotFound("The rule group identifier "
                                       + sugg.RuleGroupIdentifier + " does not exist in the module" + sugg.RuleModuleIdentifier);
                    }


                    Objects.Rule rul = null;
                    if (!pp.second.TryGetValue(sugg.RuleIdentifier, out rul))
                    {
                        throw new EntityNotFound("The rule identifier " + sugg.RuleGroupIdentifier
                            + " does not exist in the module " + sugg.RuleModuleIdentifier + " and group "
                            + sugg.RuleGroupIdentifier);
                    }

                    act_choice ch = new act_choice();
                    // Called with the rule's Id before ch is created, so the row created next is
                    // not affected by this call.
                    act_choice.CleanByRuleID(tr, rul.Id);
                    ch.sub_action_id = suba.key_id;
                    ch.rule_id = rul.Id;
                    ch.is_system = sugg.IsSystem;
                    try
                    {
                       ch.Create(tr);
                       allChoices.Add(ch);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }

                // The ActionInfoPack may have modified the Action Info. We need to refresh it.
                try
                {
                    // RefreshDueToActionChange
                    ReportingRepositoryAdmin rRepository = new ReportingRepositoryAdmin(tr, CurrentUser);
                    // Runs after every write in this method, so the repository refresh sees the
                    // synchronised action data for this rule module.
                    rRepository.RefreshDueToActionChange(RuleModule, null);
                }
                catch (Exception e2)
                {
                    // Any failure is rethrown as a plain Exception whose message includes the
                    // original exception's message.
                    throw new Exception("Unable to Refresh the Repository Action change when Synchronising the Action Info Pack because of the following exception: " + e2.Message);
                }
            }
        }
        #endregion // Public Functions

        #region // Private Members
        /// <summary>
        /// Pairs an action row with its sub-action rows keyed by identifier. Because it is a
        /// struct, copies taken from the actions map share the same dictionary rather than a
        /// separate one.
        /// </summary>
        private struct SubActionLookup
        {
            public act_action action;
            public Dictionary<string, act_sub_action> subactions;
        }
        #endregion // Private Members

    }
}
