using System;
using System.IO;
using System.Windows.Forms;

namespace Brivato.Erp.PushIMSetup
{
    public static class Helper
    {
        public static void ShowInfo(IWin32Window owner, string title, string text)
        {
            MessageBox.Show(owner, text, title);
        }

        /// <summary>
        /// Asks with OK and Cancel, and returns the answer.
        /// </summary>
        public static DialogResult ShowPrompt(IWin32Window owner, string title, string text)
        {
            return MessageBox.Show(owner, text, title, MessageBoxButtons.OKCancel);
        }

        /// <summary>
        /// Writes name.url into the desktop folder, an internet shortcut to the target file. The
        /// icon is the target's own unless iconPath names another.
        /// </summary>
        public static void CreateDesktopShortcut(string name, string targetPath, string iconPath)
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            Directory.CreateDirectory(desktop);
            File.WriteAllText(Path.Combine(desktop, name + ".url"), string.Format(
                "[InternetShortcut]\r\nURL={0}\r\nIconIndex=0\r\nIconFile={1}\r\n",
                new Uri(targetPath).AbsoluteUri, string.IsNullOrEmpty(iconPath) ? targetPath : iconPath));
        }
    }
}
