/*
 * Temporarily replaces a user's selected applications for one selection and puts the previous set
 * back on dispose. Each swap method stores the transaction and user and caches the string the data
 * layer returns. Dispose passes that cached string back through SwapInApps with the same
 * transaction, user and selection id. A swap must run first, or Dispose sends a null transaction
 * and user 0.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.Common.BusinessLogic {
	public class UserSelectedApplications : IDisposable {
		#region private vars
		private int userID = 0;
		private string cachedApps = null;
		private Transaction tran = null;
		private int? _selectionId;
		#endregion

		public UserSelectedApplications(int? selectionId) {
			_selectionId = selectionId;
		}

		public void SwapInApps(Transaction tran, int userID, string stickyAppIDList) {
			this.userID = userID;
			this.tran = tran;
			var ppusa = new prod_product_user_selected_application();
			cachedApps = ppusa.SwapInApps(tran, userID, stickyAppIDList, _selectionId);
		}

		public void SwapInApps(Transaction tran, int userID, List<ApplicationId> applicationIDs) {
			// Sticky ids are joined with commas, so ids 4 and 9 become "4,9", before calling the
			// string overload.
			var ids = string.Join(",", applicationIDs.Select(app_id => app_id.GetSticky()).ToArray());
			SwapInApps(tran, userID, ids);
		}

		public void SwapInAllApps(Transaction tran, int userID) {
			this.userID = userID;
			this.tran = tran;
			var ppusa = new prod_product_user_selected_application();
			cachedApps = ppusa.SwapInApps(tran, userID, _selectionId);
		}

		/// <summary>
		/// Explicit implementation, so the restore runs only through a using block or a cast to
		/// IDisposable.
		/// </summary>
		void IDisposable.Dispose() {
			var ppusa = new prod_product_user_selected_application();
			ppusa.SwapInApps(tran, userID, cachedApps, _selectionId);
		}
	}
}
