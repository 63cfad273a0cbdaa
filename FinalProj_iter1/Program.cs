using System;
using System.Windows.Forms;

namespace Decryptor
{
    static class Program
    {
        //the main entry point of the decryptor.
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the main window closes, running its message loop here.
            Application.Run(new Form1());
        }
    }
}
