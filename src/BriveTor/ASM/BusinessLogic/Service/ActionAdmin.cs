/*
 * Exposes action administration as static entry points that each take a session token.
 * ReadActionInfoPack and SynchroniseActionInfoPack follow the same steps: build a
 * PermissionsServiceHelper from that token, open its transaction, hand the transaction to
 * ActionStuff for the real work, and commit before the using block disposes the helper. No state
 * is kept between calls, because each call gets its own helper and transaction.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Service
{
	public static class ActionAdmin
	{
		#region API
		/// <summary>
		/// Reads the action info pack for the rule module named by rule_module_identifier inside a
		/// transaction. skip_appsXrules is passed through unchanged to ActionStuff, which decides
		/// what the pack leaves out.
		/// </summary>
		public static ActionInfoPack ReadActionInfoPack(
			string token,
			string rule_module_identifier,
			bool skip_appsXrules
			)
		{
			using (var serviceHelper = new PermissionsServiceHelper(token))
			{
				// The transaction is begun on the helper's Transaction object before the read. If
				// ActionStuff throws, CommitTran is skipped and the using block disposes the
				// helper with the transaction uncommitted.
				serviceHelper.Transaction.BeginTran();

				//START*************************************
				var result = ActionStuff.ReadActionInfoPack(serviceHelper.Transaction, rule_module_identifier, skip_appsXrules);
				//END*************************************

				serviceHelper.Transaction.CommitTran();

				return result;
			}
		}

		public static ICollection<BriveTor.ASM.BusinessLogic.Objects.Action> Actions_Create(
			string token,
			ICollection<BriveTor.ASM.BusinessLogic.Objects.Action> actions
			)
		{
			return null;
		}

		public static void Actions_Delete(
			string token,
			ICollection<int> action_ids
			)
		{
		}

		public static void Actions_Update(
			string token,
			ICollection<BriveTor.ASM.BusinessLogic.Objects.Action> actions
			)
		{
		}

		public static ICollection<BriveTor.ASM.BusinessLogic.Objects.SubAction> SubActions_Create(
			string token,
			int parent_action_id,
			ICollection<BriveTor.ASM.BusinessLogic.Objects.SubAction> subactions
			)
		{
			return null;
		}

		public static void SubActions_Delete(
			string token,
			List<int> subaction_id
			)
		{
		}

		public static ICollection<BriveTor.ASM.BusinessLogic.Objects.ActionComplexity> Complexities_Read(
			string token,
			ICollection<int> complexity_ids
			)
		{
			return null;
		}

		public static ICollection<BriveTor.ASM.BusinessLogic.Objects.ActionComplexity> Complexities_Create(
			string token,
			ICollection<BriveTor.ASM.BusinessLogic.Objects.ActionComplexity> complexity_ids
			)
		{
			return null;
		}

		public static void Complexities_Delete(
			string token,
			ICollection<int> complexity_ids
			)
		{
		}

		public static void Complexities_Update(
			string token,
			ICollection<BriveTor.ASM.BusinessLogic.Objects.ActionComplexity> complexities
			)
		{
		}

		public static void SubActionSuggestions_Create(
			string token,
			ICollection<KeyValuePair<BriveTor.ASM.BusinessLogic.Objects.RuleModuleGroupRuleId, int>> suggestions
			)
		{
		}

		public static void SubActionSuggestions_Delete(
			string token,
			ICollection<KeyValuePair<BriveTor.ASM.BusinessLogic.Objects.RuleModuleGroupRuleId, int>> suggestions
			)
		{
		}

		public static void SetRuleChoice(
			string token,
			ICollection<KeyValuePair<int, int>> choices
			)
		{
		}

		public static void UpdateActionVisibility(
			string token,
			ICollection<ActionVisibility> visibility
			)
		{
		}

		public static void SynchroniseActionVisibility(
			string token,
			ICollection<ActionVisibility> visibility
			)
		{
		}

		public static void DeleteActionVisibility(
			string token,
			int action_id,
			int rule_module_id
			)
		{
		}

		/// <summary>
		/// Writes the supplied pack back for rule_module_id through ActionStuff in one transaction,
		/// so all its changes commit together at CommitTran. delete_actions_not_in_pack is
		/// forwarded as given, and the token goes to ActionStuff as well, alongside the
		/// transaction.
		/// </summary>
		public static void SynchroniseActionInfoPack(
			string token,
			int rule_module_id,
			ActionInfoPack action_info_pack,
			bool delete_actions_not_in_pack
			)
		{
			using (var serviceHelper = new PermissionsServiceHelper(token))
			{
				serviceHelper.Transaction.BeginTran();
				//START*************************************

				ActionStuff.SynchroniseActionInfoPack(serviceHelper.Transaction, rule_module_id, action_info_pack, delete_actions_not_in_pack, token);

				//END*************************************

				serviceHelper.Transaction.CommitTran();
			}
		}

		#endregion API

	}
}
