/*
 * Wraps a prod_component entity loaded by id, with private helpers that look up component ids of
 * the ASM product, and a static Identifier taken from the ServerConfiguration singleton.
 */
using System;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic
{
    public class ProductComponent : BriveTor.ASM.Common.BusinessLogic.Entity<prod_component>
	{
        /// <summary>
        /// Each helper looks up the ASM product again on every call before asking for the
        /// component.
        /// </summary>
        private static int InstallerComponent(Transaction tr) { return prod_component.InstallerComponent(tr, prod_product.ASM(tr)); }
        private static int BOLComponent(Transaction tr){ return prod_component.BOLComponent(tr, prod_product.ASM(tr)); }
        private static int GUIComponent(Transaction tr){ return prod_component.GUIComponent(tr, prod_product.ASM(tr)); }
		public ProductComponent(Transaction tr, int component_id):base(tr, component_id){}
        public static String Identifier
        {
            get
            {
                // A null InstanceIdentifier becomes an empty string.
                return Singleton<ServerConfiguration>.Instance.InstanceIdentifier == null ? @"" : Singleton<ServerConfiguration>.Instance.InstanceIdentifier;
            }
        }
	}
}
