using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Brivato.Erp.PushIMSetup.Tests
{
    public class InstallTests
    {
        // Written as CheckFramework reads it: Mono's registry keeps "Full" and "Full\" apart.
        private const string FrameworkKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\";
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        public InstallTests()
        {
            // What stubs/framework-record.sh records, in this run's own HKLM.
            using (RegistryKey framework = Registry.LocalMachine.CreateSubKey(FrameworkKey))
            {
                framework.SetValue("Release", 528040);
            }
            using (RegistryKey run = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                run.DeleteValue(M.AppName, false);
            }
        }

        private static string Install(MainForm form, bool boxesChecked)
        {
            string folder = Path.Combine(Ui.Temp, Guid.NewGuid().ToString("N"));
            Ui.Click(Ui.Get<ArrowButton>(form, "aBtnMode"));
            Ui.Get<FolderSelector>(form, "folderBox").SelectedPath = folder;
            if (!boxesChecked)
            {
                Ui.Click(Ui.Get<UCCheckBox>(form, "chkShortCut"));
                Ui.Click(Ui.Get<UCCheckBox>(form, "chkAutoBoot"));
            }
            File.Delete(Shortcut);
            Assert.Empty(Ui.Answering(DialogResult.Cancel, () => Ui.Click(Ui.Get<CefImageButton>(form, "btnInstall"))));
            Ui.WaitFor(() => Ui.Get<CefImageButton>(form, "btnOpen").Visible);
            return folder;
        }

        private static readonly string Shortcut = Path.Combine(Ui.Desktop, M.AppName + ".url");

        [Fact]
        public void InstallUnpacksEveryListedFileExpandsPacksAndAddsShortcutAndLoginStart()
        {
            using (MainForm form = Ui.Start())
            {
                string folder = Install(form, true);

                Assert.False(Ui.Get<CefImageButton>(form, "btnInstall").Visible);
                Assert.Equal("安装成功", Ui.Get<Label>(Ui.Get<InstallProgress>(form, "installProgress"), "lbProgressDesc").Text);
                Assert.True(File.Exists(Path.Combine(folder, "AIO.exe")));
                Assert.Equal("{ \"language\": \"zh-CN\", \"skin\": \"Skin\" }\n", File.ReadAllText(Path.Combine(folder, "Config", "settings.json")));
                Assert.Equal("背景图片占位\n", File.ReadAllText(Path.Combine(folder, "Skin", "images", "background.txt")));
                Assert.True(File.Exists(Path.Combine(folder, "Skin", "skin.json")));
                Assert.False(File.Exists(Path.Combine(folder, "Skin.psrs")));
                Assert.Empty(Directory.GetFiles(folder, "*.deploy", SearchOption.AllDirectories));
                Assert.False(Directory.Exists(Path.Combine(folder, "vcredist")));

                string exe = Path.Combine(folder, "AIO.exe");
                Assert.Contains("URL=" + new Uri(exe).AbsoluteUri, File.ReadAllText(Shortcut));
                Assert.Equal(exe, Registry.GetValue(@"HKEY_CURRENT_USER\" + RunKey, M.AppName, null));
            }
        }

        [Fact]
        public void UncheckedBoxesWriteNeitherShortcutNorLoginStart()
        {
            using (MainForm form = Ui.Start())
            {
                string folder = Install(form, false);

                Assert.True(File.Exists(Path.Combine(folder, "AIO.exe")));
                Assert.False(File.Exists(Shortcut));
                Assert.Null(Registry.GetValue(@"HKEY_CURRENT_USER\" + RunKey, M.AppName, null));
            }
        }

        // No Full key; a Full key without Release (4.0); Release 378758 (4.5.1).
        [Theory]
        [InlineData(-1)]
        [InlineData(0)]
        [InlineData(378758)]
        public void WithoutTheFrameworkOnlyTheDownloadIsOffered(int release)
        {
            Registry.LocalMachine.DeleteSubKeyTree(FrameworkKey);
            if (release >= 0)
            {
                using (RegistryKey framework = Registry.LocalMachine.CreateSubKey(FrameworkKey))
                {
                    if (release > 0)
                    {
                        framework.SetValue("Release", release);
                    }
                }
            }
            using (MainForm form = Ui.Start())
            {
                string folder = Path.Combine(Ui.Temp, "no-framework" + release);
                Ui.Get<FolderSelector>(form, "folderBox").SelectedPath = folder;

                Assert.Equal(new[] { "检测不到.net framework 4.5.2或者更高版本, 是否需要下载安装" },
                    Ui.Answering(DialogResult.Cancel, () => Ui.Click(Ui.Get<CefImageButton>(form, "btnInstall"))));
                Assert.False(Directory.Exists(folder));
                Assert.True(Ui.Get<CefImageButton>(form, "btnInstall").Visible);
            }
        }

        [Fact]
        public void AFailedStepIsReportedAndTheReadyViewReturns()
        {
            using (MainForm form = Ui.Start())
            {
                string folder = Path.Combine(Ui.Temp, Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                // A file stands where the Config folder goes.
                File.WriteAllText(Path.Combine(folder, "Config"), "");
                ArrowButton arrow = Ui.Get<ArrowButton>(form, "aBtnMode");
                Ui.Click(arrow);
                Ui.Get<FolderSelector>(form, "folderBox").SelectedPath = folder;
                CefImageButton install = Ui.Get<CefImageButton>(form, "btnInstall");

                List<string> texts = Ui.Answering(DialogResult.OK, () =>
                {
                    Ui.Click(install);
                    Ui.WaitFor(() => install.Visible);
                });
                Assert.StartsWith("安装失败: ", Assert.Single(texts));
                Assert.Equal(ArrowType.Down, arrow.ArrowDirection);
                Assert.True(File.Exists(Path.Combine(folder, "AIO.exe")));
            }
        }

        [Fact]
        public void OpenStartsTheInstalledProgramInItsFolder()
        {
            using (MainForm form = Ui.Start())
            {
                string folder = Install(form, false);
                Ui.Click(Ui.Get<CefImageButton>(form, "btnOpen"));

                Process aio = null;
                // Mono runs the program as mono-sgen: it is found by its command line.
                string exe = Path.Combine(folder, M.AppExeName + ".exe");
                Ui.WaitFor(() => (aio = Array.Find(Process.GetProcesses(), p => CommandLine(p).Contains(exe))) != null);
                Assert.Equal(folder, Cwd(aio));
                aio.Kill();
                Assert.True(form.IsDisposed);
            }
        }

        private static string CommandLine(Process process)
        {
            try
            {
                return File.ReadAllText("/proc/" + process.Id + "/cmdline");
            }
            catch (IOException)
            {
                return "";
            }
        }

        private static string Cwd(Process process)
        {
            ProcessStartInfo readlink = new ProcessStartInfo("readlink", "/proc/" + process.Id + "/cwd") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(readlink))
            {
                return p.StandardOutput.ReadToEnd().Trim();
            }
        }
    }
}
