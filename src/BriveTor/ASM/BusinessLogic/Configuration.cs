using System;
using BriveTor.ASM.Common.BusinessLogic;
using DEL = BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic
{
	// The server's settings read from its database once it is first reached (ServiceHelper).
	public static class Configuration
	{
		// prod_product.product_id of LanroNia, stamped on the tasks the server queues.
		public static int ASM_PRODUCT_ID = Int32.MaxValue;

		/// <summary>
		/// The library must be set up before the product lookup. Until this runs, ASM_PRODUCT_ID
		/// stays Int32.MaxValue.
		/// </summary>
		public static void Initialise(Transaction transaction)
		{
			DEL.Library.Initialise(transaction.DBL_Transaction);
			ASM_PRODUCT_ID = DEL.prod_product.ASM(transaction.DBL_Transaction);
		}
	}
}
