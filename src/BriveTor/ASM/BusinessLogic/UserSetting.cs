/*
 * Resets the image combinator setting to its default through a settings entity, inside a
 * transaction opened on the helper and committed once the reset returns.
 */
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.Objects;
using System.Web;
using BriveTor.ASM.Common.BusinessLogic;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace BriveTor.ASM.BusinessLogic
{
	public class UserSetting
	{
		public void ResetImageCombinatorToDefault(TokenServiceHelper sh)
		{
			sh.BeginTran();

			prod_product_user_setting entity = new prod_product_user_setting();
			entity.ResetImageCombinatorToDefault(sh.Transaction);

			sh.Transaction.CommitTran();
		}
	}
}
