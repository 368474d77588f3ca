using System;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// What the attach extra data task works on: the queued AttachExtraDataParams and the application they go to.
    /// </summary>
    [Serializable]
    public class AttachExtraDataTaskParams : AttachExtraDataParams
    {
        /// <summary>
        /// Serialized with the inherited params, so ApplicationId must be serializable too.
        /// </summary>
        public ApplicationId app_id;
    }
}
