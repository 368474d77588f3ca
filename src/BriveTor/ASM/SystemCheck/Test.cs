/*
 * Declares an internal class whose only constructor does nothing.
 */
namespace BriveTor.ASM.SystemCheck
{
    class Test
    {
        public Test()
        {
            ;
        }
    }
}
