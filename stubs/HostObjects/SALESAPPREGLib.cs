// Stand-in for the host program's COM classes (SALESAPPREGLib): our company's registration, read
// from the data file's Company row, and the database component, whose paths nothing here reads.
using ORDERSERVERLib;
using PRESISTENTCOMLib;

namespace SALESAPPREGLib
{
    public class SalesGenInfoFactoryClass : IPersistentSet
    {
        public IPsetItemCol GetPsetItemCol()
        {
            PsetItemCol infos = new PsetItemCol();
            infos.Add(new SalesGenInfo { TaxRegNum = HostData.Text(HostData.Load().Tables["Company"].Rows[0], "TaxRegNum") });
            return infos;
        }
    }

    public class SalesGenInfo : ISharePersistObj
    {
        public string TaxRegNum { get; set; }
    }

    public class DBmanipulatorClass
    {
        public string ApplicationName { get; set; }

        public void SetDbPath(string name, string path, string user, string password, string kind)
        {
        }
    }
}
