/*
 * Defines a WinForms button that paints its face as a linear gradient between two colors at a
 * chosen angle, with its text centered on top. Setting any of the three appearance properties
 * repaints at once only when the button has a window handle and is visible. Otherwise the new
 * value shows at the next paint.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Velsavex.Forms
{
    public class GradientButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// Static, so all instances share one StringFormat. Every constructor sets the same
        /// centered alignment on it.
        /// </summary>
        private static StringFormat format = new StringFormat();
        private Color startColor;
        private Color endColor;
        private float angle;

        public GradientButton()
        {
            this.startColor = SystemColors.InactiveCaption;
            this.endColor = SystemColors.ActiveCaption;
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            this.angle = 0;
        }
        public Color EndColor
        {
            get
            {
                return endColor;
            }
            set
            {
                endColor = value;
                if (IsHandleCreated && Visible)
                {
                    Invalidate();
                }
            }
        }
        public Color StartColor
        {
            get
            {
                return startColor;
            }
            set
            {
                startColor = value;
                if (IsHandleCreated && Visible)
                {
                    Invalidate();
                }
            }
        }
        public float Angle
        {
            get
            {
                return angle;
            }
            set
            {
                angle = value;
                if (IsHandleCreated && Visible)
                {
                    Invalidate();
                }
            }
        }
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            Graphics g = pe.Graphics;
            Rectangle rect = ClientRectangle;
            // Shrinking the rectangle by 2 pixels on each side leaves the border drawn by
            // base.OnPaint visible around the gradient. Example: a 75×23 client area becomes 71×19
            // at (2,2).
            rect.Inflate(-2, -2);
            // The angle is in degrees, clockwise from the x-axis. At 0 the gradient runs from
            // startColor on the left to endColor on the right.
            using (Brush grad = new LinearGradientBrush(new Rectangle(rect.X, rect.Y, rect.Width, rect.Height), startColor, endColor, angle))
            using (Brush text = new SolidBrush(this.ForeColor))
            {
                g.FillRectangle(grad, rect);
                g.DrawString(this.Text, this.Font, text, rect, format);
            }
        }
    }
}
