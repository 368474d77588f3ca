/*
 * Gets a product selection by exact name, creating it when none exists. The first LookupWhere
 * match is returned; otherwise a new row with only the name set is created and read back with
 * Lookup, whose Single call throws unless exactly one row matches.
 */
using System;
using System.Linq;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    public partial class prod_product_selection
    {
        public prod_product_selection GetSelectionByName(Transaction tran, string selectionName)
        {
            prod_product_selection[] selections = this.LookupWhere(tran, ClauseBuilder.MakeClause<prod_product_selection>(s => s.name == (selectionName)));
            if (selections.Any())
            {
                return selections.First();
            }
            else
            {
                prod_product_selection newProdSelect = new prod_product_selection();
                newProdSelect.name = selectionName;
                newProdSelect.Create(tran);
                return newProdSelect.Lookup(tran).Single();
            }
        }
    }
}
