/*
 * Collects the applications whose rows are ticked in the application grid, descending recursively
 * through child bands. All the public methods share GetSelectedApplicationsEx, which appends to
 * one list passed down the recursion and records each matching row's Index alongside it. They
 * differ only in returning ids, Application objects or a count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.WebServices;
using Infragistics.Win.UltraWinGrid;

namespace BriveTor.ASM.Common
{
	public static class UltraApplicationHelper
	{
		/// <summary>
		/// The returned ids and indeces stay in step, so the id at position i came from the row
		/// whose Index is indeces[i].
		/// </summary>
		public static List<int> GetSelectedApplications(BriveTor.ASM.Applications.Controls.UltraApplicationList ultralist1, out List<int> indeces)
		{
			indeces = new List<int>();
			var goodapp = new List<int>();
			var apps = GetSelectedApplicationsEx(ultralist1, null, new List<Application>(), ref indeces);
			foreach (var a in apps)
				goodapp.Add(a.Id);

			return goodapp;
		}

        public static List<Application> GetSelectedApplications(BriveTor.ASM.Applications.Controls.UltraApplicationList ultralist1)
        {
            List<int> indeces = new List<int>();
            var apps = GetSelectedApplicationsEx(ultralist1, null, new List<Application>(), ref indeces);
            return apps;
        }

        /// <summary>
        /// A row counts only when its Selected cell is non-null and true, its Application cell is
        /// non-null and no filter hides it. The (bool) cast throws if Selected holds some other
        /// type.
        /// </summary>
        private static void AddRowApplicationToList(UltraGridRow row, List<Application> applist, ref List<int> indeces)
        {
            Object value = null;
            value = row.Cells["Selected"].Value;
            if (value != null)
            {
                var rapp = row.Cells["Application"].Value;
                if ((bool)value && rapp != null && !row.IsFilteredOut)
                {
                    applist.Add((Application)rapp);
                    indeces.Add(row.Index);
                }
            }
        }
        /// <summary>
        /// A null parentrow starts the walk at the top-level rows. A row with non-null ChildBands
        /// is descended into rather than checked itself, so it contributes only through its child
        /// rows.
        /// </summary>
        private static List<Application> GetSelectedApplicationsEx(BriveTor.ASM.Applications.Controls.UltraApplicationList ultralist, UltraGridRow parentrow, List<Application> parentlist, ref List<int> indeces)
		{
            // applist is the caller's list, and recursive calls append to it and return the same
            // instance, so the reassignments keep one shared list.
            List<Application> applist = parentlist;
			if (parentrow != null)
			{
				if (parentrow.ChildBands != null)
				{
					foreach (UltraGridChildBand bnd in parentrow.ChildBands)
						foreach (UltraGridRow row in bnd.Rows)
							if (row.ChildBands != null)
								applist = GetSelectedApplicationsEx(ultralist, row, applist, ref indeces);
							else
								AddRowApplicationToList(row, applist, ref indeces);
				}
				else
				{
                    AddRowApplicationToList(parentrow, applist, ref indeces);
				}
			}
			else
			{
				foreach (UltraGridRow row in ultralist.ultraGridApplications.Rows)
					if (row.ChildBands != null)
						applist = GetSelectedApplicationsEx(ultralist, row, applist, ref indeces);
					else
						AddRowApplicationToList(row, applist, ref indeces);

			}
			return applist;
		}

		/// <summary>
		/// Iterate through all the rows to get the number of selected applicaitons
		/// </summary>
		/// <param name="ultralist1"></param>
		/// <returns></returns>
		public static int GetSelectedApplicationCount(BriveTor.ASM.Applications.Controls.UltraApplicationList ultralist1)
		{
			// The whole list is built just to take its Count.
			List<int> ret = new List<int>();
			var apps = GetSelectedApplicationsEx(ultralist1, null, new List<Application>(), ref ret);
			return apps.Count;
		}
	}
}
