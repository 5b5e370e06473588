/*
 * Hand-painted progress bar: after the base paint, it fills a BgColor rectangle whose width is
 * proportional to Value over Maximum, inset by DefaultPadding on every side.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Brivato.Erp.PushIMSetup
{
    public class ProgressBarEx : ProgressBar
    {
        public Color BgColor { get; set; }

        public ProgressBarEx()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            SolidBrush sb = new SolidBrush(BgColor);
            Rectangle rec = new Rectangle(0, 0, Width, Height);
            rec.Height = rec.Height - (DefaultPadding.All * 2);
            // Example: Width 520, Value 50 and Maximum 100 give 260 pixels minus twice the
            // padding.
            rec.Width = (int)(rec.Width * ((double)Value / Maximum)) - DefaultPadding.All * 2;
            e.Graphics.FillRectangle(sb, DefaultPadding.All, DefaultPadding.All, rec.Width, rec.Height);
            sb.Dispose();
        }
    }
}
