/*
 * Splitter that paints its own face: a background fill and a 115-pixel grip centred vertically,
 * with 30 rows of small two-tone dots. While the pointer is over it, the grip and background are
 * highlighted. Mouse movement sets the highlight once per entry and repaints, leaving clears it,
 * and resizing repaints so the grip stays centred.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Raldevel.PositionCharts
{
    public class CSplitter: Splitter
    {
        Rectangle rr;
        bool firstTime = false;
        bool capture = false;
        Color oldBackColor;

        public CSplitter()
        {
            oldBackColor = BackColor;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Width is forced to 4 on every paint, even though the grip rectangle is 8 wide.
            Width = 4;
            Graphics g = e.Graphics;
            Rectangle r = ClientRectangle;

            g.FillRectangle(new SolidBrush(BackColor), r);

            // Centring example: with a client height of 215, the grip top is (215 - 115) / 2 =
            // 100.
            rr = new Rectangle(r.X, r.Y + (r.Height - 115) / 2, 8, 115);

            if (!capture)
            {
                g.FillRectangle(new SolidBrush(Color.LightSteelBlue), new Rectangle(rr.X + 1, rr.Y, 6, 115));
                BackColor = oldBackColor;
            }
            else
            {
                BackColor = Color.LightSteelBlue;
                g.FillRectangle(new SolidBrush(Color.FromArgb(255, 161, 181, 197)), new Rectangle(rr.X + 1, rr.Y, 6, 115));
            }

            g.DrawLine(new Pen(SystemColors.ControlDark, 1.0f), rr.X + 1, rr.Y, rr.X + rr.Width - 2, rr.Y);
            g.DrawLine(new Pen(SystemColors.ControlDark, 1.0f), rr.X + 1, rr.Y + rr.Height, rr.X + rr.Width - 2, rr.Y + rr.Height);

            int xx = rr.X + 2;
            int yy = rr.Y + 14;

            // Dot pairs sit 3 pixels apart, starting 14 pixels below the grip top and spanning 90
            // pixels.
            for (int i = 0; i < 30; i++)
            {
                g.DrawLine(new Pen(SystemColors.ControlLightLight), xx, yy + i * 3, xx + 1, 1 + yy + i * 3);
                g.DrawLine(new Pen(SystemColors.ControlDarkDark), xx + 1, yy + 1 + i * 3, xx + 2, 2 + yy + i * 3);
            }

            g.Dispose();
        }

        protected override void OnResize(EventArgs e)
        {
            Invalidate();
            base.OnResize(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // firstTime limits the repaint to the first move after the pointer enters, and
            // OnMouseLeave resets it.
            if (ClientRectangle.Contains(new Point(e.X, e.Y)) && !firstTime)
            {
                firstTime = true;
                capture = true;
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            firstTime = false;
            capture = false;
            Invalidate();
            base.OnMouseLeave(e);
        }



    }
}
