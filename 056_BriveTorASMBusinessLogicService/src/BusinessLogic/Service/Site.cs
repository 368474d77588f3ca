using BriveTor.ASM.Common.BusinessLogic.MetaType;
using BriveTor.ASM.Common.BusinessLogic.Transaction;
using BriveTor.ASM.Common.Entities;
using BriveTor.ASM.Common.Cache.Objects;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.Cache;
using BriveTor.ASM.Common.BusinessLogic.Objects;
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
