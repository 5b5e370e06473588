namespace Brivato.Erp.PushIMSetup
{
    /// <summary>
    /// Names of the installed program and the DPI scale that Program.Main measures at start.
    /// </summary>
    public static class M
    {
        /// <summary>
        /// 程序文件名, without ".exe"
        /// </summary>
        public const string AppExeName = "AIO";

        /// <summary>
        /// 快捷方式和开机启动的名称
        /// </summary>
        public const string AppName = "AIO";

        /// <summary>
        /// 窗口标题里的程序名称
        /// </summary>
        public const string AppNameDesc = "Brivato AIO";

        public static DPIScale DPIScale { get; set; }
    }
}
