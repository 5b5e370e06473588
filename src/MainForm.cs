/*
 * Drives an installer window that copies a program bundled in this executable's resources into a
 * chosen folder. The install button checks the path and the .NET version on the UI thread, then
 * queues Install on a ThreadPool thread. Install runs three steps in order: BeforeInstall stops
 * running copies and runs the bundled vcredist installer unless a listed registry key is found,
 * DoInstall unpacks the files and then expands .psrs archives, and AfterInstall adds the shortcut
 * and autostart entry. Progress goes to installProgress, and view changes go through
 * SetInstallView, whose currentStatus decides which controls show and which banner OnPaint draws.
 * While a run is in progress a lock counter is raised, so closing the window asks for
 * confirmation.
 */
using Brivato.Erp.PushIMSetup.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Microsoft.Win32;
namespace Brivato.Erp.PushIMSetup
{
    public class MainForm : BaseForm
    {
        /// <summary>
        /// The three stages of one install run. SetInstallView maps each stage to a group of
        /// visible controls, and OnPaint maps it to a banner image.
        /// </summary>
        private enum InstallStatus
        {
            /// <summary>
            /// 就绪
            /// </summary>
            Ready,
            /// <summary>
            /// 正在安装
            /// </summary>
            Installing,
            /// <summary>
            ///  已安装
            /// </summary>
            Installed,
        }
        /// <summary>
        /// Written only inside SetInstallView and read by OnPaint. It starts at Ready, the enum's
        /// default value.
        /// </summary>
        private InstallStatus currentStatus;

        /// <summary>
        /// Count of operations in progress. While it is non-zero, OnFormClosing asks before letting
        /// the window close.
        /// </summary>
        private int locked = 0;

        private System.ComponentModel.IContainer components = null;
        private CefImageButton btnInstall;
        private ArrowButton aBtnMode;
        private FolderSelector folderBox;
        private CefImageButton btnChange;
        private UCCheckBox chkShortCut;
        private UCCheckBox chkAutoBoot;
        /// <summary>
        /// Visible only while Installing. The worker thread reports into it through SetProgress.
        /// </summary>
        private InstallProgress installProgress;
        private CefImageButton btnOpen;

        public MainForm()
        {
            // Runs before the lines below, so they override the designer's values: the title, the
            // Close-only box button set, and the default folder, which is named after M.AppExeName
            // under the fixed root.
            InitializeComponent();
            this.Text = string.Format("{0} 安装程序", M.AppNameDesc);
            this.Icon = Resources.im;
            this.BackColor = Color.White;
            this.SupportResize = false;

            // Only the form itself acts as a drag handle.
            this.DragControls = new Control[] { this };
            this.BoxButtons = new BoxButton[] { BoxButton.Close };

            folderBox.SelectedPath = string.Format(@"C:\Brivato\{0}", M.AppExeName);

            // Scales the 520x36 design size through HdpiHelper for the current DPI.
            this.installProgress.Size = new Size(HdpiHelper.GetWidth(520), HdpiHelper.GetHeight(36));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Starts in the compact layout, with the custom options hidden.
            ShowCustomer(false);
            // Pins the arrow to the bottom-right corner, 10 px from the right edge and 8 px from
            // the bottom.
            aBtnMode.Location = new Point(this.Width - this.aBtnMode.Width - 10, this.Height - aBtnMode.Height - 8);
            aBtnMode.ArrowClick += ABtnMode_ArrowClick;

            // Ready shows the install button and the mode arrow, and the box buttons return.
            SetInstallView(InstallStatus.Ready);
            SetBoxButtonVisible(true);

            this.btnInstall.Focus();
        }

        /// <summary>
        /// Switches between the compact and expanded layouts. Down collapses the form to a scaled
        /// height of 400. Up expands it to 500 and shows the folder box, the browse button and both
        /// check boxes. btnInstall_Click also calls this with Down to collapse the form for the
        /// progress view.
        /// </summary>
        private void ABtnMode_ArrowClick(ArrowType direction)
        {
            // Placed from the size before the height changes; the arrow's Bottom|Right anchor then
            // carries it along with the resize.
            aBtnMode.Location = new Point(this.Width - this.aBtnMode.Width - 10, this.Height - aBtnMode.Height - 8);

            if (direction == ArrowType.Down)
            {
                this.Height = HdpiHelper.GetHeight(400);
            }
            else
            {
                this.Height = HdpiHelper.GetHeight(500);
            }

            ShowCustomer(direction == ArrowType.Up);
        }

