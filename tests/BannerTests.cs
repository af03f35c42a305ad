/*
 * Drives a Banner through its public calls and, where none exists, through its own protected mouse
 * handlers reached by reflection. Each test first shows the bar on the primary screen. It then
 * checks placement, dragging by the label, or the End button's event. The drag and click tests
 * reach the label and End by child index, so reordering the bar's controls breaks them.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Mono's Windows Forms crashes the test host when test classes run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DraneRex.Tests
{
    public sealed class BannerTests
    {
        // Raises the control's own mouse event, as a real press, move or release would.
        private static void Mouse(Control c, string what, MouseButtons button)
        {
            // A name with no matching handler leaves m null, and the Invoke below then fails.
            MethodInfo m = typeof(Control).GetMethod("OnMouse" + what, BindingFlags.Instance | BindingFlags.NonPublic);
            // The args carry position (0,0), so any move the tests assert must come from
            // Cursor.Position, which each test sets before calling.
            m.Invoke(c, new object[] { new MouseEventArgs(button, 1, 0, 0, 0) });
        }

        [Fact]
        public void ShowOnPlacesTheBarInsideTheBottomRightOfTheWorkingArea()
        {
            using (Banner banner = new Banner())
            {
                banner.ShowOn(Rectangle.Empty);
                Rectangle area = Screen.PrimaryScreen.WorkingArea;
                // With a working area from (0,0) to (1920,1040) and a 300 by 40 bar, the expected
                // corner is (1604, 984), a 16-pixel gap on the right and bottom.
                Point corner = new Point(area.Right - banner.Width - 16, area.Bottom - banner.Height - 16);
                Assert.True(banner.Visible);
                Assert.Equal(corner, banner.Location);

                // Moving the bar away first shows that a second ShowOn places it again, and that
                // full screen bounds still yield the working-area corner.
                banner.Location = new Point(10, 10);
                banner.ShowOn(Screen.PrimaryScreen.Bounds);
                Assert.Equal(corner, banner.Location);
            }
        }

        [Fact]
        public void LeftDragOnTheLabelMovesTheBarAndNothingElseDoes()
        {
            using (Banner banner = new Banner())
            {
                banner.ShowOn(Rectangle.Empty);
                Control row = banner.Controls[0];
                // The first child is taken as a row holding the label at index 1 and End at index
                // 2.
                Control label = row.Controls[1], end = row.Controls[2];
                Point start = banner.Location;

                Cursor.Position = new Point(100, 100);
                Mouse(label, "Down", MouseButtons.Left);
                Cursor.Position = new Point(105, 98);
                Mouse(label, "Move", MouseButtons.Left);
                // The cursor went from (100,100) to (105,98), so the bar shifts by +5,-2.
                Assert.Equal(new Point(start.X + 5, start.Y - 2), banner.Location);
                // The next move counts from where the cursor last was.
                Cursor.Position = new Point(107, 99);
                Mouse(label, "Move", MouseButtons.Left);
                // Adding +2,+1 to the earlier +5,-2 gives +7,-1 in all.
                Assert.Equal(new Point(start.X + 7, start.Y - 1), banner.Location);

                // Released, pressed with the right button, or pressed on End: no drag.
                Mouse(label, "Up", MouseButtons.Left);
                Cursor.Position = new Point(140, 140);
                Mouse(label, "Move", MouseButtons.None);
                Mouse(label, "Down", MouseButtons.Right);
                Cursor.Position = new Point(150, 120);
                Mouse(label, "Move", MouseButtons.Right);
                Mouse(end, "Down", MouseButtons.Left);
                Cursor.Position = new Point(170, 130);
                Mouse(label, "Move", MouseButtons.Left);
                Assert.Equal(new Point(start.X + 7, start.Y - 1), banner.Location);
            }
        }

        [Fact]
        public void EndRaisesEndClickedOnceAndNeedsNoSubscriber()
        {
            using (Banner banner = new Banner())
            {
                banner.ShowOn(Rectangle.Empty);
                Button end = (Button)banner.Controls[0].Controls[2];
                // This click has no subscriber and must not throw; it is not counted, because the
                // handler is added only after it.
                end.PerformClick();

                int ended = 0;
                banner.EndClicked += delegate { ended++; };
                end.PerformClick();
                Assert.Equal(1, ended);
            }
        }
    }
}
