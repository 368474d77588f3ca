/*
 * Declares an internal Site class whose only member is an empty constructor.
 */
using static BriveTor.ASM.Common.BusinessLogic.Transaction;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.DataLayer.StoredProcedure;


namespace BriveTor.ASM.BusinessLogic.Service
{
	internal class Site
	{
		public Site()
		{

		}

	}
}
