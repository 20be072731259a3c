/*
 * Exposes a COM-visible IDialog that opens one shared MainForm modally from View and ViewModal,
 * ignoring their arguments and returning 0.
 */
using System;
using System.Runtime.InteropServices;
using UIACTIVEXLib;
using System.Windows.Forms;

namespace MYF2014
{
    [Guid("746D33A2-CCBA-407B-AAFC-E83BFDF04D30")]
    [ComVisible(true)]
    public class ViewMainForm : IDialog
    {

        public string Caption
        {
            // Assignments are discarded, so Caption always returns the fixed text.
            set { }
            get { return "ΜΥΦ 2014"; }
        }
        /// <summary>
        /// Created once per instance and reused by every View call.
        /// </summary>
        MainForm form = new MainForm();
        public ViewMainForm()
        {
        }

        public int View(object Object, int ParentWindow, int ViewInFrame)
        {
            form.ShowDialog();
            return 0;
        }

        public int ViewModal(object Object)
        {
            form.ShowDialog();
            return 0;
        }
    }
}
