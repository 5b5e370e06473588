using System.Drawing;
using System.Runtime.InteropServices;

namespace Brivato.Erp.PushIMSetup
{
    /// <summary>
    /// Native layout of MINMAXINFO sent with WM_GETMINMAXINFO: five pairs of 32-bit values.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct MINMAXINFO
    {
        public Point reserved;
        public Size maxSize;
        public Point maxPosition;
        public Size minTrackSize;
        public Size maxTrackSize;
    }
}
