/*
 * Starts the Windows Forms app on an STA thread and shows Form1 until it closes.
 */
using System;
using System.Windows.Forms;

namespace dravalio.schoolmaster.hwpctrl_hamsu
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
