/*
 * Entry point that opts into DPI awareness on Windows Vista or later, stores the scale relative to
 * 96 DPI in M.DPIScale, and runs MainForm.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Brivato.Erp.PushIMSetup
{
    static class Program
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetProcessDPIAware();
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (System.Environment.OSVersion.Version.Major >= 6) // Windows Vista or higher
            {
                SetProcessDPIAware();
            }
            // At 144 DPI this gives 1.5 on that axis.
            M.DPIScale = new DPIScale { X = HdpiHelper.DpiX / 96f, Y = HdpiHelper.DpiY / 96f };

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }

}
