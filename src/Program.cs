using System;
using System.Drawing;
using System.Windows.Forms;

namespace DraneRex
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            // log.txt lands beside the exe.
            Log.Start(Application.StartupPath);
            Banner banner = new Banner();
            banner.EndClicked += delegate { Log.Write("Session ended by End"); Application.Exit(); };
            // No caller names a monitor, so the primary one is used.
            banner.ShowOn(Rectangle.Empty);
            Log.Write("Banner shown");
            Application.Run();
        }
    }
}
