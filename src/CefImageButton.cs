/*
 * PictureBox-based button that changes its look on mouse events and can draw text and a border.
 * For each state (normal, hover and pressed), an image, if set, replaces BackgroundImage;
 * otherwise BackColor takes that state's color. Entering and hovering show the hover look,
 * pressing shows the pressed look and takes focus, and both leaving and releasing restore the
 * normal look. OnPaint draws Content and the border over whatever the base PictureBox painted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brivato.Erp.PushIMSetup
{
    public class CefImageButton : PictureBox
    {
        Image normalImage;
        [Browsable(true), Description("普通状态下的图片")]
        public Image NormalImage
        {
            get
            {
                return this.normalImage;
            }
            set
            {
                this.normalImage = value;
            }
        }

        [Browsable(true), Description("普通状态下的背景色")]
        public Color NormalColor { get; set; } = Color.White;

        Image hoverImage;
        [Browsable(true), Description("悬停状态下的图片")]
        public Image HoverImage
        {
            get
            {
                return this.hoverImage;
            }
            set
            {
                this.hoverImage = value;
            }
        }

        [Browsable(true), Description("悬停状态下的背景色")]
        public Color HoverColor { get; set; } = Color.FromArgb(245, 248, 250);

        Image clickImage;
        [Browsable(true), Description("点击状态下的图片")]
        public Image ClickImage
        {
            get
            {
                return this.clickImage;
            }
            set
            {
                this.clickImage = value;
            }
        }

        [Browsable(true), Description("点击状态下的背景色")]
        public Color ClickColor { get; set; } = Color.FromArgb(235, 238, 240);

        string content;
        [Browsable(true), Description("按钮文本")]
        public string Content
        {
            get
            {
                return this.content;
            }
            set
            {
                this.content = value;
            }
        }

        [Browsable(true), Description("按钮文本颜色"), DefaultValue(typeof(Color), "0,0,0")]
        public Color TextColor { get; set; } = Color.Black;

        Font textFont;
        [Browsable(true), Description("按钮文本字体")]
        public Font TextFont
        {
            get
            {
                return this.textFont;
            }
            set
            {
                this.textFont = value;
            }
        }

        bool hasBorder;
        [Browsable(true), Description("按钮文本字体"), DefaultValue(false)]
        public bool HasBorder
        {
            get
            {
                return this.hasBorder;
            }
            set
            {
                this.hasBorder = value;
            }
        }

        [Browsable(true), Description("边框颜色")]
        public Color BorderColor { get; set; } = Color.FromArgb(213, 213, 213);

        /// <summary>
        /// BackColor starts Transparent, so a button without images shows its state colors only
        /// after the first mouse event; Stretch scales each state image to the button size.
        /// </summary>
        public CefImageButton()
        {
            BackColor = Color.Transparent;

            Cursor = Cursors.Hand;
            BackgroundImageLayout = ImageLayout.Stretch;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            // Text is drawn only when Content is non-empty, over the full control bounds in
            // TextFont and TextColor.
            if (!string.IsNullOrEmpty(content))
            {
                var stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;
                TextRenderer.DrawText(pe.Graphics, content, textFont, new Rectangle(0, 0, Width, Height), TextColor);
                stringFormat.Dispose();
            }

            // The border follows the path PathHelper.SetPath builds for the control size, drawn
            // one pixel wide in BorderColor.
            if (hasBorder)
            {
                Pen pen = new Pen(BorderColor, 1f);
                using (var path = PathHelper.SetPath(Point.Empty, this.Width, this.Height))
                {
                    pe.Graphics.DrawPath(pen, path);
                }
                pen.Dispose();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // An image takes priority, and the color is used only when no hover image is set; if
            // both are set, only the image shows.
            if (hoverImage != null)
            {
                this.BackgroundImage = hoverImage;
            }
            else
            {
                this.BackColor = HoverColor;
            }
            this.Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // The same restore runs on mouse up, so after releasing over the button the normal
            // look shows, not the hover look.
            if (normalImage != null)
            {
                this.BackgroundImage = normalImage;
            }
            else
            {
                this.BackColor = NormalColor;
            }
            this.Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            if (clickImage != null)
            {
                this.BackgroundImage = clickImage;
            }
            else
            {
                this.BackColor = ClickColor;
            }
            this.Invalidate();
            // Taking focus on press moves focus away from any text box, such as the path box in
            // FolderSelector.
            this.Focus();
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            if (normalImage != null)
            {
                this.BackgroundImage = normalImage;
            }
            else
            {
                this.BackColor = NormalColor;
            }
            this.Invalidate();

            base.OnMouseUp(mevent);
        }

        /// <summary>
        /// Applies the same hover look as OnMouseEnter.
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
            if (hoverImage != null)
            {
                this.BackgroundImage = hoverImage;
            }
            else
            {
                this.BackColor = HoverColor;
            }
            this.Invalidate();
            base.OnMouseHover(e);
        }
    }
}
