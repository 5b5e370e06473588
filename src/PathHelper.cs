using System.Drawing;
using System.Drawing.Drawing2D;

namespace Brivato.Erp.PushIMSetup
{
    public static class PathHelper
    {
        /// <summary>
        /// The border outline of a control of the given size: a rectangle from start, one pixel
        /// in on the right and bottom so a 1 px pen stays inside the control.
        /// </summary>
        public static GraphicsPath SetPath(Point start, int width, int height)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(new Rectangle(start.X, start.Y, width - 1, height - 1));
            return path;
        }
    }
}
