/*
 * Install progress strip: a three-pixel bar docked at the top, with a caption on the left and a
 * percentage on the right. Init runs on load to set the bar's track color, fill color and 0 to 100
 * range. It also gives both labels the control's Font and ForeColor, replacing their designer
 * fonts. SetProgress then updates the bar and both labels together.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brivato.Erp.PushIMSetup
{
    public class InstallProgress : UserControl
    {
        private IContainer components;

        private ProgressBarEx progressBar;

        private Label lbProgressDesc;

        private Label lbProgress;

        private Color bgColor = Color.FromArgb(70, 170, 238);
        [Browsable(true), Description("进度条颜色")]
        public Color BgColor
        {
            get
            {
                return bgColor;
            }
            set
            {
                // The bar is updated and repainted at once; the field also feeds Init, which
                // applies it again at load.
                bgColor = value;
                progressBar.BgColor = value;
                progressBar.Invalidate();
            }
        }

        public InstallProgress()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            Init();
        }

        private void Init()
        {
            progressBar.Height = 3;
            progressBar.BackColor = Color.FromArgb(220, 225, 230);
            // This replaces the Color.Empty that the designer assigns to the bar.
            progressBar.BgColor = bgColor;
            progressBar.Maximum = 100;

            lbProgressDesc.Font = this.Font;
            lbProgressDesc.ForeColor = this.ForeColor;

            lbProgress.Font = this.Font;
            lbProgress.ForeColor = this.ForeColor;
        }

        /// <summary>
        /// Safe to call from any thread; off the UI thread the update is queued. Values outside 0
        /// to 100 make ProgressBar.Value throw. desc replaces the caption in lbProgressDesc.
        /// </summary>
        public void SetProgress(int percent, string desc)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    progressBar.Value = percent;
                    lbProgressDesc.Text = desc;
                    // Example: a percent of 42 shows "42%" on the right.
                    lbProgress.Text = string.Format("{0}%", percent);
                }));
            }
            else
            {
                progressBar.Value = percent;
                lbProgressDesc.Text = desc;
                lbProgress.Text = string.Format("{0}%", percent);
            }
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
            lbProgressDesc = new Label();
            lbProgress = new Label();
            progressBar = new ProgressBarEx();
            SuspendLayout();
            // 
            // lbProgressDesc
            // 
            lbProgressDesc.AutoSize = true;
            lbProgressDesc.BackColor = Color.Transparent;
            lbProgressDesc.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            lbProgressDesc.Location = new Point(0, 10);
            lbProgressDesc.Margin = new Padding(0);
            lbProgressDesc.Name = "lbProgressDesc";
            lbProgressDesc.Size = new Size(65, 17);
            lbProgressDesc.TabIndex = 2;
            lbProgressDesc.Text = "正在安装...";
            lbProgressDesc.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lbProgress
            // 
            lbProgress.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lbProgress.AutoSize = true;
            lbProgress.BackColor = Color.Transparent;
            lbProgress.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            lbProgress.Location = new Point(488, 10);
            lbProgress.Margin = new Padding(0);
            lbProgress.Name = "lbProgress";
            lbProgress.Size = new Size(26, 17);
            lbProgress.TabIndex = 3;
            lbProgress.Text = "0%";
            lbProgress.TextAlign = ContentAlignment.MiddleRight;
            // 
            // progressBar
            // 
            progressBar.BackColor = Color.FromArgb(216, 216, 216);
            progressBar.BgColor = Color.Empty;
            progressBar.Dock = DockStyle.Top;
            progressBar.Location = new Point(0, 0);
            progressBar.Margin = new Padding(0);
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(520, 3);
            progressBar.TabIndex = 1;
            // 
            // InstallProgress
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(lbProgress);
            Controls.Add(lbProgressDesc);
            Controls.Add(progressBar);
            Margin = new Padding(0);
            Name = "InstallProgress";
            Size = new Size(520, 36);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
