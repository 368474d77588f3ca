/*
 * Contract for objects that give a name and description, plus internal versions of both, each for
 * a given culture.
 */
using System.Globalization;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public interface IAmDescribable
    {
	    string Name(CultureInfo culture);
	    string Description(CultureInfo culture);
	    string InternalName(CultureInfo culture);
	    string InternalDescription(CultureInfo culture);
    }
}
