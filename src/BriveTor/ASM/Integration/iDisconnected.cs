/*
 * Enumerates two disconnected actions: exporting the tool and importing data.
 */
namespace BriveTor.ASM.Integration
{
    public enum DisconnectedActions
    {
        ExportTool,
        ImportData
    }
}
