using System;
using System.Runtime.InteropServices;

namespace priberel.DigitalSignage.Controls
{
    /// <summary>
    /// Draws the image of a dragged tree or list item with the comctl32 image list drag calls.
    /// Where comctl32 is missing, the drag goes on without an image.
    /// </summary>
    public class DragHelper
    {
        [DllImport("comctl32.dll", EntryPoint = "ImageList_BeginDrag")]
        private static extern bool NativeBeginDrag(IntPtr himlTrack, int iTrack, int dxHotspot, int dyHotspot);

        [DllImport("comctl32.dll", EntryPoint = "ImageList_DragMove")]
        private static extern bool NativeDragMove(int x, int y);

        [DllImport("comctl32.dll", EntryPoint = "ImageList_EndDrag")]
        private static extern void NativeEndDrag();

        [DllImport("comctl32.dll", EntryPoint = "ImageList_DragEnter")]
        private static extern bool NativeDragEnter(IntPtr hwndLock, int x, int y);

        [DllImport("comctl32.dll", EntryPoint = "ImageList_DragLeave")]
        private static extern bool NativeDragLeave(IntPtr hwndLock);

        [DllImport("comctl32.dll", EntryPoint = "ImageList_DragShowNolock")]
        private static extern bool NativeDragShowNolock(bool fShow);

        private static bool available = true;

        /// <summary>
        /// Starts dragging image iTrack of the image list, held at the hotspot. True when the drag
        /// may go on (also when there is no comctl32 to draw the image).
        /// </summary>
        public static bool ImageList_BeginDrag(IntPtr himlTrack, int iTrack, int dxHotspot, int dyHotspot)
        {
            if (!available)
                return true;
            try
            {
                return NativeBeginDrag(himlTrack, iTrack, dxHotspot, dyHotspot);
            }
            catch (DllNotFoundException)
            {
                available = false;
            }
            catch (EntryPointNotFoundException)
            {
                available = false;
            }
            return true;
        }

        /// <summary>
        /// Moves the drag image to the position, relative to the window locked by DragEnter.
        /// </summary>
        public static void ImageList_DragMove(int x, int y)
        {
            if (!available)
                return;
            try
            {
                NativeDragMove(x, y);
            }
            catch (DllNotFoundException)
            {
                available = false;
            }
            catch (EntryPointNotFoundException)
            {
                available = false;
            }
        }

        public static void ImageList_EndDrag()
        {
            if (!available)
                return;
            try
            {
                NativeEndDrag();
            }
            catch (DllNotFoundException)
            {
                available = false;
            }
            catch (EntryPointNotFoundException)
            {
                available = false;
            }
        }

        /// <summary>
        /// Locks the window for updates and shows the drag image at the position in it.
        /// </summary>
        public static void ImageList_DragEnter(IntPtr hwndLock, int x, int y)
        {
            if (!available)
                return;
            try
            {
                NativeDragEnter(hwndLock, x, y);
            }
            catch (DllNotFoundException)
            {
                available = false;
            }
            catch (EntryPointNotFoundException)
            {
                available = false;
            }
        }

        /// <summary>
        /// Hides the drag image and unlocks the window.
        /// </summary>
        public static void ImageList_DragLeave(IntPtr hwndLock)
        {
            if (!available)
                return;
            try
            {
                NativeDragLeave(hwndLock);
            }
            catch (DllNotFoundException)
            {
                available = false;
            }
            catch (EntryPointNotFoundException)
            {
                available = false;
            }
        }

        /// <summary>
        /// Shows or hides the drag image without unlocking the window, e.g. while it scrolls.
        /// </summary>
        public static void ImageList_DragShowNolock(bool show)
        {
            if (!available)
                return;
            try
            {
                NativeDragShowNolock(show);
            }
            catch (DllNotFoundException)
            {
                available = false;
            }
            catch (EntryPointNotFoundException)
            {
                available = false;
            }
        }
    }
}
