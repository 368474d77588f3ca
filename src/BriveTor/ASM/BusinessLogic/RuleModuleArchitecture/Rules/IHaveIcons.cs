/*
 * Contract for objects that supply micro, large and group micro icons as byte arrays per culture.
 */
using System;
using System.Globalization;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public interface IHaveIcons
    {
	    Byte[] MicroIcon(CultureInfo culture);
	    Byte[] LargeIcon(CultureInfo culture);
        Byte[] GroupMicroIcon(CultureInfo culture);
    }
}