        /// <summary>
        /// Toggles the four controls that make up the custom-install options.
        /// </summary>
        private void ShowCustomer(bool show)
        {
            chkShortCut.Visible = show;
            chkAutoBoot.Visible = show;
            folderBox.Visible = show;
            btnChange.Visible = show;
        }

        /// <summary>
        /// The checks run in order and stop at the first failure: an empty path, then a path that
        /// is not rooted (for example Apps\Demo), then the .NET check. A failed .NET check only
        /// offers to open a download page and does not install.
        /// </summary>
        private void btnInstall_Click(object sender, EventArgs e)
        {
            string installPath = folderBox.SelectedPath;
            if (string.IsNullOrEmpty(installPath))
            {
                Helper.ShowInfo(this, "系统提示", "请选择安装路径");
            }
            else if (!Path.IsPathRooted(installPath))
            {
                Helper.ShowInfo(this, "系统提示", "安装路径不合法");
            }
            else if (!CheckFramework())
            {
                if (DialogResult.OK == Helper.ShowPrompt(this, "系统提示", "检测不到.net framework 4.5.2或者更高版本, 是否需要下载安装"))
                {
                    System.Diagnostics.Process.Start("https://www.microsoft.com/zh-cn/download/details.aspx?id=42642");
                }
            }
            else
            {
                // Created before any worker step writes here; CheckVC and DoInstall both write
                // under this path.
                if (!Directory.Exists(installPath))
                {
                    Directory.CreateDirectory(installPath);
                }
                // The view switch, the hidden box buttons and the collapse all happen before the
                // work is queued. Because btnInstall is hidden, it cannot be pressed again while
                // the run is going.
                SetInstallView(InstallStatus.Installing);
                SetBoxButtonVisible(false);
                ABtnMode_ArrowClick(ArrowType.Down);
                // From here on the work runs off the UI thread. SetInstallView marshals its own
                // changes back to the UI thread.
                ThreadPool.QueueUserWorkItem(Install);
            }
        }

        /// <summary>
        /// Runs on a ThreadPool thread. The lock count stays raised for the whole run, and the
        /// finally block lowers it even when a step throws. A step that throws is reported, and
        /// the Ready view returns.
        /// </summary>
        private void Install(object state)
        {
            try
            {
                // Raised inside the try and paired with Unlocked in the finally block.
                Locked();
                BeforeInstall();
                DoInstall();
                AfterInstall();
            }
            catch (Exception ex)
            {
                // The view was collapsed when the install started; the arrow is turned to match.
                this.BeginInvoke(new Action(() =>
                {
                    aBtnMode.ArrowDirection = ArrowType.Down;
                    Helper.ShowInfo(this, "系统提示", "安装失败: " + ex.Message);
                }));
                // SetInstallView posts itself to the UI thread, so it can be called from this
                // worker-side catch.
                SetInstallView(InstallStatus.Ready);
                SetBoxButtonVisible(true);
            }
            finally
            {
                Unlocked();
            }
        }

        /// <summary>
        /// Copies running from the target folder are stopped first, before CheckVC and DoInstall
        /// write into that folder. The progress bar is then reset to 0.
        /// </summary>
        private void BeforeInstall()
        {
            TryCloseAIO();
            TryCloseAIO7();
            CheckVC();
            installProgress.SetProgress(0, "正在安装: 0%");
        }

