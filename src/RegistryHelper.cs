using Microsoft.Win32;

namespace Brivato.Erp.PushIMSetup
{
    public static class RegistryHelper
    {
        /// <summary>
        /// Starts the program at login: the path goes under HKCU's Run key, named M.AppName.
        /// </summary>
        public static void RegistBootupToStart(string path)
        {
            using (RegistryKey run = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
            {
                run.SetValue(M.AppName, path);
            }
        }
    }
}
