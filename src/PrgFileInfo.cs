namespace Brivato.Erp.PushIMSetup
{
    /// <summary>
    /// One entry of ProgramFileList.dat. FilePath is relative to the install folder and uses
    /// backslashes.
    /// </summary>
    public class PrgFileInfo
    {
        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 文件版本
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 文件大小
        /// </summary>
        public long Size { get; set; }


        /// <summary>
        /// 文件Hash
        /// </summary>
        public string Hash { get; set; }
    }
}
