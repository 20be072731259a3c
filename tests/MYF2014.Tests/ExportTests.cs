/*
 * Runs the export on the grouped October list. It checks that the saved workbook's Main sheet
 * holds a bold header row followed by the list's rows, column for column. A timer answers the save
 * dialog that the handler opens while that dialog is up.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OfficeOpenXml;
using Xunit;
using static MYF2014.Tests.Dialog;

namespace MYF2014.Tests
{
    public class ExportTests
    {
        [Fact]
        public void ExportComputesTheListAndWritesItsRowsUnderTheHeaders()
        {
            string workbook = TempPath() + ".xlsx";
            string[] listRows = null;
            Run(Doc("Invoice", "ΤΔΑ", 101, "2026-10-05", 1240, 240, 1, "800000001") +
                Doc("CreditInvoice", "ΠΙΣ", 3, "2026-10-20", 124, 24, 1, "800000002"),
                form =>
                {
                    // The save dialog is answered from here: its file name box and its Save button.
                    Timer answer = new Timer { Interval = 100 };
                    // A Windows Forms timer ticks on the UI thread, so it keeps firing while the
                    // modal save dialog runs its own message loop. It takes the first open form
                    // other than the main one as that dialog.
                    answer.Tick += delegate
                    {
                        Form saveDialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
                        if (saveDialog != null)
                        {
                            // Stopped first so that a later tick cannot type into another form.
                            answer.Stop();
                            saveDialog.ActiveControl.Text = workbook;
                            ((Button)saveDialog.AcceptButton).PerformClick();
                        }
                    };
                    answer.Start();
                    Click(form, "ExportToExcelBtn_Click", "2026-10-01", "2026-10-31", false);
                    listRows = Rows(Get<ListView>(form, "TaxDocList"));
                });

            using (ExcelPackage excel = new ExcelPackage(new FileInfo(workbook)))
            {
                ExcelWorksheet sheet = excel.Workbook.Worksheets["Main"];
                // Takes each used row up to Dimension.End.Row and joins the shown text of its
                // first five cells with "|", for comparison with the list rows.
                string[] rows = Enumerable.Range(1, sheet.Dimension.End.Row)
                    .Select(r => string.Join("|", Enumerable.Range(1, 5).Select(c => sheet.Cells[r, c].Text))).ToArray();
                Assert.Equal(new[] { "Είδος Στοιχείου|ΑΦΜ|Πλήθος Στοιχείων|Αξία Συναλλαγής|Φ.Π.Α." }.Concat(listRows), rows);
                Assert.Equal(new[] { "Τιμολόγια Χρεωστικά|800000001|1|1240|240", "Τιμολόγια Πιστωτικά|800000002|1|124|24" }, listRows);
                Assert.True(sheet.Cells["A1"].Style.Font.Bold);
            }
        }
    }
}
