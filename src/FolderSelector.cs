/*
 * Folder path input made of a borderless text box and a bordered text button, inside a drawn
 * one-pixel frame. The button opens a folder browser that starts at the current text, and it
 * writes back the chosen folder only when the dialog returns OK. SelectedPath reads and writes the
 * text box directly, so typed text comes back unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brivato.Erp.PushIMSetup
{
    public class FolderSelector : UserControl
    {
        private IContainer components;
        private Label lbTextContainer;
        private CefImageButton btnChange;
        private TextBox txtPath;

        public FolderSelector()
        {
            InitializeComponent();
        }

        public string SelectedPath
        {
            get
            {
                return txtPath.Text;
            }
            set
            {
                txtPath.Text = value;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            using (var pen = new Pen(Color.FromArgb(204, 204, 204), 1))
            using (var path = PathHelper.SetPath(Point.Empty, this.Width, this.Height))
            {
                e.Graphics.DrawPath(pen, path);
            }
        }

        private void btnChange_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            // If the dialog is cancelled, the typed text stays as it was; the dialog is disposed
            // after it closes, whatever the result.
            folderBrowserDialog.SelectedPath = txtPath.Text;
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                txtPath.Text = folderBrowserDialog.SelectedPath;
            }
            folderBrowserDialog.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lbTextContainer = new Label();
            txtPath = new TextBox();
            btnChange = new CefImageButton();
            ((System.ComponentModel.ISupportInitialize)btnChange).BeginInit();
            SuspendLayout();
            // 
            // lbTextContainer
            // 
            lbTextContainer.BackColor = Color.Transparent;
            lbTextContainer.Dock = DockStyle.Fill;
            lbTextContainer.Location = new Point(0, 0);
            lbTextContainer.Name = "lbTextContainer";
            lbTextContainer.Size = new Size(323, 40);
            lbTextContainer.TabIndex = 1;
            // 
            // txtPath
            // 
            txtPath.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtPath.BackColor = Color.White;
            txtPath.BorderStyle = BorderStyle.None;
            txtPath.Font = new Font("微软雅黑", 9.75F);
            txtPath.Location = new Point(9, 11);
            txtPath.Name = "txtPath";
            txtPath.Size = new Size(236, 18);
            txtPath.TabIndex = 3;
            txtPath.Text = @"C:\Brivato\AIO";
            // 
            // btnChange
            // 
            btnChange.BackColor = Color.Transparent;
            btnChange.BorderColor = Color.FromArgb(213, 213, 213);
            btnChange.ClickColor = Color.FromArgb(235, 238, 240);
            btnChange.ClickImage = null;
            btnChange.Content = "更改目录";
            btnChange.Cursor = Cursors.Hand;
            btnChange.Dock = DockStyle.Right;
            btnChange.HasBorder = true;
            btnChange.HoverColor = Color.FromArgb(245, 248, 250);
            btnChange.HoverImage = null;
            btnChange.Location = new Point(253, 0);
            btnChange.Name = "btnChange";
            btnChange.NormalColor = Color.White;
            btnChange.NormalImage = null;
            btnChange.Size = new Size(70, 40);
            btnChange.TabIndex = 2;
            btnChange.TabStop = false;
            btnChange.TextFont = new Font("微软雅黑", 10F);
            btnChange.Click += btnChange_Click;
            // 
            // FolderSelector
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(txtPath);
            Controls.Add(btnChange);
            Controls.Add(lbTextContainer);
            Name = "FolderSelector";
            Size = new Size(323, 40);
            ((System.ComponentModel.ISupportInitialize)btnChange).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
