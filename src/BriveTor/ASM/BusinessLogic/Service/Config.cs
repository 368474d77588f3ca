/*
 * Lists the identifiers of the configured databases by projecting each DBConfig from the
 * DBConfigurations singleton onto its Identifier, keeping their order.
 */
#region

using System.Collections.Generic;
using BriveTor.ASM.Common;

#endregion

namespace BriveTor.ASM.BusinessLogic.Service
{
    public static class Config
    {
        #region API

        public static List<string> GetDBIdentifiers()
        {
            List<DBConfig> dbConfigs = Singleton<DBConfigurations>.Instance.ConvertToDBConfigs();

            var dbIdentifiers = new List<string>(dbConfigs.ConvertAll<string> (cfg => cfg.Identifier));

            return dbIdentifiers;
        }

        #endregion API
    }
}
