/*
 * Builds a borderless, topmost, red tool window holding a status row and an End button, and raises
 * EndClicked when that button is clicked. Mouse handlers on the form, its row panel and both
 * labels share the dragging flag and the dragFrom point, so a left-button drag moves the window by
 * however far the cursor travels. ShowOn shows the window first and then reads Width and Height to
 * park it 16 pixels in from the bottom-right of the chosen monitor's working area.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DraneRex
{
    // "Remote support active" bar — always on top, never steals focus, draggable.
    // Placed in the corner of the monitor it is asked to show on.
    internal sealed class Banner : Form
    {
        /// <summary>
        /// Win32 extended window style bits that CreateParams ORs into the window's creation style.
        /// </summary>
        private const int WS_EX_TOPMOST = 0x00000008;
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_NOACTIVATE = 0x08000000;

        private readonly Button end;
        private Point dragFrom;
        private bool dragging;

        public event Action EndClicked;

        public Banner()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.FromArgb(192, 37, 37);
            ForeColor = Color.White;
            AutoScaleMode = AutoScaleMode.Dpi; // stay crisp on every monitor, whatever its DPI
            AutoScaleDimensions = new SizeF(96f, 96f);
            Font = new Font("Segoe UI", 10f, FontStyle.Bold);
            Text = "Windows PC Support: remote support active";
            Padding = new Padding(10, 6, 6, 6);

            FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, BackColor = Color.Transparent, Margin = Padding.Empty, Padding = Padding.Empty };
            Label dot = new Label { Text = "●", AutoSize = true, Margin = new Padding(0, 6, 4, 0), Font = new Font("Segoe UI", 9f) };
            Label label = new Label { Text = "Remote support active · Bluefield Repairs", AutoSize = true, Margin = new Padding(0, 5, 12, 0) };
            end = new Button { Text = "End", AutoSize = true, FlatStyle = FlatStyle.Flat, BackColor = Color.White, ForeColor = Color.FromArgb(150, 20, 20), Margin = Padding.Empty, Padding = new Padding(8, 0, 8, 0), Cursor = Cursors.Hand, TabStop = false };
            end.FlatAppearance.BorderSize = 0;
            // The null check stops the click from throwing when nothing has subscribed to
            // EndClicked.
            end.Click += delegate { if (EndClicked != null) EndClicked(); };
            row.Controls.Add(dot); row.Controls.Add(label); row.Controls.Add(end);
            Controls.Add(row);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // The End button is left out, so pressing it never starts a drag and it keeps its hand
            // cursor.
            Control[] drag = { this, row, dot, label };
            foreach (Control c in drag)
            {
                c.MouseDown += delegate(object s, MouseEventArgs e) { if (e.Button == MouseButtons.Left) { dragging = true; dragFrom = Cursor.Position; } };
                // If dragFrom is (100,100) and the cursor is now at (110,95), the window moves by
                // (+10,-5); dragFrom is then reset so the next move is measured from this point.
                c.MouseMove += delegate { if (!dragging) return; Point p = Cursor.Position; Location = new Point(Location.X + p.X - dragFrom.X, Location.Y + p.Y - dragFrom.Y); dragFrom = p; };
                c.MouseUp += delegate { dragging = false; };
                c.Cursor = Cursors.SizeAll;
            }
        }

        protected override bool ShowWithoutActivation { get { return true; } } // never steal focus

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_TOPMOST | WS_EX_NOACTIVATE | WS_EX_TOOLWINDOW;
                return cp;
            }
        }

        public void ShowOn(Rectangle monitor)
        {
            // An empty rectangle falls back to the primary screen's bounds.
            Screen s = Screen.FromRectangle(monitor.IsEmpty ? Screen.PrimaryScreen.Bounds : monitor);
            if (!Visible) Show();
            Rectangle area = s.WorkingArea;
            // With a working area whose right edge is 1920 and bottom is 1040, a 300×40 banner
            // lands at (1604,984).
            Location = new Point(area.Right - Width - 16, area.Bottom - Height - 16);
            BringToFront();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Width-1 and Height-1 are used because DrawRectangle extends one pixel past the given
            // size, which would put the right and bottom edges outside the window.
            using (Pen pen = new Pen(Color.FromArgb(120, 0, 0)))
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }
    }
}
