using System.Linq;
using System.Collections.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.Common.BusinessLogic {
	public class UserSelectedApplicationsHelper {
		public static void AppendtoAppList(Transaction tran, int userID, List<ApplicationId> applicationIDs) {
			var ids = string.Join(",", applicationIDs.Select(app_id => app_id.GetSticky()).ToArray());
			var ppusa = new prod_product_user_selected_application();
			// Passes no selection id, unlike SetSelection, which targets the PK of a named
			// selection.
			ppusa.AppendSelectedApps(tran, userID, ids, null);
		}

		public static void OverwritetoAppList(Transaction tran, int userID, List<ApplicationId> applicationIDs) {
			var ids = string.Join(",", applicationIDs.Select(appID => appID.GetSticky()).ToArray());
			var ppusa = new prod_product_user_selected_application();
			// Same call shape as AppendtoAppList but overwrites instead of appending, again with
			// no selection id.
			ppusa.OverwriteSelectedApps(tran, userID, ids, null);
		}

		public static int AllApplicationCount(Transaction tran, string moduleIdentifier) {
			var ppusa = new prod_product_user_selected_application();
			return ppusa.AllAppCount(tran, moduleIdentifier);
		}

		/// <summary>
		/// A null selectionId is passed through unchanged to SelectedAppCount.
		/// </summary>
		public static int SelectedApplicationCount(Transaction tran, int userID, string moduleIdentifier, int? selectionId = null) {
			var ppusa = new prod_product_user_selected_application();
			return ppusa.SelectedAppCount(tran, userID, moduleIdentifier, selectionId);
		}

		/// <summary>
		/// Gets the predefined DefaultSelection
		/// </summary>
		public static int GetDefaultSelection(Transaction tran) {
			var ppusa = new prod_product_user_selection();
			// Looks the default selection up by the enum member's name, so renaming
			// Selection.Default changes which row is found.
			return ppusa.GetSelectionByName(tran, Selection.Default.ToString()).prod_product_user_selection_id;
		}

		/// <summary>
		/// Gets all the applications that are part of a selection
		/// </summary>
		public static List<ApplicationId> GetSelection(Transaction tran, int userID, Selection selection) {
			return GetSelection(tran, userID, selection.ToString());
		}

		/// <summary>
		/// Gets all the applications that are part of a selection
		/// </summary>
		public static List<ApplicationId> GetSelection(Transaction tran, int userID, string selectionName) {
			var ppusa = new prod_product_user_selection().GetSelectionByName(tran, selectionName);
			var applications = new prod_product_user_selected_application().LookupWhere(tran,
				 ClauseBuilder.MakeClause<prod_product_user_selected_application>(a => a.selection_id == ppusa.prod_product_user_selection_id && a.user_id == userID));
			// Applications whose transient form is INVALID are dropped, so the list can be shorter
			// than the stored rows.
			var appIDs = ApplicationId.BuildListFromSticky(tran, applications.Select(a => a.application_id).ToList()).Where(a => a.GetTransient(tran) != TransientApplicationId.INVALID);
			return appIDs.ToList();
		}

		/// <summary>
		/// Inserts or updates a selection with the given applications
		/// </summary>
		/// <returns>the PK of the requested selection</returns>
		public static int SetSelection(Transaction tran, int userID, Selection selection, List<ApplicationId> applciations) {
			return SetSelection(tran, userID, selection.ToString(), applciations);
		}

		/// <summary>
		/// Inserts or updates a selection with the given applications
		/// </summary>
		/// <returns>the PK of the requested selection</returns>
		public static int SetSelection(Transaction tran, int userID, string selectionName, List<ApplicationId> applciations) {
			var ppusa = new prod_product_user_selection().GetSelectionByName(tran, selectionName);
			// Sticky forms are comma-joined, e.g. sticky forms 4 and 9 give "4,9".
			var ids = string.Join(",", applciations.Select(a => a.GetSticky(tran)).ToArray());

			var ppusa2 = new prod_product_user_selected_application();
			// The overwrite is scoped to this user and this selection's PK.
			ppusa2.OverwriteSelectedApps(tran, userID, ids, ppusa.prod_product_user_selection_id);

			return ppusa.prod_product_user_selection_id;
		}

		/// <summary>
		/// Deletes all the applications of a selection
		/// </summary>
		public static bool DeleteSelection(Transaction tran, int userID, Selection selection) {
			return DeleteSelection(tran, userID, selection.ToString());
		}

		/// <summary>
		/// Deletes all the applications of a selection
		/// </summary>
		public static bool DeleteSelection(Transaction tran, int userID, string selectionName) {
			var ppusa = new prod_product_user_selection().GetSelectionByName(tran, selectionName);

			//whilst the DB schema would take of this with cascade deletes, we are trying to avoid doing that
			var ppusaApplications = new prod_product_user_selected_application().LookupWhere(tran,
				ClauseBuilder.MakeClause<prod_product_user_selected_application>(a => a.selection_id == ppusa.prod_product_user_selection_id && a.user_id == userID));
			foreach (var app in ppusaApplications) {
				app.Delete(tran);
			}
			// Returns true whenever the loop completes, even if the user had no rows in the
			// selection.
			return true;
		}
	}
}
