/*
 * Contract that turns one request message in bytes into a reply in bytes.
 */
namespace BriveTor.LanroNia.VMManagement {
    public interface IHandleMessages {
        byte[] HandleMessage(byte[] msg);
    }
}
