// Stand-in for the host program's COM classes (ORDERSERVERLib): the sales department, its factory,
// and the parties of the tax documents. Everything is read from the host's data file, which the
// setting MYF_HOST_DATA names (stubs/sample.xml is a small one).
using System;
using System.Data;
using System.Globalization;
using INVOICESYSTEMLib;
using PRESISTENTCOMLib;

namespace ORDERSERVERLib
{
    internal static class HostData
    {
        public static DataSet Load()
        {
            DataSet data = new DataSet();
            data.ReadXml(Environment.GetEnvironmentVariable("MYF_HOST_DATA") ?? "host-data.xml");
            return data;
        }

        public static string Text(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && !row.IsNull(column) ? (string)row[column] : "";
        }

        public static int Number(DataRow row, string column)
        {
            return int.Parse(Text(row, column), CultureInfo.InvariantCulture);
        }
    }

    public class SalesDepartmentFactory : IPersistentSet
    {
        public IPsetItemCol GetPsetItemCol()
        {
            PsetItemCol departments = new PsetItemCol();
            departments.Add(new SalesDepartment());
            return departments;
        }
    }

    public class SalesDepartment : ISalesDepartment
    {
        /// <summary>
        /// The documents dated from fromDate to toDate (whole days, both included) whose ForSale
        /// equals forSale, in the data file's order.
        /// </summary>
        public IPsetItemCol GetTaxDocs(DateTime fromDate, DateTime toDate, int forSale, Guid riid)
        {
            PsetItemCol docs = new PsetItemCol();
            foreach (DataRow row in HostData.Load().Tables["TaxDoc"].Rows)
            {
                TaxDoc doc = TaxDoc.Read(row);
                DateTime date = doc.TaxDocDate;
                if (date >= fromDate.Date && date <= toDate.Date && doc.ForSale == forSale)
                {
                    docs.Add(doc);
                }
            }
            return docs;
        }

        /// <summary>
        /// The suppliers that the clause selects; a leading WHERE is dropped and the rest is the
        /// filter of DataTable.Select.
        /// </summary>
        public IPsetItemCol FindSupplier(string whereClause)
        {
            string filter = whereClause.Trim();
            if (filter.StartsWith("WHERE", StringComparison.OrdinalIgnoreCase))
            {
                filter = filter.Substring(5);
            }

            PsetItemCol suppliers = new PsetItemCol();
            foreach (DataRow row in HostData.Load().Tables["Supplier"].Select(filter))
            {
                suppliers.Add(new Supplier { afm = HostData.Text(row, "afm"), ProduceMYF = HostData.Number(row, "ProduceMYF") });
            }
            return suppliers;
        }
    }

    public class Client : IFinanceParty
    {
        public string afm { get; set; }
    }

    public class Supplier : IFinanceParty
    {
        public string afm { get; set; }

        public int ProduceMYF { get; set; }
    }
}
