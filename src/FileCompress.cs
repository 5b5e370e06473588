using System.IO;
using System.IO.Compression;

namespace Brivato.Erp.PushIMSetup
{
    /// <summary>
    /// Reads the payload archive, a zip whose entry names use '/' between folders.
    /// </summary>
    public static class FileCompress
    {
        /// <summary>
        /// Returns the bytes of the entry at path, as ProgramFileList.dat writes it (backslashes).
        /// </summary>
        public static byte[] GetFile(byte[] archive, string path)
        {
            using (ZipArchive zip = new ZipArchive(new MemoryStream(archive), ZipArchiveMode.Read))
            {
                ZipArchiveEntry entry = zip.GetEntry(path.Replace('\\', '/'));
                if (entry == null)
                {
                    throw new FileNotFoundException("安装包中没有此文件", path);
                }
                using (Stream stream = entry.Open())
                using (MemoryStream ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }
    }
}
