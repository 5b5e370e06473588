using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using Brivato.Erp.PushIMSetup.Properties;
using Xunit;

namespace Brivato.Erp.PushIMSetup.Tests
{
    public class PackTests
    {
        [Fact]
        public void GetFileFindsSubfolderEntriesByBackslashPathAndRefusesMissingOnes()
        {
            byte[] file = FileCompress.GetFile(Resources.main, @"Config\settings.json.deploy");
            Assert.Equal("{ \"language\": \"zh-CN\", \"skin\": \"Skin\" }\n", Encoding.UTF8.GetString(file));

            Assert.Throws<FileNotFoundException>(() => FileCompress.GetFile(Resources.main, @"Config\missing.deploy"));
        }

        [Fact]
        public void DecompressKeepsLongPathsFromTheHeaderPrefix()
        {
            string source = Directory.CreateDirectory(Path.Combine(Ui.Temp, "long-source")).FullName;
            string folder = Path.Combine(source, new string('d', 60), new string('e', 60));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "file.txt"), "内容");
            Process.Start("tar", "--format=ustar -czf " + Path.Combine(Ui.Temp, "long.psrs") + " -C " + source + " .").WaitForExit();

            string target = Path.Combine(Ui.Temp, "long");
            GZip.Decompress(Ui.Temp, target, "long.psrs");

            Assert.Equal("内容", File.ReadAllText(Path.Combine(target, new string('d', 60), new string('e', 60), "file.txt")));
        }

        [Fact]
        public void DecompressRefusesATruncatedPack()
        {
            byte[] tar;
            using (GZipStream gzip = new GZipStream(new MemoryStream(FileCompress.GetFile(Resources.main, "Skin.psrs.deploy")), CompressionMode.Decompress))
            using (MemoryStream ms = new MemoryStream())
            {
                gzip.CopyTo(ms);
                tar = ms.ToArray();
            }
            // Keeps the first entry with a file size (./images/background.txt's header) and
            // drops its data.
            string pack = Path.Combine(Ui.Temp, "cut.psrs");
            using (GZipStream gzip = new GZipStream(File.Create(pack), CompressionMode.Compress))
            {
                int header = Encoding.ASCII.GetString(tar).IndexOf("./images/background.txt");
                gzip.Write(tar, 0, header + 512);
            }

            Assert.Throws<InvalidDataException>(() => GZip.Decompress(Ui.Temp, Path.Combine(Ui.Temp, "cut"), "cut.psrs"));
        }
    }
}
