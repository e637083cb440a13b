/*
 * Entry point that starts the GZIPメイン window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    ///  じぃ～じっぷくんのメインクラスです。
    /// </summary>
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Run returns once the main window is closed.
            Application.Run(new GZIPメイン());
        }
    }
}
