using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using MYF2014;
using UIACTIVEXLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MYF2014.Tests
{
    /// <summary>
    /// Opens the plug-in as the host does, through ViewMainForm.View, and runs a job on the shown
    /// form. The host's data file is written into a new working directory from the given documents.
    /// The monthly files land in the Documents folder, cleared of our earlier ones first.
    /// </summary>
    static class Dialog
    {
        public const string OurAfm = "099999999";

        public static string Run(string taxDocs, Action<MainForm> job)
        {
            string work = TempPath();
            string documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            Directory.CreateDirectory(work);
            Array.ForEach(Directory.GetFiles(documents, OurAfm + "_*.xml"), File.Delete);
            Environment.CurrentDirectory = work;
            File.WriteAllText("host.xml", "<Host><Company TaxRegNum=\"" + OurAfm + "\" />" +
                "<Supplier afm=\"094000001\" ProduceMYF=\"1\" /><Supplier afm=\"094000002\" ProduceMYF=\"0\" />" + taxDocs + "</Host>");
            Environment.SetEnvironmentVariable("MYF_HOST_DATA", Path.Combine(work, "host.xml"));

            IDialog dialog = new ViewMainForm();
            MainForm form = Get<MainForm>(dialog, "form");
            Exception failure = null;
            form.Shown += delegate
            {
                try
                {
                    job(form);
                }
                catch (Exception e)
                {
                    failure = e is TargetInvocationException ? e.InnerException : e;
                }
                form.Close();
            };
            dialog.View(null, 0, 0);
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
            return documents;
        }

        public static string Doc(string kind, string name, int number, string date, double total, double vat, int forSale, string party, string canceled = "")
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "<TaxDoc kind=\"{0}\" Name=\"{1}\" Series=\"A\" TaxDocNumber=\"{2}\" TaxDocDate=\"{3}\" Total=\"{4}\" VatAmount=\"{5}\" ForSale=\"{6}\" {7}=\"{8}\" Canceled=\"{9}\" />",
                kind, name, number, date, total, vat, forSale, forSale == 1 ? "client" : "supplier", party, canceled);
        }

        public static string TempPath()
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        }

        /// <summary>The list's rows, each with its columns joined by "|".</summary>
        public static string[] Rows(ListView list)
        {
            return list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Sets the range and the mode, then runs the named event handler of the form.</summary>
        public static void Click(MainForm form, string handler, string from, string to, bool detailed)
        {
            Get<DateTimePicker>(form, "FromDate").Value = DateTime.Parse(from);
            Get<DateTimePicker>(form, "ToDate").Value = DateTime.Parse(to);
            Get<CheckBox>(form, "DetailedInvoicesBtn").Checked = detailed;
            typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }
    }
}
