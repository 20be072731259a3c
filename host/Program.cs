// The example host: it does the host program's part and no more, creating the plug-in's dialog
// as the host creates it and opening it.
using System;
using UIACTIVEXLib;

namespace ExampleHost
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            IDialog dialog = new MYF2014.ViewMainForm();
            dialog.View(null, 0, 0);
        }
    }
}
