using System.Linq;
using System.Collections.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.Common.BusinessLogic {
	public class ApplicationsHelper {
		/// <summary>
		/// Inserts or updates a selection with the given applications
		/// </summary>
		/// <param name="transaction">the database transaction</param>
		/// <param name="selectionName">the name of the selection</param>
		/// <param name="applicationIds">the list of applications</param>
		/// <returns>the PK of the requested selection</returns>
		public static int SetSelection(Transaction transaction, string selectionName, List<ApplicationId> applicationIds) {
			// The selection is resolved by name first because its PK is both the target of the
			// overwrite and the return value.
			var productSelection = new prod_product_selection().GetSelectionByName(transaction, selectionName);
			// Each application is reduced to its sticky form and comma-joined, e.g. two
			// applications with sticky forms 4 and 9 become "4,9".
			var applicationIdsString = string.Join(",", applicationIds.Select(a => a.GetSticky(transaction)).ToArray());

			var ppsa = new prod_product_selected_application();
			ppsa.OverwriteSelectedApps(transaction, applicationIdsString, productSelection.prod_product_selection_id);

			return productSelection.prod_product_selection_id;
		}

		/// <summary>
		/// Inserts or updates a selection with the given applications
		/// </summary>
		/// <param name="transaction">the database transaction</param>
		/// <param name="selection">the selection name (as an enum)</param>
		/// <param name="applicationIds">the list of applications</param>
		/// <returns>the PK of the requested selection</returns>
		public static int SetSelection(Transaction transaction, Selection selection, List<ApplicationId> applicationIds) {
			// The enum member's name is the stored selection name, so renaming a member addresses
			// a different selection.
			return SetSelection(transaction, selection.ToString(), applicationIds);
		}

		/// <summary>
		/// Gets all the applications that are part of a selection
		/// </summary>
		/// <param name="transaction">the database transaction</param>
		/// <param name="selectionName">the name of the selection</param>
		/// <returns>a list of applications</returns>
		public static List<ApplicationId> GetSelection(Transaction transaction, string selectionName) {
			var productSelection = new prod_product_selection().GetSelectionByName(transaction, selectionName);
			var applications = new prod_product_selected_application().LookupWhere(transaction,
				 ClauseBuilder.MakeClause<prod_product_selected_application>(a => a.selection_id == productSelection.prod_product_selection_id));
			// Stored sticky ids are mapped back and any whose transient form is INVALID are
			// dropped, so the result can be shorter than the stored rows.
			var appIDs = ApplicationId.BuildListFromSticky(transaction, applications.Select(a => a.application_id).ToList()).Where(a => a.GetTransient(transaction) != TransientApplicationId.INVALID);
			return appIDs.ToList();
		}

		/// <summary>
		/// Gets all the applications that are part of a selection
		/// </summary>
		/// <param name="transaction">the database transaction</param>
		/// <param name="selection">the selection name (as an enum)</param>
		/// <returns>a list of applications</returns>
		public static List<ApplicationId> GetSelection(Transaction transaction, Selection selection) {
			return GetSelection(transaction, selection.ToString());
		}

		/// <summary>
		/// Deletes all the applications of a selection
		/// </summary>
		/// <param name="transaction">the database transaction</param>
		/// <param name="selectionName">the selection name to delete</param>
		/// <returns>if delete was a success</returns>
		public static bool DeleteSelection(Transaction transaction, string selectionName) {
			var productSelection = new prod_product_selection().GetSelectionByName(transaction, selectionName);

			//whilst the DB schema would take of this with cascade deletes, we are trying to avoid doing that
			var ppusaApplications = new prod_product_selected_application().LookupWhere(transaction,
				ClauseBuilder.MakeClause<prod_product_selected_application>(a => a.selection_id == productSelection.prod_product_selection_id));
			// Only the selected-application rows are removed one by one; the selection row itself
			// is left in place.
			foreach (var app in ppusaApplications) {
				app.Delete(transaction);
			}
			// Returns true whenever the loop completes, including when the selection held no
			// applications.
			return true;
		}

		/// <summary>
		/// Deletes all the applications of a selection
		/// </summary>
		/// <param name="transaction">the database transaction</param>
		/// <param name="selection">the selection name (as an enum)</param>
		/// <returns>if delete was a success</returns>
		public static bool DeleteSelection(Transaction transaction, Selection selection) {
			return DeleteSelection(transaction, selection.ToString());
		}
	}
}
