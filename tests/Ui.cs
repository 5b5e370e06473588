using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brivato.Erp.PushIMSetup.Tests
{
    /// <summary>
    /// Drives MainForm as a user would: clicks through OnClick, answers message boxes and the
    /// folder browser from a timer that runs inside their modal loops.
    /// </summary>
    static class Ui
    {
        public static readonly string Temp = Path.Combine(Path.GetTempPath(), "pushim-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// test.runsettings points it, and Mono's HKLM, at folders of the tests' own.
        /// </summary>
        public static readonly string Desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

        /// <summary>
        /// What Program.Main does before Application.Run, then the window is shown.
        /// </summary>
        public static MainForm Start()
        {
            M.DPIScale = new DPIScale { X = HdpiHelper.DpiX / 96f, Y = HdpiHelper.DpiY / 96f };
            MainForm form = new MainForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Get<T>(object owner, string field)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
                if (f != null)
                {
                    return (T)f.GetValue(owner);
                }
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        public static object Call(object owner, Type type, string method, params object[] args)
        {
            return type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }

        public static void Click(Control control)
        {
            Call(control, typeof(Control), "OnClick", EventArgs.Empty);
            Application.DoEvents();
        }

        /// <summary>
        /// Runs act; each message box it opens is answered with answer. Returns their texts.
        /// </summary>
        public static List<string> Answering(DialogResult answer, Action act)
        {
            List<string> texts = new List<string>();
            Modal(form =>
            {
                if (form.GetType().Name != "MessageBoxForm")
                {
                    return false;
                }
                texts.Add(Get<string>(form, "msgbox_text"));
                form.DialogResult = answer;
                return true;
            }, act);
            return texts;
        }

        /// <summary>
        /// Runs act; the folder browser it opens picks folder, which lies under the desktop folder
        /// (the browser's root), and is closed with OK.
        /// </summary>
        public static void ChoosingFolder(string folder, Action act)
        {
            Modal(form =>
            {
                Control tree = Find(form, "FolderBrowserTreeView");
                if (tree == null)
                {
                    return false;
                }
                tree.GetType().GetProperty("SelectedPath", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(tree, folder);
                object dialog = Get<object>(tree, "parentDialog");
                Call(dialog, dialog.GetType(), "OnClickOKButton", null, EventArgs.Empty);
                return true;
            }, act);
        }

        /// <summary>
        /// Pumps messages until done() holds, for at most 30 s.
        /// </summary>
        public static void WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static void Modal(Func<Form, bool> answer, Action act)
        {
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form[] forms = new Form[Application.OpenForms.Count];
                    ((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
                    foreach (Form form in forms)
                    {
                        if (form.Visible && answer(form))
                        {
                            return;
                        }
                    }
                };
                timer.Start();
                act();
            }
        }

        private static Control Find(Control parent, string typeName)
        {
            foreach (Control c in parent.Controls)
            {
                Control found = c.GetType().Name == typeName ? c : Find(c, typeName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
