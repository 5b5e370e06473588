using System;
using System.Runtime.InteropServices;

namespace Brivato.Erp.PushIMSetup
{
    /// <summary>
    /// user32.dll and dwmapi.dll imports that BaseForm calls, and the packing of LParam.
    /// </summary>
    internal static class Win32Api
    {
        /// <summary>
        /// WM_NCHITTEST results for the window's edges and corners.
        /// </summary>
        public enum HitTest
        {
            HTLEFT = 10,
            HTRIGHT = 11,
            HTTOP = 12,
            HTTOPLEFT = 13,
            HTTOPRIGHT = 14,
            HTBOTTOM = 15,
            HTBOTTOMLEFT = 16,
            HTBOTTOMRIGHT = 17,
        }

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("dwmapi.dll")]
        public static extern int DwmIsCompositionEnabled(ref int pfEnabled);

        [DllImport("dwmapi.dll")]
        public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

        [DllImport("dwmapi.dll")]
        public static extern int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS pMarInset);

        /// <summary>
        /// Signed, so a point left of or above the primary screen stays negative.
        /// </summary>
        public static int LoWord(IntPtr value)
        {
            return (short)((long)value & 0xFFFF);
        }

        public static int HiWord(IntPtr value)
        {
            return (short)(((long)value >> 16) & 0xFFFF);
        }
    }
}
