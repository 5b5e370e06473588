using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Brivato.Erp.PushIMSetup.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void StartShowsTheReadyView()
        {
            using (MainForm form = Ui.Start())
            {
                Assert.Equal("Brivato AIO 安装程序", form.Text);
                Assert.True(Ui.Get<CefImageButton>(form, "btnInstall").Visible);
                Assert.True(Ui.Get<ArrowButton>(form, "aBtnMode").Visible);
                Assert.True(Ui.Get<CefImageButton>(form, "btnClose").Visible);
                Assert.False(Ui.Get<CefImageButton>(form, "btnOpen").Visible);
                Assert.False(Ui.Get<InstallProgress>(form, "installProgress").Visible);
                Assert.False(Ui.Get<FolderSelector>(form, "folderBox").Visible);
            }
        }

        [Fact]
        public void ArrowButtonExpandsAndCollapsesTheCustomView()
        {
            using (MainForm form = Ui.Start())
            {
                ArrowButton arrow = Ui.Get<ArrowButton>(form, "aBtnMode");
                Ui.Click(arrow);
                Assert.Equal(ArrowType.Up, arrow.ArrowDirection);
                Assert.Equal(HdpiHelper.GetHeight(500), form.Height);
                foreach (string name in new[] { "folderBox", "btnChange", "chkShortCut", "chkAutoBoot" })
                {
                    Assert.True(Ui.Get<Control>(form, name).Visible, name);
                }

                Ui.Click(arrow);
                Assert.Equal(ArrowType.Down, arrow.ArrowDirection);
                Assert.Equal(HdpiHelper.GetHeight(400), form.Height);
                Assert.False(Ui.Get<Control>(form, "folderBox").Visible);
                Assert.False(Ui.Get<Control>(form, "chkAutoBoot").Visible);
            }
        }

        [Fact]
        public void FolderIsTypedOrBrowsedWithEitherButton()
        {
            using (MainForm form = Ui.Start())
            {
                FolderSelector folderBox = Ui.Get<FolderSelector>(form, "folderBox");
                Ui.Get<TextBox>(folderBox, "txtPath").Text = "/opt/aio";
                Assert.Equal("/opt/aio", folderBox.SelectedPath);

                string browsed = Directory.CreateDirectory(Path.Combine(Ui.Desktop, "browsed")).FullName;
                Ui.ChoosingFolder(browsed, () => Ui.Click(Ui.Get<CefImageButton>(form, "btnChange")));
                Assert.Equal(browsed, folderBox.SelectedPath);

                string changed = Directory.CreateDirectory(Path.Combine(Ui.Desktop, "changed")).FullName;
                Ui.ChoosingFolder(changed, () => Ui.Click(Ui.Get<CefImageButton>(folderBox, "btnChange")));
                Assert.Equal(changed, folderBox.SelectedPath);
            }
        }

        [Fact]
        public void CheckBoxesToggleOnClick()
        {
            using (MainForm form = Ui.Start())
            {
                foreach (string name in new[] { "chkShortCut", "chkAutoBoot" })
                {
                    UCCheckBox box = Ui.Get<UCCheckBox>(form, name);
                    Assert.True(box.IsChecked);
                    Ui.Click(box);
                    Assert.False(box.IsChecked);
                    Ui.Click(box);
                    Assert.True(box.IsChecked);
                }
            }
        }

        [Fact]
        public void InstallRefusesAnEmptyOrUnrootedPath()
        {
            using (MainForm form = Ui.Start())
            {
                CefImageButton install = Ui.Get<CefImageButton>(form, "btnInstall");
                Assert.Equal(new[] { "安装路径不合法" }, Ui.Answering(DialogResult.OK, () => Ui.Click(install)));

                Ui.Get<FolderSelector>(form, "folderBox").SelectedPath = "";
                Assert.Equal(new[] { "请选择安装路径" }, Ui.Answering(DialogResult.OK, () => Ui.Click(install)));
                Assert.True(install.Visible);
            }
        }

        [Fact]
        public void CloseBoxClosesAndAsksWhileInstalling()
        {
            using (MainForm form = Ui.Start())
            {
                CefImageButton close = Ui.Get<CefImageButton>(form, "btnClose");
                Ui.Call(form, typeof(MainForm), "Locked");
                Assert.Equal(new[] { "程序正在安装中, 你确定要退出安装吗?" }, Ui.Answering(DialogResult.Cancel, () => Ui.Click(close)));
                Assert.True(form.Visible);

                Ui.Answering(DialogResult.OK, () => Ui.Click(close));
                Assert.True(form.IsDisposed);
            }

            using (MainForm form = Ui.Start())
            {
                Assert.Empty(Ui.Answering(DialogResult.Cancel, () => Ui.Click(Ui.Get<CefImageButton>(form, "btnClose"))));
                Assert.True(form.IsDisposed);
            }
        }
    }
}
