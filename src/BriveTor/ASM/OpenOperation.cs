/*
 * Enumerates three open operations valued 0 to 2: open, open in a tab, open in a window.
 */
namespace BriveTor.ASM
{
    public enum OpenOperation
    {
        OPEN = 0,
        OPEN_TAB = 1,
        OPEN_WINDOW = 2
    }
}
