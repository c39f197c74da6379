// Stand-in for the Allied Express TnT courier web service (a server that cannot be had here), as
// reached through the generated SOAP client TnTWebServiceProduction.TnTWebService (RPC/literal).
// It listens on 127.0.0.1 and keeps the jobs it is sent in memory, one book per account key (the
// first parameter of every operation): saved jobs are pending, dispatching moves them to
// dispatched, charging to charged, cancelling and hiding drop them. Jobs are kept as the XML the
// client sent and are numbered from 1 in the order they are saved. No courier rules are applied.
// Point the client at it with the appSettings key TnTWebServiceUrl, e.g.
// http://127.0.0.1:8088/ttws-ejb/TTWS.
namespace Stubs.TnT
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Xml;

    /// <summary>
    /// The stand-in TnT SOAP endpoint.
    /// </summary>
    public class TnTServer
    {
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string ServiceNamespace = "http://neptune.alliedexpress.com.au/ttws-ejb";

        private class TnTJob
        {
            public int Id;
            public string State;
            public string Xml;
        }

        private HttpListener m_listener;
        private Thread m_thread;
        private Dictionary<string, List<TnTJob>> m_books = new Dictionary<string, List<TnTJob>>();
        private Dictionary<string, List<string>> m_notes = new Dictionary<string, List<string>>();
        private int m_lastId;

        /// <summary>
        /// Makes the endpoint for a listener prefix such as http://127.0.0.1:8088/.
        /// </summary>
        public TnTServer(string prefix)
        {
            m_listener = new HttpListener();
            m_listener.Prefixes.Add(prefix);
        }

        /// <summary>
        /// Starts answering requests on a background thread.
        /// </summary>
        public void Start()
        {
            m_listener.Start();
            m_thread = new Thread(Listen);
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        /// <summary>
        /// Stops answering requests.
        /// </summary>
        public void Stop()
        {
            m_listener.Stop();
        }

        private void Listen()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string body;
            int status = 200;
            try
            {
                XmlDocument request = new XmlDocument();
                request.Load(context.Request.InputStream);
                XmlNamespaceManager names = new XmlNamespaceManager(request.NameTable);
                names.AddNamespace("soap", SoapNamespace);
                XmlElement call = (XmlElement)request.SelectSingleNode("/soap:Envelope/soap:Body/*", names);
                string result;
                lock (m_books)
                {
                    result = Dispatch(call.LocalName, call);
                }
                body = "<ns:" + call.LocalName + "Response xmlns:ns=\"" + ServiceNamespace + "\">" + result +
                       "</ns:" + call.LocalName + "Response>";
            }
            catch (Exception ex)
            {
                status = 500;
                body = "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" +
                       System.Security.SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault>";
            }
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" +
                                                  SoapNamespace + "\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Carries out one operation and returns the XML inside its response element.
        /// </summary>
        private string Dispatch(string operation, XmlElement call)
        {
            List<TnTJob> book = Book(Parameter(call, 0));
            switch (operation)
            {
                case "savePendingJob":
                    m_lastId++;
                    TnTJob job = new TnTJob();
                    job.Id = m_lastId;
                    job.State = "pending";
                    job.Xml = Parameter(call, 1);
                    book.Add(job);
                    return string.Empty;
                case "getPendingJobs":
                    return JobArray(book, "pending", null);
                case "getDispatchedJobs":
                    return JobArray(book, "dispatched", null);
                case "getChargedJobs":
                    return JobArray(book, "charged", null);
                case "getIntranetJobs":
                    return JobArray(book, null, null);
                case "dispatchPendingJobs":
                    List<int> dispatched = Ids(call);
                    Move(book, dispatched, "pending", "dispatched");
                    return JobArray(book, "dispatched", dispatched);
                case "chargeJobs":
                    Move(book, Ids(call), "dispatched", "charged");
                    return string.Empty;
                case "cancelPendingJob":
                    Remove(book, new List<int>(new int[] { Convert.ToInt32(Parameter(call, 1)) }), "pending");
                    return string.Empty;
                case "cancelJob":
                    Remove(book, new List<int>(new int[] { Convert.ToInt32(Parameter(call, 1)) }), null);
                    return string.Empty;
                case "hideJobs":
                    Remove(book, Ids(call), null);
                    return string.Empty;
                case "getJobDetails":
                    return "<result>" + Find(book, Parameter(call, 1)).Xml + "</result>";
                case "getJobAsXML":
                    return "<result>" + System.Security.SecurityElement.Escape("<job>" + Find(book, Parameter(call, 1)).Xml + "</job>") + "</result>";
                case "validateBooking":
                    return "<result>" + Parameter(call, 1) + "</result>";
                case "validateClient":
                case "getAccountDefaults":
                    return "<result></result>";
                case "setNote":
                    if (!m_notes.ContainsKey(Parameter(call, 0)))
                    {
                        m_notes[Parameter(call, 0)] = new List<string>();
                    }
                    m_notes[Parameter(call, 0)].Add(Parameter(call, 1));
                    return string.Empty;
            }
            throw new InvalidOperationException("Unknown operation " + operation);
        }

        private List<TnTJob> Book(string account)
        {
            if (!m_books.ContainsKey(account))
            {
                m_books[account] = new List<TnTJob>();
            }
            return m_books[account];
        }

        /// <summary>
        /// The content of the index-th parameter element: text for simple values, XML for objects.
        /// </summary>
        private static string Parameter(XmlElement call, int index)
        {
            int position = 0;
            foreach (XmlNode node in call.ChildNodes)
            {
                if (node is XmlElement && position++ == index)
                {
                    return node.InnerXml;
                }
            }
            return string.Empty;
        }

        private static List<int> Ids(XmlElement call)
        {
            List<int> ids = new List<int>();
            foreach (XmlNode node in call.GetElementsByTagName("jobIds"))
            {
                ids.Add(Convert.ToInt32(node.InnerText));
            }
            return ids;
        }

        private static TnTJob Find(List<TnTJob> book, string id)
        {
            foreach (TnTJob job in book)
            {
                if (job.Id.ToString() == id.Trim())
                {
                    return job;
                }
            }
            throw new InvalidOperationException("No job " + id);
        }

        private static void Move(List<TnTJob> book, List<int> ids, string from, string to)
        {
            foreach (TnTJob job in book)
            {
                if (job.State == from && ids.Contains(job.Id))
                {
                    job.State = to;
                }
            }
        }

        private static void Remove(List<TnTJob> book, List<int> ids, string state)
        {
            book.RemoveAll(delegate(TnTJob job) { return ids.Contains(job.Id) && (state == null || job.State == state); });
        }

        private static string JobArray(List<TnTJob> book, string state, List<int> ids)
        {
            StringBuilder result = new StringBuilder("<result>");
            foreach (TnTJob job in book)
            {
                if ((state == null || job.State == state) && (ids == null || ids.Contains(job.Id)))
                {
                    result.Append("<value>").Append(job.Xml).Append("</value>");
                }
            }
            return result.Append("</result>").ToString();
        }
    }
}
