// Stand-in for the installed program AIO.exe: a small window titled with its name that shows the
// folder it was started in. The real program is not part of this project.
using System;
using System.Windows.Forms;

static class AIO
{
    [STAThread]
    static void Main()
    {
        Form form = new Form { Text = "AIO", Width = 480, Height = 120 };
        form.Controls.Add(new Label { Text = Environment.CurrentDirectory, Dock = DockStyle.Fill });
        Application.Run(form);
    }
}
