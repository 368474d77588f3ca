/*
 * Extends msi_registry with a query that loads a fingerprint table for one application.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.DataSets;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	public partial class msi_registry
	{
		public static DataTable SelectRegistryFingerprint(Transaction tran, int app_id)
		{
			string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.msi_registry.fingerprint.sql");
			// Every {APPLICATION_ID} placeholder in the resource text becomes the decimal id.
			sql = sql.Replace("{APPLICATION_ID}", app_id.ToString());
			return QueryTable(tran, sql);
		}
	}
}