        /// <summary>
        /// Returns at the first listed registry key that is found. Only when none exists does it
        /// write the embedded vcredist2015_x86 installer into a vcredist subfolder of the install
        /// path, run it, wait for it to exit, and delete the subfolder with its contents.
        /// </summary>
        private void CheckVC()
        {
            #region VC中,查找〖Dependencies〗里的键名是否匹配所需内容
            // Each probe opens a key read-only under HKEY_LOCAL_MACHINE. Any non-null result
            // counts as present and skips every later step.
            if (Registry.LocalMachine.OpenSubKey(("SOFTWARE\\\\Classes\\\\Installer\\\\Dependencies\\\\{74d0e5db-b326-4dae-a6b2-445b9de1836e}"), RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.LocalMachine.OpenSubKey(("SOFTWARE\\\\Classes\\\\Installer\\\\Dependencies\\\\{a2563e55-3bec-3828-8d67-e5e8b9e8b675}"), RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.LocalMachine.OpenSubKey(("SOFTWARE\\\\Classes\\\\Installer\\\\Dependencies\\\\{be960c1c-7bad-3de6-8b1a-2616fe532845}"), RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.LocalMachine.OpenSubKey(("SOFTWARE\\\\Classes\\\\Installer\\\\Dependencies\\\\{2e085fd2-a3e4-4b39-8e10-6b8d35f55244}"), RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.LocalMachine.OpenSubKey(("SOFTWARE\\\\Classes\\\\Installer\\\\Dependencies\\\\{8fd71e98-ee44-3844-9dad-9cb0bbbc603c}"), RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.LocalMachine.OpenSubKey(("SOFTWARE\\\\Classes\\\\Installer\\\\Dependencies\\\\{bbf2ac74-720c-3cb3-8291-5e34039232fa}"), RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.LocalMachine.OpenSubKey(("SOFTWARE\\\\Classes\\\\Installer\\\\Dependencies\\\\{c956892e-d1f3-3781-935c-8d9060e7cd7e}"), RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.LocalMachine.OpenSubKey(("SOFTWARE\\\\Classes\\\\Installer\\\\Dependencies\\\\{69bce4ac-9572-3271-a2fb-9423bda36a43}"), RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.LocalMachine.OpenSubKey(("SOFTWARE\\\\Classes\\\\Installer\\\\Dependencies\\\\{e2803110-78b3-4664-a479-3611a381656a}"), RegistryKeyPermissionCheck.ReadSubTree) != null) { return; } 
            #endregion


            #region VC中，查找[Installer\Dependencies]里的名项，可扩展  
            // The same kind of probe under HKEY_CLASSES_ROOT. More dependents can be checked by
            // adding further lines here.
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{7d9c81d7-a921-4503-8518-38fc0c94b692}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{27b6eb53-cb9c-3461-b05d-eb5210eba3d4}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{44ec2ae5-f313-3e2a-8167-9923138ed5b4}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{c64e9a20-df31-4b11-ada1-00909eb1b508}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{0c1c3f23-69c2-3d3d-9865-f8b6215289cd}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{568be2f1-a2b2-3705-bf3e-8e6197382a46}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{3e053c90-8e3b-4a1b-ab2e-afb57d20f4b0}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{984d10be-0781-3a9d-80fb-03540e0c3b42}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{9aaeb713-d24d-37a4-8fbc-7a24739d3156}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{c239cea1-d49e-4e16-8e87-8c055765f7ec}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{c6cda568-cd91-3ca0-9ede-dad98a13d6e1}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{2f8a908c-0ccd-3bdd-9212-dc6696525139}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{c6cda568-cd91-3ca0-9ede-dad98a13d6e1}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{e6222d59-608c-3018-b86b-69bd241acde5}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{404c9c27-8377-4fd1-b607-7ca635db4e49}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{029da848-1a80-34d3-bfc1-a6447bfc8e7f}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{568cd07e-0824-3eeb-aec1-8fd51f3c85cf}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{56e11d69-7cc9-40a5-a4f9-8f6190c4d84d}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{7fed75a1-600c-394b-8376-712e2a8861f2}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{828952eb-5572-3666-8ca9-000b6ce79350}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{7753EC39-3039-3629-98BE-447C5D869C09}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            if (Registry.ClassesRoot.OpenSubKey("Installer\\\\Dependencies\\\\,,x86,14.0,bundle\\\\Dependents\\\\{6F0267F3-7467-350D-A8C8-33B72E3658D8}", RegistryKeyPermissionCheck.ReadSubTree) != null) { return; }
            #endregion

            // Uses the chosen install path, which btnInstall_Click has already created.
            string vcDir = folderBox.SelectedPath + "\\vcredist";
            if (!Directory.Exists(vcDir))
            {
                Directory.CreateDirectory(vcDir);
            }

            File.WriteAllBytes(vcDir + "\\vcredist2015_x86.exe", Resources.vcredist2015_x86);

            // Started with no arguments. WaitForExit blocks the worker thread until that installer
            // closes, and its exit code is not read.
            System.Diagnostics.Process p = new System.Diagnostics.Process {
                StartInfo = { FileName = vcDir + "\\vcredist2015_x86.exe"}
            };
            p.Start();
            p.WaitForExit();

            // Removes the folder recursively, including the extracted installer.
            if (Directory.Exists(vcDir))
            {
                Directory.Delete(vcDir, true);
            }
        }

        /// <summary>
        /// Reads the Release value under the NDP v4 Full key. It returns false when the key or
        /// its Release value is absent, and true only when Release is at least 379893 (4.5.2).
        /// </summary>
        private bool CheckFramework()
        {
            bool returnValue = false;
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\");
            if (key != null)
            {
                returnValue = (int)key.GetValue("Release", 0) >= 379893;
                key.Close();
            }
            return returnValue;
        }

        /// <summary>
        /// Stops copies of the main program launched from the chosen folder. The match compares
        /// each process's full main-module path, ignoring case, with the install path plus
        /// M.AppExeName + ".exe". A process with the same name but a different path is left
        /// running.
        /// </summary>
        private void TryCloseAIO()
        {
            foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcessesByName(M.AppExeName))
            {
                if(process.MainModule.FileName.Equals(
                    System.IO.Path.Combine(folderBox.SelectedPath,M.AppExeName+".exe"), 
                    StringComparison.CurrentCultureIgnoreCase))
                {
                    // Waits after Kill so the process has ended before its files are overwritten.
                    process.Kill();
                    process.WaitForExit();
                    process.Dispose();
                    process.Close();
                }
            }
        }

        /// <summary>
        /// Works the same way as TryCloseAIO, but for AIO7.exe in the same folder.
        /// </summary>
        private void TryCloseAIO7()
        {
            foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcessesByName("AIO7"))
            {
                if (process.MainModule.FileName.Equals(
                    System.IO.Path.Combine(folderBox.SelectedPath, "AIO7.exe"),
                    StringComparison.CurrentCultureIgnoreCase))
                {
                    process.Kill();
                    process.WaitForExit();
                    process.Dispose();
                    process.Close();
                }
            }
        }

        /// <summary>
        /// Unpacks the program from the embedded main resource. The manifest ProgramFileList.dat
        /// inside it is UTF-8 JSON, read into PrgFileInfo entries, and only FilePath is used here.
        /// Each entry is fetched from the same bundle by that path and written under the install
        /// path.
        /// </summary>
        private void DoInstall()
        {
            installProgress.SetProgress(5, "正在安装: 0%");
            //把ExeRes 的资源解压出来
            byte[] exeRes = Resources.main;
            var serializer = new JavaScriptSerializer();
            List<PrgFileInfo> PrgFileInfos = serializer.Deserialize<List<PrgFileInfo>>(Encoding.UTF8.GetString(FileCompress.GetFile(exeRes, "ProgramFileList.dat")));

            var installPath = this.folderBox.SelectedPath;
            int total = PrgFileInfos.Count;
            int count = 0;
            List<string> compressList = new List<string>();
            PrgFileInfos.ForEach(p =>
            {
                var tmppath = p.FilePath;
                // An entry containing a backslash gets its parent folder created first. An entry
                // with none, such as readme.txt, goes straight into the install path.
                var index = tmppath.LastIndexOf("\\");
                if (index >= 0)
                {
                    var dir = installPath + "\\" + tmppath.Remove(index);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                }

                // Maps file progress onto 5..90. With total 10 and count 3, 3*85/10 is 25 in
                // integer math, plus 5 gives 30, and the last file lands on 90. An empty list
                // never enters this lambda, so total is never 0 here.
                var per = (++count) * 85 / total + 5;
                this.installProgress.SetProgress(per,"正在安装: " + per + "%");

                //解压文件
                var file = FileCompress.GetFile(exeRes, p.FilePath);
                //写入文件
                File.WriteAllBytes(installPath + @"\" + p.FilePath.Replace(".deploy", ""), file);
                // The .deploy text is removed from the written name, so bin\a.dll.deploy becomes
                // bin\a.dll. Replace removes every occurrence, not only a trailing one.
                var f = installPath + @"\" + p.FilePath.Replace(".deploy", "");

                // Files with a .psrs extension, in any letter case, are kept for the second pass.
                if (Path.GetExtension(f).ToLower() == ".psrs")
                {
                    compressList.Add(f);
                }
            });

            // Second pass, run after every file is on disk.
            this.installProgress.SetProgress(90, "解包资源文件");
            foreach (var item in compressList)
            {
                // For res\skin.psrs, the source folder is res, the target is res\skin and the
                // archive name is skin.psrs. The archive file is deleted once it has been
                // expanded.
                var sourcepath = Path.GetDirectoryName(item);
                var targetpath = Path.Combine(sourcepath, Path.GetFileNameWithoutExtension(item));
                GZip.Decompress(sourcepath, targetpath, Path.GetFileName(item));
                File.Delete(item);
            }
        }

        /// <summary>
        /// Runs on the worker thread, after DoInstall has finished.
        /// </summary>
        private void AfterInstall()
        {
            System.Threading.Thread.Sleep(200);
            this.installProgress.SetProgress(100, "安装成功");

            // The shortcut and the autostart entry both point at the main executable in the
            // install folder. Each is added only when its box is checked.
            string path = Path.Combine(folderBox.SelectedPath, M.AppExeName + ".exe");
            if (this.chkShortCut.IsChecked)
            {
                Helper.CreateDesktopShortcut(M.AppName, path, string.Empty);
            }
            if (this.chkAutoBoot.IsChecked)
            {
                RegistryHelper.RegistBootupToStart(path);
            }

            // Installed hides the progress bar and shows btnOpen, and the box buttons return.
            SetInstallView(InstallStatus.Installed);
            this.SetBoxButtonVisible(true);
        }

        /// <summary>
        /// Sets currentStatus and the control visibility, then invalidates so OnPaint redraws the
        /// banner. Called from a worker thread, the same body is posted with BeginInvoke and runs
        /// later, so currentStatus may not have changed yet when the call returns.
        /// </summary>
        private void SetInstallView(InstallStatus status)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    currentStatus = status;
                    // Exactly one status-driven group is visible: the progress bar, the open
                    // button, or the install button with the mode arrow.
                    this.installProgress.Visible = status == InstallStatus.Installing;
                    this.btnOpen.Visible = status == InstallStatus.Installed;
                    this.btnInstall.Visible = status == InstallStatus.Ready;
                    this.aBtnMode.Visible = status == InstallStatus.Ready;
                    this.Invalidate();
                }));
            }
            else
            {
                currentStatus = status;
                this.installProgress.Visible = status == InstallStatus.Installing;
                this.btnOpen.Visible = status == InstallStatus.Installed;
                this.btnInstall.Visible = status == InstallStatus.Ready;
                this.aBtnMode.Visible = status == InstallStatus.Ready;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Paints the banner image for currentStatus at the top-left corner. The source rectangle
        /// is the whole image, and the destination is its pixel size passed through HdpiHelper.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (currentStatus == InstallStatus.Ready)
            {
                e.Graphics.DrawImage(Resources.ready, new Rectangle(0, 0, HdpiHelper.GetWidth(Resources.ready.Width), HdpiHelper.GetHeight(Resources.ready.Height)), new Rectangle(0, 0, Resources.ready.Width, Resources.ready.Height), GraphicsUnit.Pixel);
            }
            else if (currentStatus == InstallStatus.Installing)
            {
                e.Graphics.DrawImage(Resources.installing, new Rectangle(0, 0, HdpiHelper.GetWidth(Resources.installing.Width), HdpiHelper.GetHeight(Resources.installing.Height)), new Rectangle(0, 0, Resources.installing.Width, Resources.installing.Height), GraphicsUnit.Pixel);
            }
            else if (currentStatus == InstallStatus.Installed)
            {
                e.Graphics.DrawImage(Resources.installed, new Rectangle(0, 0, HdpiHelper.GetWidth(Resources.installed.Width), HdpiHelper.GetHeight(Resources.installed.Height)), new Rectangle(0, 0, Resources.installed.Width, Resources.installed.Height), GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Launches the installed executable with the install folder as its working directory, then
        /// exits this installer.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            string dir = folderBox.SelectedPath;
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Path.Combine(dir, M.AppExeName + ".exe")) { WorkingDirectory = dir });
            Application.Exit();
        }

        /// <summary>
        /// The base handler runs first. Only while an install holds the lock does a prompt appear,
        /// and choosing Cancel keeps the window open. With no lock the window closes without
        /// asking.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!NotLocked() && DialogResult.Cancel == Helper.ShowPrompt(this, "提示", "程序正在安装中, 你确定要退出安装吗?"))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A counter rather than a flag, so each Locked needs a matching Unlocked before NotLocked
        /// is true again.
        /// </summary>
        protected void Locked()
        {
            locked++;
        }

        protected void Unlocked()
        {
            locked--;
        }

        protected bool NotLocked()
        {
            return locked == 0;
        }

        /// <summary>
        /// The dialog opens at the current path. The path changes only on OK, and the dialog is
        /// disposed in both cases.
        /// </summary>
        private void btnChange_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = folderBox.SelectedPath;

            if (fbd.ShowDialog() == DialogResult.OK)
            {
                this.folderBox.SelectedPath = fbd.SelectedPath;
            }
            fbd.Dispose();
        }

        /// <summary>
        /// Releases the designer components, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout in unscaled pixels. The constructor later replaces the folder path and
        /// the three box buttons set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnInstall = new CefImageButton();
            this.aBtnMode = new ArrowButton();
            this.folderBox = new FolderSelector();
            this.btnChange = new CefImageButton();
            this.chkShortCut = new UCCheckBox();
            this.chkAutoBoot = new UCCheckBox();
            this.installProgress = new InstallProgress();
            this.btnOpen = new CefImageButton();
            ((System.ComponentModel.ISupportInitialize)(this.btnInstall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnChange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOpen)).BeginInit();
            this.SuspendLayout();
            // 
            // btnInstall
            // 
            this.btnInstall.BackColor = Color.FromArgb(0, 164, 255);
            this.btnInstall.BorderColor = Color.Transparent;
            this.btnInstall.ClickColor = Color.FromArgb(0, 140, 217);
            this.btnInstall.ClickImage = null;
            this.btnInstall.Content = "立即安装";
            this.btnInstall.Cursor = Cursors.Hand;
            this.btnInstall.HoverColor = Color.FromArgb(38, 178, 255);
            this.btnInstall.HoverImage = null;
            this.btnInstall.Location = new Point(188, 274);
            this.btnInstall.Margin = new Padding(0);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.NormalColor = Color.FromArgb(0, 164, 255);
            this.btnInstall.NormalImage = null;
            this.btnInstall.Size = new Size(184, 40);
            this.btnInstall.TabIndex = 3;
            this.btnInstall.TabStop = false;
            this.btnInstall.TextColor = Color.White;
            this.btnInstall.TextFont = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnInstall.Click += new EventHandler(this.btnInstall_Click);
            // 
            // aBtnMode
            // 
            this.aBtnMode.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.aBtnMode.ArrowDirection = ArrowType.Down;
            this.aBtnMode.AutoSize = true;
            this.aBtnMode.DownContent = "自定义安装";
            this.aBtnMode.Location = new Point(440, 364);
            this.aBtnMode.Margin = new Padding(0);
            this.aBtnMode.Name = "aBtnMode";
            this.aBtnMode.Size = new Size(90, 22);
            this.aBtnMode.TabIndex = 4;
            this.aBtnMode.UpContent = "默认安装";
            // 
            // folderBox
            // 
            this.folderBox.Location = new Point(100, 334);
            this.folderBox.Margin = new Padding(0);
            this.folderBox.Name = "folderBox";
            this.folderBox.SelectedPath = "C:\\Brivato\\AIO";
            this.folderBox.Size = new Size(300, 30);
            this.folderBox.TabIndex = 5;
            // 
            // btnChange
            // 
            this.btnChange.BackColor = Color.Transparent;
            this.btnChange.BorderColor = Color.FromArgb(204, 204, 204);
            this.btnChange.ClickColor = Color.Transparent;
            this.btnChange.ClickImage = null;
            this.btnChange.Content = "浏览";
            this.btnChange.Cursor = Cursors.Hand;
            this.btnChange.HasBorder = true;
            this.btnChange.HoverColor = Color.Transparent;
            this.btnChange.HoverImage = null;
            this.btnChange.Location = new Point(410, 336);
            this.btnChange.Margin = new Padding(0);
            this.btnChange.Name = "btnChange";
            this.btnChange.NormalColor = Color.Transparent;
            this.btnChange.NormalImage = null;
            this.btnChange.Size = new Size(64, 24);
            this.btnChange.TabIndex = 6;
            this.btnChange.TabStop = false;
            this.btnChange.TextFont = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnChange.Click += new EventHandler(this.btnChange_Click);
            // 
            // chkShortCut
            // 
            this.chkShortCut.BackColor = Color.Transparent;
            this.chkShortCut.Content = "创建快捷方式";
            this.chkShortCut.IsChecked = true;
            this.chkShortCut.Location = new Point(100, 368);
            this.chkShortCut.Margin = new Padding(0);
            this.chkShortCut.Name = "chkShortCut";
            this.chkShortCut.Size = new Size(100, 21);
            this.chkShortCut.TabIndex = 7;
            // 
            // chkAutoBoot
            // 
            this.chkAutoBoot.BackColor = Color.Transparent;
            this.chkAutoBoot.Content = "开机启动";
            this.chkAutoBoot.IsChecked = true;
            this.chkAutoBoot.Location = new Point(320, 368);
            this.chkAutoBoot.Margin = new Padding(0);
            this.chkAutoBoot.Name = "chkAutoBoot";
            this.chkAutoBoot.Size = new Size(100, 21);
            this.chkAutoBoot.TabIndex = 8;
            // 
            // installProgress
            // 
            this.installProgress.BackColor = Color.Transparent;
            this.installProgress.BgColor = Color.FromArgb(70, 170, 238);
            this.installProgress.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.installProgress.Location = new Point(20, 360);
            this.installProgress.Margin = new Padding(0);
            this.installProgress.Name = "installProgress";
            this.installProgress.TabIndex = 10;
            // 
            // btnOpen
            // 
            this.btnOpen.BackColor = Color.FromArgb(0, 164, 255);
            this.btnOpen.BorderColor = Color.Transparent;
            this.btnOpen.ClickColor = Color.FromArgb(0, 140, 217);
            this.btnOpen.ClickImage = null;
            this.btnOpen.Content = "立即使用";
            this.btnOpen.Cursor = Cursors.Hand;
            this.btnOpen.HoverColor = Color.FromArgb(38, 178, 255);
            this.btnOpen.HoverImage = null;
            this.btnOpen.Location = new Point(188, 324);
            this.btnOpen.Margin = new Padding(0);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.NormalColor = Color.FromArgb(0, 164, 255);
            this.btnOpen.NormalImage = null;
            this.btnOpen.Size = new Size(184, 40);
            this.btnOpen.TabIndex = 11;
            this.btnOpen.TabStop = false;
            this.btnOpen.TextColor = Color.White;
            this.btnOpen.TextFont = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnOpen.Click += new EventHandler(this.btnOpen_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.BoxButtons = new BoxButton[] { BoxButton.Close, BoxButton.Maxium, BoxButton.Minum };
            this.ClientSize = new Size(560, 400);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.installProgress);
            this.Controls.Add(this.chkShortCut);
            this.Controls.Add(this.chkAutoBoot);
            this.Controls.Add(this.btnChange);
            this.Controls.Add(this.folderBox);
            this.Controls.Add(this.aBtnMode);
            this.Controls.Add(this.btnInstall);
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.btnInstall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnChange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOpen)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
