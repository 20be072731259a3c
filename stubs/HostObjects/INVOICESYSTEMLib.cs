// Stand-in for the host program's COM classes (INVOICESYSTEMLib): the tax documents that
// SalesDepartment.GetTaxDocs hands out, one class for each kind. A row of the data file's TaxDoc
// table names its class in the column kind.
using System;
using System.Data;
using System.Globalization;
using ORDERSERVERLib;

namespace INVOICESYSTEMLib
{
    public class TaxDoc : IPayTaxDoc
    {
        private IFinanceParty client;
        private IFinanceParty supplier;

        public string Name { get; set; }
        public dynamic TaxDocDate { get; set; }
        public int TaxDocNumber { get; set; }
        public string Series { get; set; }
        public double Total { get; set; }
        public double VatAmount { get; set; }
        public string Canceled { get; set; }
        public int ForSale { get; set; }

        public IFinanceParty GetClient()
        {
            return client;
        }

        public IFinanceParty GetSupplier()
        {
            return supplier;
        }

        public IFinanceParty GetFinanceParty()
        {
            return ForSale == 1 ? client : supplier;
        }

        internal static TaxDoc Read(DataRow row)
        {
            Type kind = typeof(TaxDoc).Assembly.GetType("INVOICESYSTEMLib." + HostData.Text(row, "kind"), true);
            TaxDoc doc = (TaxDoc)Activator.CreateInstance(kind);
            doc.Name = HostData.Text(row, "Name");
            doc.Series = HostData.Text(row, "Series");
            doc.TaxDocNumber = HostData.Number(row, "TaxDocNumber");
            doc.TaxDocDate = DateTime.ParseExact(HostData.Text(row, "TaxDocDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
            doc.Total = double.Parse(HostData.Text(row, "Total"), CultureInfo.InvariantCulture);
            doc.VatAmount = double.Parse(HostData.Text(row, "VatAmount"), CultureInfo.InvariantCulture);
            doc.Canceled = HostData.Text(row, "Canceled");
            doc.ForSale = HostData.Number(row, "ForSale");
            string clientAfm = HostData.Text(row, "client");
            string supplierAfm = HostData.Text(row, "supplier");
            doc.client = clientAfm == "" ? null : new Client { afm = clientAfm };
            doc.supplier = supplierAfm == "" ? null : new Supplier { afm = supplierAfm };
            return doc;
        }
    }

    public class Invoice : TaxDoc, IInvoice
    {
    }

    public class ServiceInvoice : TaxDoc, IServiceInvoice
    {
    }

    public class CreditInvoice : TaxDoc, ICreditInvoice
    {
    }

    public class CreditDisc : TaxDoc, ICreditDisc
    {
    }

    public class Retail : TaxDoc, IRetail
    {
    }

    public class ReceiveCreditInvoice : TaxDoc, IReceiveCreditInvoice
    {
    }
}
