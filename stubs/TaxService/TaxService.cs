// Stand-in for the tax authority's web service that MainForm.SendFile posts to, which can't be
// reached from here. It listens on 127.0.0.1, checks the Basic credentials, takes the part named
// "file" of the multipart/form-data body (every part before it must have its headers), unzips its
// MYF.xml entry, reads it in the encoding that its declaration names, and keeps a document of
// packages whose afm elements are 9 digits in its output folder under the part's file name.
// Run: mono TaxService.exe PORT USER PASSWORD OUTPUT_FOLDER
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace TaxService
{
    public class TaxService
    {
        public const string FilePath = "/myf/oltp/api/post/file";

        private readonly HttpListener listener = new HttpListener();
        private readonly string credentials;
        private readonly string folder;
        private int lastId;

        public TaxService(int port, string user, string password, string folder)
        {
            credentials = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(user + ":" + password));
            this.folder = folder;
            Directory.CreateDirectory(folder);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                string outcome = Answer(context);
                Console.WriteLine("{0} {1}: {2}", context.Request.HttpMethod, context.Request.Url.AbsolutePath, outcome);
                context.Response.Close();
            }
        }

        private string Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            MemoryStream body = new MemoryStream();
            request.InputStream.CopyTo(body);

            if (request.HttpMethod != "POST" || request.Url.AbsolutePath != FilePath)
            {
                context.Response.StatusCode = 404;
                return "404";
            }
            if (request.Headers["Authorization"] != credentials)
            {
                context.Response.StatusCode = 401;
                return "401";
            }

            string fileName;
            string status;
            try
            {
                byte[] zipped = FilePart(body.ToArray(), request.ContentType, out fileName);
                XDocument doc = Unzip(zipped);
                XElement package = doc.Root.Name == "packages" ? doc.Root.Element("package") : null;
                if (package == null || package.Attribute("actor_afm") == null || package.Attribute("year") == null || package.Attribute("month") == null)
                {
                    throw new InvalidDataException("no package with actor_afm, year and month");
                }
                XElement badAfm = doc.Descendants("afm").FirstOrDefault(a => !Regex.IsMatch(a.Value, "^[0-9]{9}$"));
                if (badAfm != null)
                {
                    throw new InvalidDataException("afm " + badAfm.Value + " is not 9 digits");
                }

                File.WriteAllText(Path.Combine(folder, Path.GetFileName(fileName)), doc.ToString());
                status = "<status>OK</status><id>" + Interlocked.Increment(ref lastId) + "</id>";
            }
            catch (Exception e)
            {
                status = "<status>ERROR</status><message>" + System.Security.SecurityElement.Escape(e.Message) + "</message>";
            }

            byte[] reply = Encoding.UTF8.GetBytes("<result>" + status + "</result>");
            context.Response.ContentType = "text/xml";
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            return status;
        }

        /// <summary>
        /// The content of the multipart/form-data part whose Content-Disposition names "file".
        /// </summary>
        private static byte[] FilePart(byte[] body, string contentType, out string fileName)
        {
            string boundary = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)").Groups[1].Value;
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            byte[] headersEnd = Encoding.ASCII.GetBytes("\r\n\r\n");

            int at = IndexOf(body, delimiter, 0);
            while (boundary != "" && at >= 0)
            {
                int start = at + delimiter.Length + 2;
                int next = IndexOf(body, delimiter, start);
                if (next < 0)
                {
                    break;
                }

                int headersAt = IndexOf(body, headersEnd, start);
                if (headersAt < 0 || headersAt > next)
                {
                    throw new InvalidDataException("a part without headers");
                }
                string headers = Encoding.UTF8.GetString(body, start, headersAt - start);
                Match disposition = Regex.Match(headers, "Content-Disposition:[^\r\n]*[;\\s]name=\"file\"[^\r\n]*", RegexOptions.IgnoreCase);
                if (disposition.Success)
                {
                    fileName = Regex.Match(disposition.Value, "filename=\"([^\"]*)\"").Groups[1].Value;
                    int contentStart = headersAt + headersEnd.Length;
                    byte[] content = new byte[next - 2 - contentStart];
                    Array.Copy(body, contentStart, content, 0, content.Length);
                    return content;
                }
                at = next;
            }
            throw new InvalidDataException("no part named file");
        }

        private static int IndexOf(byte[] data, byte[] pattern, int start)
        {
            for (int i = start; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        private static XDocument Unzip(byte[] zipped)
        {
            using (ZipFile zip = new ZipFile(new MemoryStream(zipped)))
            {
                ZipEntry entry = zip.GetEntry("MYF.xml");
                if (entry == null)
                {
                    throw new InvalidDataException("no MYF.xml in the zip");
                }
                return XDocument.Load(zip.GetInputStream(entry));
            }
        }

        static void Main(string[] args)
        {
            new TaxService(int.Parse(args[0]), args[1], args[2], args[3]);
            Console.WriteLine("Listening on http://127.0.0.1:{0}{1}", args[0], FilePath);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
