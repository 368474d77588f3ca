/*
 * Claims application data whose context equals "App-V:.osd" under an ordinal, case-insensitive
 * comparison, so "app-v:.OSD" matches, while a null context or one with padding does not.
 */
using BriveTor.ASM.DataLayer.EntityLayer;
using System;
using BriveTor.ASM.Common.BusinessLogic;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic
{
    internal class AppVosdFilter : IApplicationDataContextFilter
    {
        public bool HandlesApplicationData(asm_application_data data)
        {
            return String.Compare(data.context, "App-V:.osd", StringComparison.OrdinalIgnoreCase) == 0;
        }

        public void HandleApplicationData(ApplicationId application_id, asm_application_data data)
        {
        }
    }
}
