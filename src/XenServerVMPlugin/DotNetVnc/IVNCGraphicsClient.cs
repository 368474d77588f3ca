/*
 * Declares the callbacks a VNC graphics target must supply: identity (VmName, UUID), bell,
 * clipboard text, desktop resizing, rectangle copy, fill and image drawing, cursor changes and
 * frame-buffer update notification.
 */
using System.Drawing;

namespace DotNetVnc
{
    public interface IVNCGraphicsClient
    {
        string VmName { get; }

        string UUID { get; }

        void ClientBell();

        /// <summary>
        /// Besides the x, y, width and height rectangle, takes a separate dx, dy coordinate pair.
        /// </summary>
        void ClientCopyRectangle(int x, int y, int width, int height, int dx, int dy);

        void ClientCutText(string text);

        void ClientDesktopSize(int width, int height);

        void ClientDrawImage(Bitmap image, int x, int y, int width, int height);

        void ClientFillRectangle(int x, int y, int width, int height, Color color);

        void ClientFrameBufferUpdate();

        void ClientSetCursor(Bitmap image, int x, int y, int width, int height);
    }
}
