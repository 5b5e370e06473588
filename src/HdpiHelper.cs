using System;
using System.Drawing;

namespace Brivato.Erp.PushIMSetup
{
    /// <summary>
    /// Reads the screen's DPI and scales sizes laid out at 96 DPI by M.DPIScale.
    /// </summary>
    public static class HdpiHelper
    {
        public static float DpiX
        {
            get
            {
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return g.DpiX;
                }
            }
        }

        public static float DpiY
        {
            get
            {
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return g.DpiY;
                }
            }
        }

        public static int GetWidth(int width)
        {
            return (int)(width * M.DPIScale.X);
        }

        public static int GetHeight(int height)
        {
            return (int)(height * M.DPIScale.Y);
        }
    }
}
