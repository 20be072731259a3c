/*
 * Turns the tax documents of a chosen date range into monthly XML packages of grouped totals or
 * per-invoice detail, shows the totals in a list, exports that list to Excel, and uploads the
 * packages as zipped multipart HTTP posts. CalculateData merges and sorts the documents by date,
 * sends each accepted one to a Collect method that adds it to per-party dictionaries, and calls
 * AddTotals whenever the month changes. AddTotals writes the month into the current XmlDocument,
 * saves it, queues it in FilesToUpload and starts a new document. The dictionaries, xmlDoc,
 * LastValidDate and FilesToUpload are shared form state. MainForm_Load has to run before a
 * calculation, because it sets Sale and the tax number that CreatePackage stamps on each package.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ORDERSERVERLib;
using System.Xml;
using PRESISTENTCOMLib;
using INVOICESYSTEMLib;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using securitySYSTEMLib;
using OfficeOpenXml;
using SALESAPPREGLib;
using OfficeOpenXml.Style;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace MYF2014
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Source of the tax documents and supplier lookups. MainForm_Load replaces this initial
        /// instance with the first item of the factory's collection.
        /// </summary>
        private ISalesDepartment Sale = new SalesDepartment();
        /// <summary>
        /// Receipt accumulators use the single key "receipt", so each month's retail documents add
        /// up into one entry. The Total, Vat and Items dictionaries of a group always receive the
        /// same keys, and AddTotals relies on this when it indexes Vat and Items by each Total key.
        /// </summary>
        private Dictionary<String, Double> ReceitpsTotal = new Dictionary<string, double>();
        private Dictionary<String, Double> ReceitpsVat = new Dictionary<string, double>();
        private Dictionary<String, Double> ReceitpsItems = new Dictionary<string, double>();

        /// <summary>
        /// Accumulators for documents matched as IReceiveCreditInvoice. They also use the single
        /// "receipt" key and are written out with negated amounts.
        /// </summary>
        private Dictionary<String, Double> CreditReceitpsTotal = new Dictionary<string, double>();
        private Dictionary<String, Double> CreditReceitpsVat = new Dictionary<string, double>();
        private Dictionary<String, Double> CreditReceitpsItems = new Dictionary<string, double>();

        /// <summary>
        /// Sales invoice accumulators keyed by the party's afm: summed Total, summed VatAmount, and
        /// a document count stored as a double.
        /// </summary>
        private Dictionary<String, Double> InvoicesTotal = new Dictionary<string, double>();
        private Dictionary<String, Double> InvoicesVat = new Dictionary<string, double>();
        private Dictionary<String, Double> InvoicesItems = new Dictionary<string, double>();

        private Dictionary<String, Double> CreditsTotal = new Dictionary<string, double>();
        private Dictionary<String, Double> CreditsVat = new Dictionary<string, double>();
        private Dictionary<String, Double> CreditsItems = new Dictionary<string, double>();

        /// <summary>
        /// Purchase-side invoice accumulators keyed by the supplier's afm, filled by
        /// CollectExpensesInvoices.
        /// </summary>
        private Dictionary<String, Double> ExpensesInvoicesTotal = new Dictionary<string, double>();
        private Dictionary<String, Double> ExpensesInvoicesVat = new Dictionary<string, double>();
        private Dictionary<String, Double> ExpensesInvoicesItems = new Dictionary<string, double>();

        /// <summary>
        /// Purchase-side credit accumulators keyed by afm, filled by CollectCreditExpensesInvoices.
        /// </summary>
        private Dictionary<String, Double> ExpensesCreditsTotal = new Dictionary<string, double>();
        private Dictionary<String, Double> ExpensesCreditsVat = new Dictionary<string, double>();
        private Dictionary<String, Double> ExpensesCreditsItems = new Dictionary<string, double>();

        /// <summary>
        /// Date of the most recently processed document. A month is flushed before this is
        /// overwritten, so during a flush it still holds the last date of the finished month, and
        /// AddTotals stamps that date on every grouped row.
        /// </summary>
        private DateTime LastValidDate;
        /// <summary>
        /// Company tax number read at load time, written as the actor_afm attribute of every
        /// package and used in every file name.
        /// </summary>
        private string OurAFM;
        /// <summary>
        /// Document for the month currently being built. Each flush queues it and replaces it with
        /// a fresh one from XMLHeaderCreate.
        /// </summary>
        private XmlDocument xmlDoc;
        /// <summary>
        /// Finished monthly documents waiting to be sent. It is cleared at the start of each
        /// calculation and read by UploadBtn_Click.
        /// </summary>
        private List<XmlDocument> FilesToUpload = new List<XmlDocument>();

        public MainForm()
        {
            InitializeComponent();
        }

        private void Calculate_Click(object sender, EventArgs e)
        {
            CalculateData();
        }

        /// <summary>
        /// Rebuilds all monthly packages for the FromDate–ToDate range. It fetches two document
        /// sets, merges and sorts them, accumulates each accepted document, and flushes each month
        /// through AddTotals.
        /// </summary>
        private void CalculateData()
        {
            // A fresh document must exist before the first CreatePackage call, because packages
            // are created on xmlDoc.
            XMLHeaderCreate();

            // Two calls differ only in the third argument, 1 and 0. Their results are merged
            // below, and each document's ForSale later decides whether it goes to the sales side
            // or the purchase side.
            IPsetItemCol taxDocs = Sale.GetTaxDocs(FromDate.Value, ToDate.Value, 1, new Guid("00000000-0000-0000-C000-000000000046"));
            IPsetItemCol taxDocsPur = Sale.GetTaxDocs(FromDate.Value, ToDate.Value, 0, new Guid("00000000-0000-0000-C000-000000000046"));
            Int32 allDocs = taxDocs.Count();
            Int32 allDocsPur = taxDocsPur.Count();
            // Earlier results are discarded so that a repeated calculation neither adds to old
            // totals nor queues old files again.
            ClearDictionaries();
            FilesToUpload.Clear();

            TaxDocList.Items.Clear();
            double testValue = 0;
            // The threshold is the number typed in ValueOfInvoice. An empty or unparsable entry
            // leaves it at 0, so every document with a non-negative Total passes the filter.
            Double.TryParse(ValueOfInvoice.Text, out testValue);

            List<ITaxDoc> taxDocsToUse = new List<ITaxDoc>();

            // The COM collection is indexed from 1, so Item(i + 1) walks positions 1 to Count.
            // Documents whose Name is blank or only spaces are dropped.
            for (int i = 0; i < allDocs; i++)
            {
                ITaxDoc aDoc = (taxDocs.Item(i + 1) as ITaxDoc);
                if (aDoc.Name.Trim() == String.Empty)
                    continue;

                taxDocsToUse.Add(aDoc);
            }

            for (int i = 0; i < allDocsPur; i++)
            {
                ITaxDoc aDoc = (taxDocsPur.Item(i + 1) as ITaxDoc);
                if (aDoc.Name.Trim() == String.Empty)
                    continue;

                taxDocsToUse.Add(aDoc);
            }

            // The order by date and then name keeps each month's documents together, which the
            // month-change check depends on. The query is deferred, so each foreach below runs the
            // sort again.
            var sortedTaxDocs = taxDocsToUse
                .OrderBy(taxDoc => taxDoc.TaxDocDate)
                .ThenBy(taxDoc => taxDoc.Name);


            // Zero marks "no month yet", so the first document starts a package without flushing
            // anything.
            int month = 0;
            int year = 0;

            // This holds the note of the last collected invoice ("normal" or "credit") and is
            // carried from one iteration to the next. Only the Collect methods assign it.
            string typeString = "";
            XmlNode packageNode = null;

            //Debug
            foreach (ITaxDoc taxDoc in sortedTaxDocs)
            {
                // Writes each document's name and number to the console before processing. Nothing
                // else depends on it.
                Console.WriteLine(taxDoc.Name + " - " + taxDoc.TaxDocNumber);
            }

            foreach (ITaxDoc taxDoc in sortedTaxDocs)
            {
                // This is set only when the document matched a known kind and was added to a
                // dictionary. Only then may a detailed invoice element be written for it.
                bool fiscalWritten = false;

                // Documents arrive sorted by date, so a month/year change happens once per month.
                // That is when the finished month is flushed and a new package is started. The
                // flush must run before month, year and LastValidDate are overwritten.
                if (month != taxDoc.TaxDocDate.Month || year != taxDoc.TaxDocDate.Year)
                {
                    // The zero check skips the flush for the first document, because there is no
                    // earlier month yet.
                    if (month != 0 && year != 0)
                    {
                        AddTotals(packageNode);
                    }

                    month = taxDoc.TaxDocDate.Month;
                    year = taxDoc.TaxDocDate.Year;

                    // This runs after AddTotals has replaced xmlDoc, so the new month's package
                    // goes into a fresh document. The branch attribute is always "0".
                    packageNode = xmlDoc.DocumentElement.AppendChild(CreatePackage("0", year, month));
                    // In detailed mode each package gets a revenueInvoices container with action
                    // "replace". Detail elements are later found again by XPath and appended to
                    // it.
                    if (DetailedInvoicesBtn.Checked)
                    {
                        XmlNode revenueInvoices = xmlDoc.CreateElement("revenueInvoices");

                        XmlAttribute revenueAction = xmlDoc.CreateAttribute("action");
                        revenueAction.Value = "replace";
                        revenueInvoices.Attributes.Append(revenueAction);


                        packageNode.AppendChild(revenueInvoices);
                    }
                }

                // This updates for every sorted document, even those filtered out below, so it
                // ends up as the month's latest document date.
                LastValidDate = taxDoc.TaxDocDate;

                IPayTaxDoc payTaxDoc = taxDoc as IPayTaxDoc;

                // Only payable documents pass. Their Total must be at least the threshold and
                // Canceled must be blank after trimming. For example, with a threshold of 100, a
                // document with Total 99.5 is skipped.
                if (payTaxDoc != null && payTaxDoc.Total >= testValue && string.IsNullOrEmpty(payTaxDoc.Canceled.Trim()))
                {
                    IFinanceParty party = null;
                    IRetail retail = payTaxDoc as IRetail;
                    // Retail documents and IReceiveCreditInvoice documents bypass the party lookup
                    // and go to the receipt accumulators.
                    IReceiveCreditInvoice receiveCredit = taxDoc as IReceiveCreditInvoice;

                    // Both checks below are independent, so a document matching both interfaces
                    // would be counted in both receipt groups.
                    if (retail != null || receiveCredit != null) //Either Retail (a Receipt) or Credit Invoice
                    {
                        fiscalWritten = true;

                        if (retail != null) //Retail
                        {
                            // The first receipt of the month creates the "receipt" entries, and
                            // later ones add to them. For example, receipts of 10 and 15 give
                            // Items 2 and Total 25.
                            if (ReceitpsItems.ContainsKey("receipt"))
                            {
                                ReceitpsItems["receipt"] = ReceitpsItems["receipt"] + 1;
                                ReceitpsTotal["receipt"] = ReceitpsTotal["receipt"] + retail.Total;
                                ReceitpsVat["receipt"] = ReceitpsVat["receipt"] + retail.VatAmount;
                            }
                            else
                            {
                                ReceitpsItems.Add("receipt", 1);
                                ReceitpsTotal.Add("receipt", retail.Total);
                                ReceitpsVat.Add("receipt", retail.VatAmount);
                            }
                        }

                        if (receiveCredit != null) //Credit Invoice
                        {
                            if (CreditReceitpsItems.ContainsKey("receipt"))
                            {
                                CreditReceitpsItems["receipt"] = CreditReceitpsItems["receipt"] + 1;
                                CreditReceitpsTotal["receipt"] = CreditReceitpsTotal["receipt"] +
                                                                 receiveCredit.Total;
                                CreditReceitpsVat["receipt"] = CreditReceitpsVat["receipt"] +
                                                               receiveCredit.VatAmount;
                            }
                            else
                            {
                                CreditReceitpsItems.Add("receipt", 1);
                                CreditReceitpsTotal.Add("receipt", receiveCredit.Total);
                                CreditReceitpsVat.Add("receipt", receiveCredit.VatAmount);
                            }
                        }
                    }
                    else //Normal Invoice
                    {
                        // ForSale 1 takes the client as the party and any other value takes the
                        // supplier. The party's afm becomes the dictionary key.
                        if (payTaxDoc.ForSale == 1)
                        {
                            party = payTaxDoc.GetClient();

                        }
                        else
                        {
                            party = payTaxDoc.GetSupplier();
                        }

                        // Documents whose party lookup returns null are not accumulated and get no
                        // detail element.
                        if (party != null)
                        {

                            // Credit invoices and credit discounts are checked before regular
                            // invoices, so a credit document never reaches the normal-invoice
                            // collectors.
                            ICreditInvoice creditInv = taxDoc as ICreditInvoice;
                            ICreditDisc creditDisc = taxDoc as ICreditDisc;

                            if (creditInv != null || creditDisc != null) //Credit Invoice or Credit Discount
                            {
                                fiscalWritten = true;

                                if (taxDoc.ForSale == 1)
                                {
                                    // The returned note ("credit") is kept in typeString and is
                                    // written as the note of the detail element below.
                                    typeString = CollectCreditInvoices(typeString, party, creditInv, creditDisc);
                                }
                                else
                                {
                                    typeString = CollectCreditExpensesInvoices(typeString, party, creditInv,
                                                                               creditDisc);
                                }
                            }
                            else //Normal Invoice (Service or Common)
                            {
                                // Only IInvoice or IServiceInvoice documents are collected here.
                                // Any other payable document with a party is silently skipped and
                                // fiscalWritten stays false.
                                IInvoice regInvoice = taxDoc as IInvoice;
                                IServiceInvoice servInvoice = taxDoc as IServiceInvoice;

                                if (regInvoice != null || servInvoice != null)
                                {
                                    fiscalWritten = true;

                                    if (payTaxDoc.ForSale == 1)
                                    {
                                        typeString = CollectInvoices(typeString, payTaxDoc, party);
                                    }
                                    else
                                    {
                                        typeString = CollectExpensesInvoices(typeString, payTaxDoc, party);
                                    }
                                }
                            }

                            if (fiscalWritten)
                            {
                                // Detail elements are written only for sales documents in detailed
                                // mode. The purchase branch of the XPath choice below is therefore
                                // not taken from here.
                                if (DetailedInvoicesBtn.Checked && (payTaxDoc.ForSale == 1))
                                {
                                    //Revenue Invoice
                                    XmlNode revenueDetailNode = xmlDoc.CreateElement("invoice");

                                    XmlElement afmDetailElement = xmlDoc.CreateElement("afm");
                                    // The afm comes from GetFinanceParty on the document, not from
                                    // the party variable used for the dictionary key.
                                    afmDetailElement.InnerText = taxDoc.GetFinanceParty().afm;

                                    XmlElement amountDetailElement = xmlDoc.CreateElement("amount");
                                    amountDetailElement.InnerText = taxDoc.Total.ToString();

                                    XmlElement vatDetailElement = xmlDoc.CreateElement("tax");
                                    vatDetailElement.InnerText = taxDoc.VatAmount.ToString();

                                    // This is always true inside the ForSale == 1 guard above, so
                                    // every detailed sales invoice gets a unique_id.
                                    if (taxDoc.ForSale != 0)
                                    {
                                        XmlElement uniqueId = xmlDoc.CreateElement("unique_id");
                                        // Series and number are joined with no separator. For
                                        // example, series "A" and number "15" give "A15".
                                        uniqueId.InnerText = taxDoc.Series + taxDoc.TaxDocNumber;
                                        revenueDetailNode.AppendChild(uniqueId);
                                    }

                                    XmlElement noteDetailElement = xmlDoc.CreateElement("note");
                                    noteDetailElement.InnerText = typeString;

                                    XmlElement dateDetailElement = xmlDoc.CreateElement("date");
                                    // Only the date part is written, as year-month-day with zero
                                    // padding.
                                    dateDetailElement.InnerText = String.Format("{0:yyyy-MM-dd}", taxDoc.TaxDocDate.Date);

                                    revenueDetailNode.AppendChild(afmDetailElement);
                                    revenueDetailNode.AppendChild(amountDetailElement);
                                    revenueDetailNode.AppendChild(vatDetailElement);
                                    revenueDetailNode.AppendChild(noteDetailElement);
                                    revenueDetailNode.AppendChild(dateDetailElement);


                                    // The XPath matches the package by the current month and year
                                    // attributes. The current document holds only this month's
                                    // package, so the revenueInvoices created at the month change
                                    // is found.
                                    String revenueSelectString = "";

                                    if (taxDoc.ForSale == 1)
                                    {
                                        revenueSelectString = String.Format("//package[@month='{0}'][@year='{1}']/revenueInvoices",
                                                                    month, year);
                                    }
                                    else
                                    {
                                        revenueSelectString = String.Format("//package[@month='{0}'][@year='{1}']/groupedExpenses",
                                                                    month, year);
                                    }

                                    XmlNode revenueInvoices = xmlDoc.SelectSingleNode(revenueSelectString);

                                    revenueInvoices.AppendChild(revenueDetailNode);
                                }
                            }
                        }
                    }
                }
            }

            // This flushes the final month, since no later month change will trigger it. A range
            // without documents has no month to flush.
            if (packageNode != null)
            {
                AddTotals(packageNode);
            }
        }

        /// <summary>
        /// Adds a sales invoice to the afm-keyed invoice dictionaries and returns "normal". The
        /// incoming type value is ignored.
        /// </summary>
        private string CollectInvoices(string type, IPayTaxDoc taxDoc, IFinanceParty party)
        {
            type = "normal";

            // The first invoice for an afm creates entries in all three dictionaries and later
            // ones add to them. For example, invoices of 100 and 50 for the same afm give Items 2,
            // Total 150.
            if (InvoicesItems.ContainsKey(party.afm))
            {
                InvoicesItems[party.afm] = InvoicesItems[party.afm] + 1;
                InvoicesTotal[party.afm] = InvoicesTotal[party.afm] + taxDoc.Total;
                InvoicesVat[party.afm] = InvoicesVat[party.afm] + taxDoc.VatAmount;
            }
            else
            {
                InvoicesItems.Add(party.afm, 1);
                InvoicesTotal.Add(party.afm, taxDoc.Total);
                InvoicesVat.Add(party.afm, taxDoc.VatAmount);
            }

            return type;
        }

        /// <summary>
        /// Same as CollectInvoices, but for purchase documents. It fills the expense dictionaries
        /// that AddTotals turns into groupedExpenses rows.
        /// </summary>
        private string CollectExpensesInvoices(string type, IPayTaxDoc taxDoc, IFinanceParty party)
        {
            type = "normal";

            if (ExpensesInvoicesItems.ContainsKey(party.afm))
            {
                ExpensesInvoicesItems[party.afm] = ExpensesInvoicesItems[party.afm] + 1;
                ExpensesInvoicesTotal[party.afm] = ExpensesInvoicesTotal[party.afm] + taxDoc.Total;
                ExpensesInvoicesVat[party.afm] = ExpensesInvoicesVat[party.afm] + taxDoc.VatAmount;
            }
            else
            {
                ExpensesInvoicesItems.Add(party.afm, 1);
                ExpensesInvoicesTotal.Add(party.afm, taxDoc.Total);
                ExpensesInvoicesVat.Add(party.afm, taxDoc.VatAmount);
            }

            return type;
        }
        /// <summary>
        /// Adds a sales credit to the afm-keyed credit dictionaries and returns "credit". The
        /// amounts come from creditDoc when it is non-null and otherwise from creditDisc, so at
        /// least one of them must be non-null.
        /// </summary>
        private string CollectCreditInvoices(string type, IFinanceParty party, ICreditInvoice creditDoc,
                                             ICreditDisc creditDisc)
        {
            type = "credit";
            if (CreditsItems.ContainsKey(party.afm))
            {
                CreditsItems[party.afm] = CreditsItems[party.afm] + 1;
                if (creditDoc != null)
                {
                    CreditsTotal[party.afm] = CreditsTotal[party.afm] + creditDoc.Total;
                    CreditsVat[party.afm] = CreditsVat[party.afm] + creditDoc.VatAmount;
                }
                else
                {
                    CreditsTotal[party.afm] = CreditsTotal[party.afm] + creditDisc.Total;
                    CreditsVat[party.afm] = CreditsVat[party.afm] + creditDisc.VatAmount;
                }
            }
            else
            {
                CreditsItems.Add(party.afm, 1);
                if (creditDoc != null)
                {
                    CreditsTotal.Add(party.afm, creditDoc.Total);
                    CreditsVat.Add(party.afm, creditDoc.VatAmount);
                }
                else
                {
                    CreditsTotal.Add(party.afm, creditDisc.Total);
                    CreditsVat.Add(party.afm, creditDisc.VatAmount);
                }
            }

            return type;
        }

        /// <summary>
        /// Purchase-side twin of CollectCreditInvoices. It uses the same creditDoc-first rule and
        /// fills the expense credit dictionaries.
        /// </summary>
        private string CollectCreditExpensesInvoices(string type, IFinanceParty party, ICreditInvoice creditDoc,
                                             ICreditDisc creditDisc)
        {
            type = "credit";
            if (ExpensesCreditsItems.ContainsKey(party.afm))
            {
                ExpensesCreditsItems[party.afm] = ExpensesCreditsItems[party.afm] + 1;
                if (creditDoc != null)
                {
                    ExpensesCreditsTotal[party.afm] = ExpensesCreditsTotal[party.afm] + creditDoc.Total;
                    ExpensesCreditsVat[party.afm] = ExpensesCreditsVat[party.afm] + creditDoc.VatAmount;
                }
                else
                {
                    ExpensesCreditsTotal[party.afm] = ExpensesCreditsTotal[party.afm] + creditDisc.Total;
                    ExpensesCreditsVat[party.afm] = ExpensesCreditsVat[party.afm] + creditDisc.VatAmount;
                }
            }
            else
            {
                ExpensesCreditsItems.Add(party.afm, 1);
                if (creditDoc != null)
                {
                    ExpensesCreditsTotal.Add(party.afm, creditDoc.Total);
                    ExpensesCreditsVat.Add(party.afm, creditDoc.VatAmount);
                }
                else
                {
                    ExpensesCreditsTotal.Add(party.afm, creditDisc.Total);
                    ExpensesCreditsVat.Add(party.afm, creditDisc.VatAmount);
                }
            }

            return type;
        }

        /// <summary>
        /// Writes the month's grouped sections into package, saves the document to the user's
        /// Documents folder, and queues it for upload. It then starts a fresh document, so the next
        /// month goes to its own file.
        /// </summary>
        private void AddTotals(XmlNode package)
        {
            // In detailed mode no grouped sections are written. The month's accumulated totals are
            // cleared and the document, holding only the revenueInvoices details, is saved and
            // queued. FillUpList is skipped, so the list view gets no rows.
            if (DetailedInvoicesBtn.Checked)
            {
                ClearDictionaries();
                // Each document holds a single package, so the first package found supplies the
                // name parts.
                XmlNode packageNode = xmlDoc.SelectSingleNode("//package");

                // The file name is actor_afm, year and month joined by underscores, and the month
                // is not padded. For example, month 3 ends in "_3.xml". A later run for the same
                // month overwrites the file.
                xmlDoc.Save(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                                         String.Format(@"{0}_{1}_{2}.xml", packageNode.Attributes["actor_afm"].Value,
                                           packageNode.Attributes["year"].Value, packageNode.Attributes["month"].Value)));
                
                FilesToUpload.Add(xmlDoc);
                // The queued document is kept in FilesToUpload. xmlDoc then points to a new
                // document, so the next month's writes do not touch it.
                xmlDoc = null;
                XMLHeaderCreate();
                return;
            }

            //RevenueTotals
            if (InvoicesTotal.Count > 0 || CreditsTotal.Count > 0)
            {
                // The groupedRevenues section is written only if there is at least one sales
                // invoice or sales credit. Normal rows come first, then credit rows, each with
                // action "replace" on the section.
                XmlNode revenues = xmlDoc.CreateElement("groupedRevenues");

                XmlAttribute revenueAction = xmlDoc.CreateAttribute("action");
                revenueAction.Value = "replace";
                revenues.Attributes.Append(revenueAction);

                package.AppendChild(revenues);

                foreach (KeyValuePair<string, double> pair in InvoicesTotal)
                {
                    XmlNode revenueNode = xmlDoc.CreateElement("revenue");

                    XmlElement afmElement = xmlDoc.CreateElement("afm");
                    afmElement.InnerText = pair.Key;

                    XmlElement amountElement = xmlDoc.CreateElement("amount");
                    amountElement.InnerText = pair.Value.ToString();

                    XmlElement vatElement = xmlDoc.CreateElement("tax");
                    // The tax and invoice count are looked up by the same afm key as the total.
                    // This relies on the three dictionaries being filled together.
                    vatElement.InnerText = InvoicesVat[pair.Key].ToString();

                    XmlElement invoicesElement = xmlDoc.CreateElement("invoices");
                    invoicesElement.InnerText = InvoicesItems[pair.Key].ToString();

                    XmlElement noteElement = xmlDoc.CreateElement("note");
                    noteElement.InnerText = "normal";

                    XmlElement dateElement = xmlDoc.CreateElement("date");
                    // Every grouped row gets the month's last document date, not the dates of its
                    // own invoices.
                    dateElement.InnerText = String.Format("{0:yyyy-MM-dd}", LastValidDate);

                    revenueNode.AppendChild(afmElement);
                    revenueNode.AppendChild(amountElement);
                    revenueNode.AppendChild(vatElement);
                    revenueNode.AppendChild(invoicesElement);
                    revenueNode.AppendChild(noteElement);
                    revenueNode.AppendChild(dateElement);

                    revenues.AppendChild(revenueNode);
                }

                // Credit amounts are written with the sign they were accumulated with. Unlike
                // credit receipts, they are not negated here.
                foreach (KeyValuePair<string, double> pair in CreditsTotal)
                {
                    XmlNode revenueNode = xmlDoc.CreateElement("revenue");

                    XmlElement afmElement = xmlDoc.CreateElement("afm");
                    afmElement.InnerText = pair.Key;

                    XmlElement amountElement = xmlDoc.CreateElement("amount");
                    amountElement.InnerText = pair.Value.ToString();

                    XmlElement vatElement = xmlDoc.CreateElement("tax");
                    vatElement.InnerText = CreditsVat[pair.Key].ToString();

                    XmlElement invoicesElement = xmlDoc.CreateElement("invoices");
                    invoicesElement.InnerText = CreditsItems[pair.Key].ToString();

                    XmlElement noteElement = xmlDoc.CreateElement("note");
                    noteElement.InnerText = "credit";

                    XmlElement dateElement = xmlDoc.CreateElement("date");
                    dateElement.InnerText = String.Format("{0:yyyy-MM-dd}", LastValidDate);

                    revenueNode.AppendChild(afmElement);
                    revenueNode.AppendChild(amountElement);
                    revenueNode.AppendChild(vatElement);
                    revenueNode.AppendChild(invoicesElement);
                    revenueNode.AppendChild(noteElement);
                    revenueNode.AppendChild(dateElement);

                    revenues.AppendChild(revenueNode);
                }
            }

            //ReceiptTotals
            if (ReceitpsTotal.Count > 0 || CreditReceitpsTotal.Count > 0)
            {
                // Receipt totals form a groupedCashRegisters section. Each dictionary holds only
                // the "receipt" key, so there is at most one normal row and one credit row.
                XmlNode cashregisterNode = xmlDoc.CreateElement("groupedCashRegisters");

                XmlAttribute receiptsAction = xmlDoc.CreateAttribute("action");
                receiptsAction.Value = "replace";
                cashregisterNode.Attributes.Append(receiptsAction);

                package.AppendChild(cashregisterNode);

                foreach (KeyValuePair<string, double> pair in ReceitpsTotal)
                {
                    XmlNode revenueNode = xmlDoc.CreateElement("cashregister");

                    XmlElement cashRegID = xmlDoc.CreateElement("cashreg_id");
                    // The cash register id is written as an empty element.
                    cashRegID.InnerText = "";

                    XmlElement amountElement = xmlDoc.CreateElement("amount");
                    amountElement.InnerText = pair.Value.ToString();

                    XmlElement vatElement = xmlDoc.CreateElement("tax");
                    vatElement.InnerText = ReceitpsVat[pair.Key].ToString();

                    XmlElement dateElement = xmlDoc.CreateElement("date");
                    dateElement.InnerText = String.Format("{0:yyyy-MM-dd}", LastValidDate);

                    revenueNode.AppendChild(cashRegID);
                    revenueNode.AppendChild(amountElement);
                    revenueNode.AppendChild(vatElement);
                    revenueNode.AppendChild(dateElement);

                    cashregisterNode.AppendChild(revenueNode);
                }

                foreach (KeyValuePair<string, double> pair in CreditReceitpsTotal)
                {
                    XmlNode revenueNode = xmlDoc.CreateElement("cashregister");

                    XmlElement cashRegID = xmlDoc.CreateElement("cashreg_id");
                    cashRegID.InnerText = "";

                    XmlElement amountElement = xmlDoc.CreateElement("amount");
                    // Credit receipts are negated on output. For example, an accumulated Total of
                    // 40 is written as -40, which offsets the positive receipt row.
                    amountElement.InnerText = (-pair.Value).ToString();

                    XmlElement vatElement = xmlDoc.CreateElement("tax");
                    vatElement.InnerText = (-CreditReceitpsVat[pair.Key]).ToString();

                    XmlElement dateElement = xmlDoc.CreateElement("date");
                    dateElement.InnerText = String.Format("{0:yyyy-MM-dd}", LastValidDate);

                    revenueNode.AppendChild(cashRegID);
                    revenueNode.AppendChild(amountElement);
                    revenueNode.AppendChild(vatElement);
                    revenueNode.AppendChild(dateElement);

                    cashregisterNode.AppendChild(revenueNode);
                }
            }

            if (ExpensesInvoicesTotal.Count > 0 || ExpensesCreditsTotal.Count > 0)
            {
                // Purchase totals go into a groupedExpenses section with action "replace", normal
                // rows first and then credit rows.
                XmlNode expenses = xmlDoc.CreateElement("groupedExpenses");

                XmlAttribute expenceAction = xmlDoc.CreateAttribute("action");
                expenceAction.Value = "replace";
                expenses.Attributes.Append(expenceAction);

                package.AppendChild(expenses);

                foreach (KeyValuePair<string, double> pair in ExpensesInvoicesTotal)
                {
                    XmlNode expenceNode = xmlDoc.CreateElement("expense");

                    XmlElement afmElement = xmlDoc.CreateElement("afm");
                    afmElement.InnerText = pair.Key;

                    XmlElement amountElement = xmlDoc.CreateElement("amount");
                    amountElement.InnerText = pair.Value.ToString();

                    XmlElement vatElement = xmlDoc.CreateElement("tax");
                    vatElement.InnerText = ExpensesInvoicesVat[pair.Key].ToString();

                    XmlElement invoicesElement = xmlDoc.CreateElement("invoices");
                    invoicesElement.InnerText = ExpensesInvoicesItems[pair.Key].ToString();

                    XmlElement noteElement = xmlDoc.CreateElement("note");
                    noteElement.InnerText = "normal";

                    // The nonObl element is always added to the row. It stays empty when no
                    // supplier matches the afm.
                    XmlElement nonOblElement = xmlDoc.CreateElement("nonObl");

                    // Single quotes in the afm are doubled before it is placed in the filter
                    // string. For example, O'X becomes O''X.
                    String findString = String.Format("WHERE ((afm ='{0}') )", pair.Key.Replace("'", "''"));
                    IPsetItemCol supplierCol = Sale.FindSupplier(findString);
                    if (supplierCol.Count() > 0)
                    {
                        // Only the first matching supplier is used. Its ProduceMYF value is
                        // written in its string form.
                        nonOblElement.InnerText = (supplierCol.Item(1) as Supplier).ProduceMYF.ToString();
                    }

                    XmlElement dateElement = xmlDoc.CreateElement("date");
                    dateElement.InnerText = String.Format("{0:yyyy-MM-dd}", LastValidDate);

                    expenceNode.AppendChild(afmElement);
                    expenceNode.AppendChild(amountElement);
                    expenceNode.AppendChild(vatElement);
                    expenceNode.AppendChild(invoicesElement);
                    expenceNode.AppendChild(noteElement);
                    expenceNode.AppendChild(dateElement);
                    // In expense rows, nonObl comes after date, unlike the other grouped rows,
                    // which end with date.
                    expenceNode.AppendChild(nonOblElement);

                    expenses.AppendChild(expenceNode);
                }

                foreach (KeyValuePair<string, double> pair in ExpensesCreditsTotal)
                {
                    XmlNode expenceNode = xmlDoc.CreateElement("expense");

                    XmlElement afmElement = xmlDoc.CreateElement("afm");
                    afmElement.InnerText = pair.Key;

                    XmlElement amountElement = xmlDoc.CreateElement("amount");
                    amountElement.InnerText = pair.Value.ToString();

                    XmlElement vatElement = xmlDoc.CreateElement("tax");
                    vatElement.InnerText = ExpensesCreditsVat[pair.Key].ToString();

                    XmlElement invoicesElement = xmlDoc.CreateElement("invoices");
                    invoicesElement.InnerText = ExpensesCreditsItems[pair.Key].ToString();

                    XmlElement noteElement = xmlDoc.CreateElement("note");
                    noteElement.InnerText = "credit";

                    XmlElement nonOblElement = xmlDoc.CreateElement("nonObl");

                    String findString = String.Format("WHERE ((afm ='{0}') )", pair.Key.Replace("'", "''"));
                    IPsetItemCol supplierCol = Sale.FindSupplier(findString);
                    if (supplierCol.Count() > 0)
                    {
                        nonOblElement.InnerText = (supplierCol.Item(1) as Supplier).ProduceMYF.ToString();
                    }

                    XmlElement dateElement = xmlDoc.CreateElement("date");
                    dateElement.InnerText = String.Format("{0:yyyy-MM-dd}", LastValidDate);

                    expenceNode.AppendChild(afmElement);
                    expenceNode.AppendChild(amountElement);
                    expenceNode.AppendChild(vatElement);
                    expenceNode.AppendChild(invoicesElement);
                    expenceNode.AppendChild(noteElement);
                    expenceNode.AppendChild(dateElement);
                    expenceNode.AppendChild(nonOblElement);

                    expenses.AppendChild(expenceNode);
                }
            }

            // The list must be filled before ClearDictionaries, because FillUpList reads the
            // dictionaries. Rows from every flushed month are added to the list.
            FillUpList();
            ClearDictionaries();
            XmlNode sePackageNode = xmlDoc.SelectSingleNode("//package");
            xmlDoc.Save(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                                     String.Format(@"{0}_{1}_{2}.xml", sePackageNode.Attributes["actor_afm"].Value,
                                       sePackageNode.Attributes["year"].Value, sePackageNode.Attributes["month"].Value)));
            // The queued document is kept. xmlDoc then points to a fresh document, so the next
            // month starts in a separate file.
            FilesToUpload.Add(xmlDoc);
            xmlDoc = null;
            XMLHeaderCreate();
        }

        /// <summary>
        /// Empties all eighteen accumulators. It runs at the start of each calculation and after
        /// each month is written.
        /// </summary>
        private void ClearDictionaries()
        {
            ReceitpsTotal.Clear();
            InvoicesTotal.Clear();
            CreditsTotal.Clear();

            ReceitpsVat.Clear();
            InvoicesVat.Clear();
            CreditsVat.Clear();

            ReceitpsItems.Clear();
            InvoicesItems.Clear();
            CreditsItems.Clear();

            CreditReceitpsTotal.Clear();
            CreditReceitpsVat.Clear();
            CreditReceitpsItems.Clear();

            ExpensesInvoicesTotal.Clear();
            ExpensesInvoicesVat.Clear();
            ExpensesInvoicesItems.Clear();

            ExpensesCreditsTotal.Clear();
            ExpensesCreditsVat.Clear();
            ExpensesCreditsItems.Clear();
        }

        /// <summary>
        /// Adds rows to the list view for sales invoices, sales credits and receipts. Expense and
        /// credit receipt totals are not shown. The five subitems follow the column order: type
        /// label, key, count, total, VAT.
        /// </summary>
        private void FillUpList()
        {
            // Invoice and credit amounts use the default double formatting, while the receipt
            // amounts below use two-decimal N2 formatting.
            foreach (KeyValuePair<string, double> pair in InvoicesTotal)
            {
                ListViewItem fillUpList = new ListViewItem("Τιμολόγια Χρεωστικά");
                fillUpList.SubItems.Add(pair.Key);
                fillUpList.SubItems.Add(InvoicesItems[pair.Key].ToString());
                fillUpList.SubItems.Add(pair.Value.ToString());

                fillUpList.SubItems.Add(InvoicesVat[pair.Key].ToString());
                TaxDocList.Items.Add(fillUpList);
            }

            foreach (KeyValuePair<string, double> pair in CreditsTotal)
            {
                ListViewItem fillUpList = new ListViewItem("Τιμολόγια Πιστωτικά");
                fillUpList.SubItems.Add(pair.Key);
                fillUpList.SubItems.Add(CreditsItems[pair.Key].ToString());
                fillUpList.SubItems.Add(pair.Value.ToString());
                fillUpList.SubItems.Add(CreditsVat[pair.Key].ToString());

                TaxDocList.Items.Add(fillUpList);
            }

            foreach (KeyValuePair<string, double> pair in ReceitpsTotal)
            {
                ListViewItem fillUpList = new ListViewItem("Λιανικές");
                // For receipts the key column shows the literal "receipt" instead of an afm.
                fillUpList.SubItems.Add(pair.Key);
                fillUpList.SubItems.Add(ReceitpsItems[pair.Key].ToString());
                fillUpList.SubItems.Add(String.Format("{0:N2}", pair.Value));
                fillUpList.SubItems.Add(String.Format("{0:N2}", ReceitpsVat[pair.Key]));

                TaxDocList.Items.Add(fillUpList);
            }

            // Column widths are sized to the header text, not to the cell contents.
            TaxDocList.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
        }

        /// <summary>
        /// Reads database locations from the current user's registry, points the components at
        /// them, attempts an administrator login, and then takes the first sales department as
        /// Sale.
        /// </summary>
        private void InitializeCommerce()
        {
            DBmanipulatorClass dataBase = new DBmanipulatorClass();

            RegistryKey machineDatabase = Registry.CurrentUser.OpenSubKey(@"Software\ValneLio\Commerce\MachineDatabase");
            // If the registry key is missing, OpenSubKey returns null and the GetValue call
            // throws.
            String machinePath = machineDatabase.GetValue("COMMERCE") as String;

            dataBase.SetDbPath("salesappreg", machinePath, "", "", "ACCESS");
            dataBase.ApplicationName = "Commerce";

            RegistryKey appDatabase = Registry.CurrentUser.OpenSubKey(@"Software\ValneLio\Commerce\Database");
            String appPath = appDatabase.GetValue("COMMERCE") as String;

            RegistryKey passwordDb = Registry.CurrentUser.OpenSubKey(@"Software\ValneLio\Commerce\Database");
            int passwordSecured = 0;
            try
            {
                // A missing or non-integer WithPassword value throws, which is caught and leaves
                // passwordSecured at 0. The database is then treated as having no password.
                passwordSecured = (int)passwordDb.GetValue("WithPassword");
            }
            catch (Exception)
            { }

            String passwordVal = "";
            if (passwordSecured == 1)
                passwordVal = "DB_PASSWORD_PLACEHOLDER";
            else
                passwordVal = string.Empty;


            // Both MSSQL paths use the same location and password choice, while salesappreg uses
            // its own path with the ACCESS type.
            dataBase.SetDbPath("OrderServer", appPath, "", passwordVal, "MSSQL");
            dataBase.SetDbPath("SecurityData", appPath, "", passwordVal, "MSSQL");

            SecuritySystemController securityController;
            try
            {
                securityController = new SecuritySystemControllerClass();

                // A failed login is swallowed, and the method goes on to load the sales department
                // anyway.
                securityController.Login("administrator", "");
            }
            catch
            {
                //Not exactly an error
            }

            
            IPersistentSet persistent = new SalesDepartmentFactory() as IPersistentSet;

            IPsetItemCol set = persistent.GetPsetItemCol();
            Sale = set.Item(1) as ISalesDepartment;
        }

        /// <summary>
        /// Sets the default range to the 30 days ending today, then loads Sale and the company tax
        /// number that every package needs.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            FromDate.Value = DateTime.Now.Date - TimeSpan.FromDays(30);
            ToDate.Value = DateTime.Now.Date;

            //Assign Sale
            IPersistentSet persistent = new SalesDepartmentFactory() as IPersistentSet;

            IPsetItemCol set = persistent.GetPsetItemCol();
            // Only the first item of the collection is used as the sales department.
            Sale = set.Item(1) as ISalesDepartment;

            IPersistentSet salesReg = (new SalesGenInfoFactoryClass() as IPersistentSet);
            SalesGenInfo localReg = salesReg.GetPsetItemCol().Item(1) as SalesGenInfo;

            // The tax number becomes OurAFM, which supplies the actor_afm attribute and the file
            // name prefix of every package.
            OurAFM = localReg.TaxRegNum;
        }

        /// <summary>
        /// Writes the list view rows into a new workbook at a path the user picks. If the list is
        /// empty, it calculates first.
        /// </summary>
        private void ExportToExcelBtn_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFd = new SaveFileDialog();
            saveFd.Filter = "Excel files (*.xlsx)|*.xlsx";
            saveFd.Title = "Αρχείο Excel";

            if (saveFd.ShowDialog() == DialogResult.Cancel)
                return;

            // An empty list makes the export calculate first. AddTotals already fills the list for
            // each month, and the extra FillUpList call adds rows again from whatever the
            // dictionaries hold at that moment.
            if (TaxDocList.Items.Count == 0)
            {
                CalculateData();
                FillUpList();
            }

            var xlSheetName = saveFd.FileName;
            var fi = new FileInfo(xlSheetName);
            // Any existing file at the chosen path is deleted first, so the package is created as
            // a new workbook.
            if (fi.Exists)
            {
                fi.Delete();
            }
            var excel = new ExcelPackage(fi);
            var workSheet = excel.Workbook.Worksheets.Add("Main");

            excel.Workbook.Properties.Title = FromDate.ToString() + "-" + ToDate.ToString();

            workSheet.Cells["A1"].Value = "Είδος Στοιχείου";
            workSheet.Cells["B1"].Value = "ΑΦΜ";
            workSheet.Cells["C1"].Value = "Πλήθος Στοιχείων";
            workSheet.Cells["D1"].Value = "Αξία Συναλλαγής";
            workSheet.Cells["E1"].Value = "Φ.Π.Α.";

            workSheet.Cells["A1:E1"].Style.Font.Bold = true;

            // Row 1 holds the bold headers, so data starts at row 2. Each list row's five subitem
            // texts are written as strings into columns A to E.
            int row = 2;
            foreach (ListViewItem listViewItem in TaxDocList.Items)
            {
                workSheet.SetValue(row, 1, listViewItem.SubItems[0].Text);
                workSheet.SetValue(row, 2, listViewItem.SubItems[1].Text);
                workSheet.SetValue(row, 3, listViewItem.SubItems[2].Text);
                workSheet.SetValue(row, 4, listViewItem.SubItems[3].Text);
                workSheet.SetValue(row, 5, listViewItem.SubItems[4].Text);

                workSheet.Column(3).Style.HorizontalAlignment = ExcelHorizontalAlignment.Right;
                workSheet.Column(4).Style.HorizontalAlignment = ExcelHorizontalAlignment.Right;
                workSheet.Column(5).Style.HorizontalAlignment = ExcelHorizontalAlignment.Right;

                workSheet.Column(1).AutoFit();
                workSheet.Column(2).AutoFit();
                workSheet.Column(3).AutoFit();
                workSheet.Column(4).AutoFit();
                workSheet.Column(5).AutoFit();

                row++;
            }

            // Save writes the workbook to the chosen file. Dispose then releases the package.
            excel.Save();
            excel.Dispose();

        }

        /// <summary>
        /// Needs a folder for copies of files that could not be sent. It sends every queued
        /// document and then opens that folder in Explorer.
        /// </summary>
        private void UploadBtn_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only folder stops the upload with a message before anything is
            // calculated or sent.
            if (FileFolder.Text.Trim() == String.Empty)
            {
                MessageBox.Show(@"Δεν έχει δηλωθεί φάκελος αποθήκευσης των αρχείων που θα παραχθούν");
                return;
            }

            // An empty list triggers a calculation to fill FilesToUpload. In detailed mode the
            // list is never filled, so every upload recalculates.
            if (TaxDocList.Items.Count == 0)
            {
                CalculateData();
            }
            foreach (XmlDocument fileDoc in FilesToUpload)
            {
                SendFile(fileDoc);
            }

            // The path is wrapped in double quotes so a folder with spaces reaches Explorer as one
            // argument.
            string path = string.Format(@"""{0}""", FileFolder.Text);
            System.Diagnostics.Process.Start("explorer.exe", path);
        }

        /// <summary>
        /// Posts one monthly document as a zipped multipart/form-data file with Basic
        /// authentication. It saves the document to FileFolder when the post fails or the reply is
        /// not accepted.
        /// </summary>
        private void SendFile(XmlDocument doc)
        {
            // The XML is turned into UTF-8 bytes, as its declaration says, before being zipped.
            byte[] data = Encoding.UTF8.GetBytes(doc.OuterXml);
            // The upload body is the zip archive produced by Compress, not the raw XML.
            data = Compress(data);

            // The MYF_SERVICE_URL environment variable overrides the fixed endpoint when it is
            // set.
            string url = Environment.GetEnvironmentVariable("MYF_SERVICE_URL") ?? "https://www1.gsis.gr/myf/oltp/api/post/file";
            string nameAndpass = user.Text + ":" + password.Text;

            // The boundary is a dash prefix plus the current tick count in hex, so it differs
            // between calls made at different ticks.
            string formDataBoundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
            // The opening boundary starts with CRLF and two dashes, as multipart parts require.
            // The closing boundary below ends with two extra dashes.
            byte[] boundarybytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + formDataBoundary + "\r\n");


            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.ContentType = "multipart/form-data; boundary=" + formDataBoundary;
            request.Method = "POST";
            request.KeepAlive = true;
            request.Credentials = System.Net.CredentialCache.DefaultCredentials;

            //Authorization
            byte[] basicAuthBytes = System.Text.Encoding.ASCII.GetBytes(nameAndpass);
            // The header carries the base64 of "user:password" from the two text boxes. For
            // example, user ab and password cd give "YWI6Y2Q=".
            string basicAuth = System.Convert.ToBase64String(basicAuthBytes);
            request.Headers.Add("Authorization: Basic " + basicAuth);


            // Write the multipart/form-data encoded file to the request stream     
            Stream formDataStream = request.GetRequestStream();

            formDataStream.Write(boundarybytes, 0, boundarybytes.Length);

            // Form field "file" carries the document's name and is sent as
            // application/octet-stream.
            string headerTemplate = "Content-Disposition: form-data; name=\"{0}\";filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n";

            XmlNode packageNode = doc.SelectSingleNode("//package");
            // The file name is built the same way as in AddTotals, from the package's actor_afm,
            // year and month attributes.
            var fileName = String.Format(@"{0}_{1}_{2}.xml", packageNode.Attributes["actor_afm"].Value,
                packageNode.Attributes["year"].Value, packageNode.Attributes["month"].Value);

            string header = string.Format(headerTemplate, "file", fileName, "application/octet-stream");
            byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(header);

            formDataStream.Write(headerbytes, 0, headerbytes.Length);
            // The zip bytes follow the part header directly, and the trailer closes the body.
            formDataStream.Write(data, 0, data.Length);


            // Write the trailing boundary
            byte[] trailer = System.Text.Encoding.ASCII.GetBytes("\r\n--" + formDataBoundary + "--\r\n");
            formDataStream.Write(trailer, 0, trailer.Length);
            formDataStream.Close();
            formDataStream = null;

            // Response
            WebResponse webResponse = null;
            // Any exception, whether network, HTTP error or a malformed response, sends the
            // document to the fallback save. So does a reply with a status other than OK or
            // PROCESSING, after that status is logged.
            try
            {
                webResponse = request.GetResponse();
                Stream responseStream = webResponse.GetResponseStream();
                StreamReader responseReader = new StreamReader(responseStream);
                var response = responseReader.ReadToEnd();

                var responseXml = XDocument.Parse(response);

                // The reply must be XML with a result root holding a status element. A missing
                // element throws, and the catch below then saves the file.
                if (responseXml.Element("result").Element("status").Value == "OK")
                {
                    Console.WriteLine("OK. ID: " + responseXml.Element("result").Element("id").Value);
                }
                else if (responseXml.Element("result").Element("status").Value == "PROCESSING")
                {
                    Console.WriteLine("PROCESSING. ID: " + responseXml.Element("result").Element("id").Value);
                }
                else
                {
                    Console.WriteLine(responseXml.Element("result").Element("status").Value);
                    // Any status other than OK or PROCESSING is written to the console, and the
                    // document is saved to FileFolder under the package file name.
                    doc.Save(FileFolder.Text + "\\" + fileName);
                }
            }
            catch (Exception)
            {
                doc.Save(FileFolder.Text + "\\" + fileName);
            }
            finally
            {
                // The response is closed in every case, including when an exception occurred after
                // it was received.
                if (webResponse != null)
                    webResponse.Close();
            }
        }

        /// <summary>
        /// Zips the buffer at compression level 2 as a single entry named MYF.xml. The archive is
        /// written to a file named "data" in the application folder, then read back and returned.
        /// Each call overwrites that file.
        /// </summary>
        private static byte[] Compress(byte[] buffer)
        {
            FileStream outFileStream = File.Open(AppDomain.CurrentDomain.BaseDirectory + "data",
                                                 FileMode.Create, FileAccess.Write, FileShare.Write);
            ZipOutputStream writer = new ZipOutputStream(outFileStream);

            writer.SetLevel(2);
            ZipEntry entry = new ZipEntry("MYF.xml");
            writer.PutNextEntry(entry);

            writer.Write(buffer, 0, buffer.Length);

            writer.Finish();
            writer.Close();

            outFileStream.Close();

            // The file is reopened for reading after the zip stream is finished and closed, so the
            // bytes read back form a complete archive.
            outFileStream = File.Open(AppDomain.CurrentDomain.BaseDirectory + "data",
                                      FileMode.Open, FileAccess.Read);
            buffer = new byte[outFileStream.Length];
            outFileStream.Read(buffer, 0, buffer.Length);
            outFileStream.Close();

            return buffer;
        }

        /// <summary>
        /// Starts a new document with a UTF-8 declaration and an empty packages root. Packages are
        /// appended to this root.
        /// </summary>
        private void XMLHeaderCreate()
        {

            xmlDoc = new XmlDocument();
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(docNode);

            XmlNode packageData = xmlDoc.CreateElement("packages");
            xmlDoc.AppendChild(packageData);
        }

        /// <summary>
        /// Builds a package element with branch, year, month and actor_afm attributes. Year and
        /// month are written as plain integers. The caller appends it to the document.
        /// </summary>
        private XmlNode CreatePackage(string branchValue, Int32 yearValue, Int32 monthValue)
        {
            XmlNode package = xmlDoc.CreateElement("package");

            XmlAttribute packageBranchAttr = xmlDoc.CreateAttribute("branch");
            packageBranchAttr.Value = branchValue;

            XmlAttribute packageYearAttr = xmlDoc.CreateAttribute("year");
            packageYearAttr.Value = yearValue.ToString();

            XmlAttribute packageMonthAttr = xmlDoc.CreateAttribute("month");
            packageMonthAttr.Value = monthValue.ToString();

            XmlAttribute packageActorAfm = xmlDoc.CreateAttribute("actor_afm");
            // OurAFM must already be set by MainForm_Load, otherwise this attribute gets a null
            // value.
            packageActorAfm.Value = OurAFM;

            package.Attributes.Append(packageBranchAttr);
            package.Attributes.Append(packageYearAttr);
            package.Attributes.Append(packageMonthAttr);
            package.Attributes.Append(packageActorAfm);

            return package;
        }

        /// <summary>
        /// Lets the user pick the folder used for fallback copies of unsent files. FileFolder
        /// changes only when the dialog returns OK.
        /// </summary>
        private void ChooseFolder_Click(object sender, EventArgs e)
        {
            var folderDlg = new FolderBrowserDialog();

            DialogResult result = folderDlg.ShowDialog();

            if (result == DialogResult.OK)
            {
                FileFolder.Text = folderDlg.SelectedPath;
            }
        }

    }

}
