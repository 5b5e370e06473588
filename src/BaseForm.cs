/*
 * Turns a borderless WinForms window into a custom-framed one. It draws its own one-pixel outline,
 * places image buttons for close, maximize, minimize and settings along the top right, and lets
 * chosen controls drag the window. WndProc takes over the non-client messages: points within 12
 * pixels of an edge become resize handles, the maximized size fits the monitor's working area, and
 * either a DWM shadow or a class drop shadow is shown. CreateParams runs before the handle exists
 * and records whether composition is on, and the WM_NCPAINT branch later reads that result.
 * Subclasses must set BoxButtons and DragControls before OnLoad, and override the protected
 * virtual click hooks and InitTitle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Brivato.Erp.PushIMSetup
{
    public class BaseForm : Form
    {
        /// <summary>
        /// Buttons are laid out right to left in array order when the form loads; a null or empty
        /// array gives close, maximize and minimize.
        /// </summary>
        public BoxButton[] BoxButtons { get; set; }
        /// <summary>
        /// A press with a click count of one on any of these controls starts a system move of the
        /// window; the array is read only once, in OnLoad.
        /// </summary>
        public Control[] DragControls { get; set; }
        /// <summary>
        /// When true, CreateParams checks DWM composition and adds either the DWM frame shadow or
        /// the CS_DROPSHADOW class style; WM_NCPAINT also checks it.
        /// </summary>
        public bool ShowShadow { get; set; } = true;
        /// <summary>
        /// Gates the 12-pixel edge hit testing in WndProc; when false, the base hit-test result
        /// stands.
        /// </summary>
        public bool SupportResize = true;

        /// <summary>
        /// Each button field stays null unless its kind appears in BoxButtons, so every use checks
        /// for null.
        /// </summary>
        private CefImageButton btnClose;
        private CefImageButton btnMax;
        private CefImageButton btnMin;
        private CefImageButton btnSetting;
        /// <summary>
        /// True only while base handles WM_WINDOWPOSCHANGED, so that CreateParams strips the frame
        /// styles during that time.
        /// </summary>
        private bool posChanged = false;
        /// <summary>
        /// Holds the activation state from the last WM_NCACTIVATE.
        /// </summary>
        private bool mActive = false;
        /// <summary>
        /// Extra pixels by which WmGetMinMaxInfo pushes a maximized window past the working area on
        /// the left, right and bottom.
        /// </summary>
        private int BorderWidth = 2;
        /// <summary>
        /// Set as a side effect of reading CreateParams and read when WM_NCPAINT arrives.
        /// </summary>
        private bool aeroEnabled = false;

        private IContainer components;

        public BaseForm()
        {
            InitializeComponent();

            // Owner painting with double buffering; ResizeRedraw makes the outline redraw at the
            // new size instead of leaving stale edges.
            this.SetStyle(ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();

            // One pixel of padding keeps docked children off the outline drawn in OnPaint.
            this.Padding = new Padding(1);
            this.BackColor = Color.FromArgb(245, 245, 245);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // This runs at load rather than in the constructor, so the BoxButtons and DragControls
            // set by a subclass are in place, along with the final Width used to place the
            // buttons.
            InitTitle();
            InitBoxButtons();
            InitDragControls();
        }

        private void InitDragControls()
        {
            if (DragControls != null && DragControls.Length > 0)
            {
                foreach (Control c in DragControls)
                {
                    c.MouseDown += (sender, e) =>
                    {
                        // Double clicks are skipped. ReleaseCapture drops the capture the control
                        // took on mouse down, and SC_MOVE hands the drag to the system move loop.
                        if (e.Clicks == 1)
                        {
                            Win32Api.ReleaseCapture();
                            Win32Api.SendMessage(this.Handle, (uint)Win32Messages.WM_SYSCOMMAND, (IntPtr)Win32SystemCommandFlags.SC_MOVE, IntPtr.Zero);
                        }
                    };
                }
            }
        }

        public void SetBoxButtonVisible(bool visible)
        {
            // Off the UI thread, the change is queued with BeginInvoke and the method returns
            // before it is applied; buttons that were never created are skipped.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    if (btnClose != null) btnClose.Visible = visible;
                    if (btnMax != null) btnMax.Visible = visible;
                    if (btnMin != null) btnMin.Visible = visible;
                    if (btnSetting != null) btnSetting.Visible = visible;
                }));
            }
            else
            {
                if (btnClose != null) btnClose.Visible = visible;
                if (btnMax != null) btnMax.Visible = visible;
                if (btnMin != null) btnMin.Visible = visible;
                if (btnSetting != null) btnSetting.Visible = visible;
            }
        }

        /// <summary>
        /// Empty hook, called first in OnLoad before any buttons are added.
        /// </summary>
        protected virtual void InitTitle()
        {

        }

        private void InitBoxButtons()
        {
            if (BoxButtons == null || BoxButtons.Length == 0)
            {
                BoxButtons = new[] { BoxButton.Close, BoxButton.Maxium, BoxButton.Minum };
            }

            // Buttons are placed leftward from one pixel inside the right edge, each
            // HdpiHelper-scaled 30 pixels wide. Example at scale 1 with Width 284: start at 283,
            // then Close at x 253, Maxium at 223 and Minum at 193.
            int rightDistance = this.Width - 1;

            // A repeated entry adds another button and the field keeps only the latest one; a
            // value that matches no case adds nothing and takes no space.
            for (int i = 0; i < BoxButtons.Length; i++)
            {
                switch (BoxButtons[i])
                {
                    case BoxButton.Close:
                        rightDistance -= HdpiHelper.GetWidth(30);
                        // Anchoring to the top and right keeps each button at the same distance
                        // from the right edge when the form is resized.
                        btnClose = new CefImageButton
                        {
                            BackgroundImage = Properties.Resources.dialog_close_normal,
                            NormalImage = Properties.Resources.dialog_close_normal,
                            HoverImage = Properties.Resources.dialog_close_hover,
                            ClickImage = Properties.Resources.dialog_close_pressed,
                            Anchor = AnchorStyles.Right | AnchorStyles.Top,
                            Size = new Size(HdpiHelper.GetWidth(30), HdpiHelper.GetHeight(30)),
                            Location = new Point(rightDistance, 0),
                        };
                        btnClose.Click += BtnClose_Click;
                        Controls.Add(btnClose);
                        break;
                    case BoxButton.Maxium:
                        rightDistance -= HdpiHelper.GetWidth(30);
                        btnMax = new CefImageButton
                        {
                            BackgroundImage = Properties.Resources.dialog_max_normal,
                            NormalImage = Properties.Resources.dialog_max_normal,
                            HoverImage = Properties.Resources.dialog_max_hover,
                            ClickImage = Properties.Resources.dialog_max_pressed,
                            Anchor = AnchorStyles.Right | AnchorStyles.Top,
                            Size = new Size(HdpiHelper.GetWidth(30), HdpiHelper.GetHeight(30)),
                            Location = new Point(rightDistance, 0),
                        };
                        btnMax.Click += BtnMax_Click;
                        Controls.Add(btnMax);
                        break;
                    case BoxButton.Minum:
                        rightDistance -= HdpiHelper.GetWidth(30);
                        btnMin = new CefImageButton
                        {
                            BackgroundImage = Properties.Resources.dialog_min_normal,
                            NormalImage = Properties.Resources.dialog_min_normal,
                            HoverImage = Properties.Resources.dialog_min_hover,
                            ClickImage = Properties.Resources.dialog_min_pressed,
                            Anchor = AnchorStyles.Right | AnchorStyles.Top,
                            Size = new Size(HdpiHelper.GetWidth(30), HdpiHelper.GetHeight(30)),
                            Location = new Point(rightDistance, 0)
                        };
                        btnMin.Click += BtnMin_Click;
                        Controls.Add(btnMin);
                        break;
                    // Setting is not in the default set, so a subclass must list it to get this
                    // button and its BtnSettingClick hook.
                    case BoxButton.Setting:
                        rightDistance -= HdpiHelper.GetWidth(30);
                        btnSetting = new CefImageButton
                        {
                            BackgroundImage = Properties.Resources.dialog_setting_normal,
                            NormalImage = Properties.Resources.dialog_setting_normal,
                            HoverImage = Properties.Resources.dialog_setting_hover,
                            ClickImage = Properties.Resources.dialog_setting_pressed,
                            Anchor = AnchorStyles.Right | AnchorStyles.Top,
                            Size = new Size(HdpiHelper.GetWidth(30), HdpiHelper.GetHeight(30)),
                            Location = new Point(rightDistance, 0),
                        };
                        btnSetting.Click += BtnSetting_Click;
                        Controls.Add(btnSetting);
                        break;
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Each private handler forwards to a protected virtual method, so subclasses can change
        /// the behavior without rewiring events.
        /// </summary>
        private void BtnSetting_Click(object sender, EventArgs e)
        {
            BtnSettingClick(sender, e);
        }

        protected virtual void BtnSettingClick(object sender, EventArgs e)
        {

        }

        private void BtnMin_Click(object sender, EventArgs e)
        {
            BtnMinClick(sender, e);
        }

        protected virtual void BtnMinClick(object sender, EventArgs e)
        {
            if (WindowState != FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Minimized;
            }
        }

        private void BtnMax_Click(object sender, EventArgs e)
        {
            BtnMaxClick(sender, e);
        }

        /// <summary>
        /// Toggles between maximized and normal; WmGetMinMaxInfo supplies the maximized bounds.
        /// </summary>
        protected virtual void BtnMaxClick(object sender, EventArgs e)
        {
            if (WindowState != FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                WindowState = FormWindowState.Normal;
            }
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            BtnCloseClick(sender, e);
        }

        protected virtual void BtnCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// After the base paint, the path from PathHelper.SetPath, built from the origin at the
        /// full form size, is stroked in light gray one pixel wide.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            //画边框
            using (var pen = new Pen(Color.FromArgb(203, 208, 210), 1))
            using (var path = PathHelper.SetPath(Point.Empty, this.Width, this.Height))
            {
                e.Graphics.DrawPath(pen, path);
            }
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)Win32Messages.WM_NCHITTEST:
                    // Base runs first, so its result stays for any point that the checks below do
                    // not claim.
                    base.WndProc(ref m);
                    //可以调整窗体大小
                    if (SupportResize && this.Top > 0 && this.Left > 0 && this.Right < System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width)
                    {
                        // For WM_NCHITTEST, LParam carries the cursor in screen coordinates, which
                        // are converted to client coordinates next.
                        Point p = new Point(Win32Api.LoWord(m.LParam), Win32Api.HiWord(m.LParam));//获取鼠标的位置
                        p = PointToClient(p);//转换为当前窗体坐标

                        // Bands 12 pixels wide run along each edge, and corners win over sides.
                        // Example with ClientSize 284x261: point (5, 255) has X ≤ 12 and Y ≥ 249,
                        // giving HTBOTTOMLEFT; point (140, 130) falls in no band and keeps the
                        // base result.
                        if (p.X <= 12)
                        {
                            if (p.Y <= 12)
                                m.Result = new IntPtr((int)Win32Api.HitTest.HTTOPLEFT);
                            else if (p.Y >= (ClientSize.Height - 12))
                                m.Result = new IntPtr((int)Win32Api.HitTest.HTBOTTOMLEFT);
                            else
                                m.Result = new IntPtr((int)Win32Api.HitTest.HTLEFT);
                        }
                        else if (p.X >= (ClientSize.Width - 12))
                        {
                            if (p.Y <= 12)
                                m.Result = new IntPtr((int)Win32Api.HitTest.HTTOPRIGHT);
                            else if (p.Y >= (ClientSize.Height - 12))
                                m.Result = new IntPtr((int)Win32Api.HitTest.HTBOTTOMRIGHT);
                            else
                                m.Result = new IntPtr((int)Win32Api.HitTest.HTRIGHT);
                        }
                        else
                        {
                            if (p.Y <= 12)
                                m.Result = new IntPtr((int)Win32Api.HitTest.HTTOP);
                            else if (p.Y >= (ClientSize.Height - 12))
                                m.Result = new IntPtr((int)Win32Api.HitTest.HTBOTTOM);
                        }
                    }
                    break;
                case (int)Win32Messages.WM_NCPAINT:
                    // Base is never called here, so the system frame is not painted; with
                    // composition on, the DWM shadow is set up again on each non-client paint.
                    if (ShowShadow && aeroEnabled)
                    {
                        PaintShadow();
                    }
                    break;
                case (int)Win32Messages.WM_GETMINMAXINFO:
                    // Answered here without base, so WmGetMinMaxInfo alone sets the limits.
                    WmGetMinMaxInfo(ref m);
                    break;
                case (int)Win32Messages.WM_WINDOWPOSCHANGED:
                    // The flag is cleared right after base returns, so it affects only
                    // CreateParams reads made while this message is being handled.
                    posChanged = true;
                    base.WndProc(ref m);
                    posChanged = false;
                    break;
                case (int)Win32Messages.WM_NCACTIVATE:
                    // Handled without base, so the system does not redraw a caption when
                    // activation changes.
                    WmNcActive(ref m);
                    break;
                // Returning without base leaves the non-client area zero-sized, so the client area
                // covers the whole window.
                case (int)Win32Messages.WM_NCCALCSIZE:
                    //取消白色标题栏
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        private void WmGetMinMaxInfo(ref Message m)
        {
            // Reads the MINMAXINFO that the system passed by pointer, edits it, and writes it back
            // at the end; without the final StructureToPtr, the edits are lost.
            MINMAXINFO mmi = (MINMAXINFO)Marshal.PtrToStructure(m.LParam, typeof(MINMAXINFO));
            // A set MaximumSize limits only the track size; otherwise the maximized window fills
            // the working area plus BorderWidth on the left, right and bottom.
            if (this.MaximumSize != Size.Empty)
            {
                mmi.maxTrackSize = this.MaximumSize;
            }
            else
            {
                Rectangle workingArea = Screen.GetWorkingArea(this);
                // The position is relative to the monitor the window is on.
                Rectangle bounds = Screen.FromControl(this).Bounds;
                // Example: a monitor at (0,0) with a 1920x1040 working area and BorderWidth 2
                // gives maxPosition (-2, 0) and maxTrackSize 1924x1042, placing two pixels off the
                // left, right and bottom of the working area.
                mmi.maxPosition = new Point(workingArea.X - bounds.X - BorderWidth, workingArea.Y - bounds.Y);
                mmi.maxTrackSize = new Size(workingArea.Width + BorderWidth * 2, workingArea.Height + BorderWidth);
            }
            if (this.MinimumSize != Size.Empty)
            {
                mmi.minTrackSize = this.MinimumSize;
            }
            Marshal.StructureToPtr(mmi, m.LParam, false);
        }

        private void WmNcActive(ref Message m)
        {
            // A WParam of 1 counts as active; any other value counts as inactive.
            if (m.WParam.ToInt32() == 1)
            {
                mActive = true;
            }
            else
            {
                mActive = false;
            }

            // A result of 1 lets the activation change proceed, and Invalidate repaints the form
            // afterwards.
            m.Result = new IntPtr(1);
            this.Invalidate();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams parameter = base.CreateParams;

                // Each read refreshes aeroEnabled, so a change in composition is picked up when
                // the handle is recreated; the class drop shadow is used only when composition is
                // off.
                if (ShowShadow)
                {
                    aeroEnabled = CheckAeroEnabled();
                    if (!aeroEnabled)
                        parameter.ClassStyle |= (int)Win32WindowClassStyleFlags.CS_DROPSHADOW;
                }
                // Outside the designer, window styles are set from ControlBox, MinimizeBox and
                // MaximizeBox, even though FormBorderStyle is None.
                if (!this.DesignMode)
                {
                    parameter.Style |= 0x00040000;         // adding thick frame style

                    if (this.ControlBox)
                    {
                        parameter.Style |= 0x00080000;     // adding sysmenu style
                    }

                    if (this.MinimizeBox)
                    {
                        parameter.Style |= 0x00020000;     // adding minimize button
                    }

                    if (!this.MaximizeBox)
                    {
                        parameter.Style &= ~0x00010000;    // removing maximize button
                    }

                    // While a position change is being handled, the frame and system menu styles
                    // are removed again.
                    if (this.posChanged)
                    {
                        parameter.Style &= unchecked((int)~0x000C0000); // removing thick frame and sysmenu styles
                        parameter.ExStyle &= unchecked((int)~0x00000101); // removing dialog frame and window edge styles
                    }
                }
                return parameter;
            }
        }

        private bool CheckAeroEnabled()
        {
            // DWM is queried only on major version 6 or later; on earlier systems, composition
            // counts as off.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                int enabled = 0;
                Win32Api.DwmIsCompositionEnabled(ref enabled);
                // DwmIsCompositionEnabled writes its result into enabled; only 1 is taken as on.
                return enabled == 1;
            }
            return false;
        }

        private void PaintShadow()
        {
            // Sets DWM window attribute 2 to the value 2, then extends the frame one pixel into
            // the client area on each side; WndProc calls this on every WM_NCPAINT while
            // composition is on.
            int attrValue = 2;
            Win32Api.DwmSetWindowAttribute(this.Handle, 2, ref attrValue, sizeof(int));

            MARGINS margins = new MARGINS
            {
                BottomHeight = 1,
                LeftWidth = 1,
                RightWidth = 1,
                TopHeight = 1
            };
            Win32Api.DwmExtendFrameIntoClientArea(this.Handle, ref margins);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup; FormBorderStyle None removes the standard frame, which the rest of the
        /// class replaces.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BaseForm";
            this.Text = "BaseForm";
            this.ResumeLayout(false);

        }
    }
}
