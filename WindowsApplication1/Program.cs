using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// 程序入口。
    /// </summary>
    public class Program
    {
        [STAThread]
        static void Main()
        {
            // The loop runs until Login closes, so hiding Login keeps the program running.
            Application.Run(new Login());
        }
    }
}
