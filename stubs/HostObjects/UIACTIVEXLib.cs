// Stand-in for the host program's COM type library (UIACTIVEXLib): the dialog interface through
// which the host opens a plug-in.
namespace UIACTIVEXLib
{
    public interface IDialog
    {
        string Caption { get; set; }

        int View(object Object, int ParentWindow, int ViewInFrame);

        int ViewModal(object Object);
    }
}
