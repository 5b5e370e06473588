using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Brivato.Erp.PushIMSetup
{
    /// <summary>
    /// Expands a .psrs resource pack. A pack is a ustar tar archive compressed with gzip (what
    /// `tar --format=ustar -czf X.psrs -C folder .` writes): 512-byte headers, each followed by
    /// the file's bytes padded to 512. A header holds the relative path ('/' between folders) in
    /// prefix + name, the size in octal and the type: '0' (or NUL) a file, '5' a folder; entries of
    /// other types are skipped. Two zero blocks, or the end of the data, close the archive.
    /// </summary>
    public static class GZip
    {
        private const int Block = 512;

        public static void Decompress(string sourceFolder, string targetFolder, string fileName)
        {
            byte[] tar;
            using (FileStream file = File.OpenRead(Path.Combine(sourceFolder, fileName)))
            using (GZipStream gzip = new GZipStream(file, CompressionMode.Decompress))
            using (MemoryStream ms = new MemoryStream())
            {
                gzip.CopyTo(ms);
                tar = ms.ToArray();
            }

            Directory.CreateDirectory(targetFolder);
            int offset = 0;
            while (offset + Block <= tar.Length && tar[offset] != 0)
            {
                string name = ReadText(tar, offset, 100);
                string prefix = ReadText(tar, offset + 345, 155);
                if (prefix.Length > 0)
                {
                    name = prefix + "/" + name;
                }
                int size = Convert.ToInt32(ReadText(tar, offset + 124, 12).Trim(), 8);
                char type = (char)tar[offset + 156];
                offset += Block;
                if (offset + size > tar.Length)
                {
                    throw new InvalidDataException("资源包已损坏: " + fileName);
                }

                string target = Path.Combine(targetFolder, name);
                if (type == '5')
                {
                    Directory.CreateDirectory(target);
                }
                else if (type == '0' || type == '\0')
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    using (FileStream output = File.Create(target))
                    {
                        output.Write(tar, offset, size);
                    }
                }
                offset += (size + Block - 1) / Block * Block;
            }
        }

        /// <summary>
        /// A NUL-terminated UTF-8 field of the header.
        /// </summary>
        private static string ReadText(byte[] tar, int offset, int length)
        {
            int end = Array.IndexOf(tar, (byte)0, offset, length);
            return Encoding.UTF8.GetString(tar, offset, (end < 0 ? offset + length : end) - offset);
        }
    }
}
