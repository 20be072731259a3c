/*
 * Drives the form's Calculate_Click through Dialog.Run against a host data file built from Doc
 * rows, then reads the monthly XML files back from the Documents folder and compares them line by
 * line. Each month in the range that has documents gets its own file, named after our afm, the
 * year and the month, with its data under /packages/package. Detailed mode writes one
 * revenueInvoices line per sale document. Grouped mode writes per-party totals for sales, receipts
 * and purchases, and fills TaxDocList. The tests also pin which documents are dropped and how
 * month boundaries split the totals.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using static MYF2014.Tests.Dialog;

namespace MYF2014.Tests
{
    public class CalculateTests
    {
        /// <summary>
        /// Loads one month's file. The month is not zero-padded, so January 2027 is
        /// 099999999_2027_1.xml, as the month-change test expects.
        /// </summary>
        private static XmlDocument Month(string folder, int year, int month)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(folder, OurAfm + "_" + year + "_" + month + ".xml"));
            return doc;
        }

        /// <summary>
        /// Flattens each node the XPath selects into child=text pairs joined by "|", so one string
        /// pins the children's names, their order and their values at once. An empty child shows as
        /// "name=", as in nonObl= or cashreg_id=.
        /// </summary>
        private static string[] Lines(XmlDocument doc, string path)
        {
            return doc.SelectNodes(path).Cast<XmlNode>().Select(n => string.Join("|", n.ChildNodes.Cast<XmlNode>().Select(c => c.Name + "=" + c.InnerText))).ToArray();
        }

        [Fact]
        public void DetailedModeWritesASaleLinePerInvoiceIntoOneFilePerMonth()
        {
            // Five documents over October and November: three sales in October (one of them a
            // credit invoice), one October purchase (ForSale 0) from a supplier, and one sale in
            // November. The range covers both months.
            string folder = Run(
                Doc("Invoice", "ΤΔΑ", 101, "2026-10-05", 1240, 240, 1, "800000001") +
                Doc("ServiceInvoice", "ΤΠΥ", 7, "2026-10-12", 620, 120, 1, "800000002") +
                Doc("CreditInvoice", "ΠΙΣ", 3, "2026-10-20", 124, 24, 1, "800000001") +
                Doc("Invoice", "ΤΙΜ", 881, "2026-10-28", 310, 60, 0, "094000001") +
                Doc("Invoice", "ΤΔΑ", 102, "2026-11-03", 2480, 480, 1, "800000002"),
                form => Click(form, "Calculate_Click", "2026-10-01", "2026-11-30", true));

            // Exactly one file for each month that has documents, and no others.
            Assert.Equal(new[] { OurAfm + "_2026_10.xml", OurAfm + "_2026_11.xml" }, Directory.GetFiles(folder, OurAfm + "_*.xml").Select(Path.GetFileName).OrderBy(f => f));
            XmlDocument october = Month(folder, 2026, 10);
            XmlElement package = (XmlElement)october.SelectSingleNode("/packages/package");
            // branch is expected as 0, and actor_afm as the company's TaxRegNum from the host data
            // file.
            Assert.Equal(new[] { "0", "2026", "10", OurAfm }, new[] { "branch", "year", "month", "actor_afm" }.Select(package.GetAttribute));
            // Only the three October sales appear here. unique_id joins Series A and the number,
            // the credit invoice is marked credit, and the October purchase has no line in this
            // section.
            Assert.Equal(new[]
            {
                "unique_id=A101|afm=800000001|amount=1240|tax=240|note=normal|date=2026-10-05",
                "unique_id=A7|afm=800000002|amount=620|tax=120|note=normal|date=2026-10-12",
                "unique_id=A3|afm=800000001|amount=124|tax=24|note=credit|date=2026-10-20",
            }, Lines(october, "/packages/package/revenueInvoices[@action='replace']/invoice"));
            // The November sale lands in its own file, not in October's.
            Assert.Equal(new[] { "unique_id=A102|afm=800000002|amount=2480|tax=480|note=normal|date=2026-11-03" },
                Lines(Month(folder, 2026, 11), "/packages/package/revenueInvoices/invoice"));
        }

        [Fact]
        public void GroupedModeWritesTotalsPerPartyAndFillsTheList()
        {
            ListView list = null;
            // Grouped totals, worked through. The invoice and the service invoice to 800000001 add
            // to 1240+620=1860, with tax 240+120=360 and a count of 2. The two retail receipts
            // give 31+62=93 and 6+12=18. The received credit gives -12 and -2. Each purchase
            // supplier gets its own line.
            string folder = Run(
                Doc("Invoice", "ΤΔΑ", 101, "2026-10-05", 1240, 240, 1, "800000001") +
                Doc("ServiceInvoice", "ΤΠΥ", 7, "2026-10-12", 620, 120, 1, "800000001") +
                Doc("CreditInvoice", "ΠΙΣ", 3, "2026-10-20", 124, 24, 1, "800000001") +
                Doc("Retail", "ΑΛΠ", 55, "2026-10-21", 31, 6, 1, "") +
                Doc("Retail", "ΑΛΠ", 56, "2026-10-22", 62, 12, 1, "") +
                Doc("ReceiveCreditInvoice", "ΠΑΛ", 4, "2026-10-23", 12, 2, 1, "") +
                Doc("Invoice", "ΤΙΜ", 881, "2026-10-24", 310, 60, 0, "094000001") +
                Doc("Invoice", "ΤΙΜ", 882, "2026-10-25", 930, 180, 0, "094000002") +
                Doc("Invoice", "ΤΙΜ", 883, "2026-10-26", 100, 20, 0, "094000009") +
                Doc("CreditDisc", "ΠΕΚ", 12, "2026-10-27", 62, 12, 0, "094000002"),
                form =>
                {
                    Click(form, "Calculate_Click", "2026-10-01", "2026-10-31", false);
                    // Read while the form is still open, because Run closes the form once the job
                    // returns.
                    list = Get<ListView>(form, "TaxDocList");
                });

            XmlDocument october = Month(folder, 2026, 10);
            // Every grouped line carries 2026-10-27, the date of the month's last document, the
            // credit disc.
            Assert.Equal(new[]
            {
                "afm=800000001|amount=1860|tax=360|invoices=2|note=normal|date=2026-10-27",
                "afm=800000001|amount=124|tax=24|invoices=1|note=credit|date=2026-10-27",
            }, Lines(october, "/packages/package/groupedRevenues[@action='replace']/revenue"));
            Assert.Equal(new[]
            {
                "cashreg_id=|amount=93|tax=18|date=2026-10-27",
                "cashreg_id=|amount=-12|tax=-2|date=2026-10-27",
            }, Lines(october, "/packages/package/groupedCashRegisters[@action='replace']/cashregister"));
            // nonObl follows the supplier's ProduceMYF in the host data file: 1 for 094000001, 0
            // for 094000002, and empty for 094000009, which has no Supplier row. The credit disc
            // gives a separate credit line for its supplier.
            Assert.Equal(new[]
            {
                "afm=094000001|amount=310|tax=60|invoices=1|note=normal|date=2026-10-27|nonObl=1",
                "afm=094000002|amount=930|tax=180|invoices=1|note=normal|date=2026-10-27|nonObl=0",
                "afm=094000009|amount=100|tax=20|invoices=1|note=normal|date=2026-10-27|nonObl=",
                "afm=094000002|amount=62|tax=12|invoices=1|note=credit|date=2026-10-27|nonObl=0",
            }, Lines(october, "/packages/package/groupedExpenses[@action='replace']/expense"));
            // The list shows sales only, with no purchase rows. The receipts row is formatted with
            // N2 in the current culture while the invoice rows are not, so its expected text is
            // built with string.Format.
            Assert.Equal(new[]
            {
                "Τιμολόγια Χρεωστικά|800000001|2|1860|360",
                "Τιμολόγια Πιστωτικά|800000001|1|124|24",
                "Λιανικές|receipt|2|" + string.Format("{0:N2}|{1:N2}", 93.0, 18.0),
            }, Rows(list));
        }

        [Fact]
        public void GroupedModeWritesTheCreditsOfAMonthWithoutInvoicesOrReceipts()
        {
            // Only credit documents this time; each grouped section is still written, holding the
            // credit lines alone.
            string folder = Run(
                Doc("CreditInvoice", "ΠΙΣ", 3, "2026-10-20", 124, 24, 1, "800000001") +
                Doc("ReceiveCreditInvoice", "ΠΑΛ", 4, "2026-10-23", 12, 2, 1, "") +
                Doc("CreditDisc", "ΠΕΚ", 12, "2026-10-27", 62, 12, 0, "094000002"),
                form => Click(form, "Calculate_Click", "2026-10-01", "2026-10-31", false));

            XmlDocument october = Month(folder, 2026, 10);
            Assert.Equal(new[] { "afm=800000001|amount=124|tax=24|invoices=1|note=credit|date=2026-10-27" }, Lines(october, "//groupedRevenues/revenue"));
            Assert.Equal(new[] { "cashreg_id=|amount=-12|tax=-2|date=2026-10-27" }, Lines(october, "//groupedCashRegisters/cashregister"));
            Assert.Equal(new[] { "afm=094000002|amount=62|tax=12|invoices=1|note=credit|date=2026-10-27|nonObl=0" }, Lines(october, "//groupedExpenses/expense"));
        }

        [Fact]
        public void ARangeWithoutDocumentsWritesNoFile()
        {
            // The only document is dated October but the range is November. Run clears our earlier
            // files first, so the Documents folder must stay without any of ours.
            string folder = Run(Doc("Invoice", "ΤΔΑ", 1, "2026-10-05", 500, 96, 1, "800000001"),
                form => Click(form, "Calculate_Click", "2026-11-01", "2026-11-30", false));

            Assert.Empty(Directory.GetFiles(folder, OurAfm + "_*.xml"));
        }

        [Fact]
        public void ThresholdCancelledPartylessAndNamelessDocumentsAreLeftOut()
        {
            // With ValueOfInvoice at 500, invoice 1 at exactly 500 stays. Invoice 2 at 499.99
            // falls below the threshold, invoice 3 is marked canceled, invoice 4 has no client,
            // and invoice 5's Name is a single space, so only the first is counted.
            string folder = Run(
                Doc("Invoice", "ΤΔΑ", 1, "2026-10-05", 500, 96, 1, "800000001") +
                Doc("Invoice", "ΤΔΑ", 2, "2026-10-06", 499.99, 96, 1, "800000001") +
                Doc("Invoice", "ΤΔΑ", 3, "2026-10-07", 800, 150, 1, "800000001", "Ακυρωμένο") +
                Doc("Invoice", "ΤΔΑ", 4, "2026-10-08", 900, 170, 1, "") +
                Doc("Invoice", " ", 5, "2026-10-09", 700, 130, 1, "800000001"),
                form =>
                {
                    Get<TextBox>(form, "ValueOfInvoice").Text = "500";
                    Click(form, "Calculate_Click", "2026-10-01", "2026-10-31", false);
                });

            // The expected date 2026-10-08 is the partyless invoice's date, later than the counted
            // invoice's 2026-10-05.
            Assert.Equal(new[] { "afm=800000001|amount=500|tax=96|invoices=1|note=normal|date=2026-10-08" },
                Lines(Month(folder, 2026, 10), "//revenue"));
        }

        [Fact]
        public void AMonthChangeClosesTheMonthWithItsOwnTotalsAndLastDate()
        {
            // The range starts on 2026-10-31, so the invoice of 10-30 is left out. December has no
            // documents and gets no file, hence three files.
            string folder = Run(
                Doc("Invoice", "ΤΔΑ", 1, "2026-10-30", 100, 24, 1, "800000001") +
                Doc("Invoice", "ΤΔΑ", 2, "2026-10-31", 200, 48, 1, "800000001") +
                Doc("Invoice", "ΤΔΑ", 3, "2026-11-01", 400, 96, 1, "800000001") +
                Doc("Invoice", "ΤΔΑ", 4, "2027-01-02", 800, 192, 1, "800000001"),
                form => Click(form, "Calculate_Click", "2026-10-31", "2027-01-02", false));

            Assert.Equal(3, Directory.GetFiles(folder, OurAfm + "_*.xml").Length);
            // Each month holds only its own document (200, 400 and 800), not running totals.
            Assert.Equal(new[] { "afm=800000001|amount=200|tax=48|invoices=1|note=normal|date=2026-10-31" }, Lines(Month(folder, 2026, 10), "//revenue"));
            Assert.Equal(new[] { "afm=800000001|amount=400|tax=96|invoices=1|note=normal|date=2026-11-01" }, Lines(Month(folder, 2026, 11), "//revenue"));
            Assert.Equal(new[] { "afm=800000001|amount=800|tax=192|invoices=1|note=normal|date=2027-01-02" }, Lines(Month(folder, 2027, 1), "//revenue"));
        }
    }
}
