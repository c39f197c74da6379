// Stand-in for the eBay Trading API (a server that cannot be had here), as reached by the program's
// GetOrders call (BriveVel.AutomaticSendRecieve.GetEBayOrders): XML posted to one URL, the call
// named by the X-EBAY-API-CALL-NAME header. It listens on 127.0.0.1 and holds one seller's orders in
// memory, added through AddOrder. GetOrders with the seller's token answers the orders last modified
// between ModTimeFrom and ModTimeTo; another call or token gets a failure Ack. No selling rules.
// Point the program and the Monitor at it with the appSettings key eBayTradingApiUrl, e.g.
// http://127.0.0.1:8089/ws/api.dll.
namespace Stubs.eBay
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Xml;

    /// <summary>
    /// The stand-in Trading API endpoint.
    /// </summary>
    public class eBayServer
    {
        private const string ApiNamespace = "urn:ebay:apis:eBLBaseComponents";

        /// <summary>
        /// One order as GetOrders returns it; times are local times.
        /// </summary>
        public class Order
        {
            public string OrderID, BuyerUserID, PaymentMethod, ShippingService;
            public string Name, Phone, Street1, Street2, CityName, StateOrProvince, PostalCode, Country;
            public decimal Subtotal, Total, AmountPaid, ShippingServiceCost, AdjustmentAmount;
            public DateTime CreatedTime, PaidTime, ShippedTime, LastModifiedTime;
            public List<OrderLine> Lines = new List<OrderLine>();
        }

        /// <summary>
        /// One item of an order (a transaction).
        /// </summary>
        public class OrderLine
        {
            public string ItemID, SKU, Title;
            public int QuantityPurchased;
            public decimal TransactionPrice;
        }

        private HttpListener m_listener;
        private Thread m_thread;
        private string m_token;
        private List<Order> m_orders = new List<Order>();

        /// <summary>
        /// Makes the endpoint for a listener prefix such as http://127.0.0.1:8089/ and the seller's
        /// auth token.
        /// </summary>
        public eBayServer(string prefix, string token)
        {
            m_listener = new HttpListener();
            m_listener.Prefixes.Add(prefix);
            m_token = token;
        }

        /// <summary>
        /// Adds an order of the seller; a CreatedTime or LastModifiedTime left unset becomes now.
        /// </summary>
        public void AddOrder(Order order)
        {
            if (order.LastModifiedTime == DateTime.MinValue)
            {
                order.LastModifiedTime = DateTime.Now;
            }
            if (order.CreatedTime == DateTime.MinValue)
            {
                order.CreatedTime = order.LastModifiedTime;
            }
            lock (m_orders)
            {
                m_orders.Add(order);
            }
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
            string call = context.Request.Headers["X-EBAY-API-CALL-NAME"] ?? string.Empty;
            MemoryStream body = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(body, settings))
            {
                writer.WriteStartElement((call.Length > 0 ? call : "Unknown") + "Response", ApiNamespace);
                writer.WriteElementString("Timestamp", ApiNamespace, Time(DateTime.Now));
                try
                {
                    XmlDocument request = new XmlDocument();
                    request.Load(context.Request.InputStream);
                    XmlNamespaceManager ns = new XmlNamespaceManager(request.NameTable);
                    ns.AddNamespace("e", ApiNamespace);
                    // Only GetOrders is answered; every other Trading API call, which the real
                    // service serves, gets a Failure Ack with error code 2 here.
                    if (call != "GetOrders" || request.DocumentElement.LocalName != "GetOrdersRequest")
                    {
                        Failure(writer, "2", "Unsupported API call.", "The API call \"" + call + "\" is not supported here.");
                    }
                    else if (Text(request, "/e:GetOrdersRequest/e:RequesterCredentials/e:eBayAuthToken", ns) != m_token)
                    {
                        Failure(writer, "931", "Auth token is invalid.", "The auth token sent is not the seller's.");
                    }
                    else
                    {
                        // Orders are picked only by ModTimeFrom and ModTimeTo; the real GetOrders
                        // filters such as CreateTimeFrom/CreateTimeTo, NumberOfDays and
                        // OrderIDArray, and paging through Pagination, are ignored, so every match
                        // comes back in one response with no HasMoreOrders or PaginationResult.
                        DateTime from = XmlConvert.ToDateTime(Text(request, "/e:GetOrdersRequest/e:ModTimeFrom", ns), XmlDateTimeSerializationMode.Local);
                        DateTime to = XmlConvert.ToDateTime(Text(request, "/e:GetOrdersRequest/e:ModTimeTo", ns), XmlDateTimeSerializationMode.Local);
                        writer.WriteElementString("Ack", ApiNamespace, "Success");
                        writer.WriteStartElement("OrderArray", ApiNamespace);
                        lock (m_orders)
                        {
                            foreach (Order order in m_orders)
                            {
                                if (order.LastModifiedTime >= from && order.LastModifiedTime <= to)
                                {
                                    WriteOrder(writer, order);
                                }
                            }
                        }
                        writer.WriteEndElement();
                    }
                }
                catch (Exception ex)
                {
                    Failure(writer, "10007", "Internal error.", ex.Message);
                }
                writer.WriteEndElement();
            }
            byte[] bytes = body.ToArray();
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static void Failure(XmlWriter writer, string code, string shortMessage, string longMessage)
        {
            writer.WriteElementString("Ack", ApiNamespace, "Failure");
            writer.WriteStartElement("Errors", ApiNamespace);
            writer.WriteElementString("ShortMessage", ApiNamespace, shortMessage);
            writer.WriteElementString("LongMessage", ApiNamespace, longMessage);
            writer.WriteElementString("ErrorCode", ApiNamespace, code);
            writer.WriteElementString("SeverityCode", ApiNamespace, "Error");
            writer.WriteEndElement();
        }

        private static void WriteOrder(XmlWriter writer, Order order)
        {
            writer.WriteStartElement("Order", ApiNamespace);
            writer.WriteElementString("OrderID", ApiNamespace, order.OrderID);
            writer.WriteStartElement("CheckoutStatus", ApiNamespace);
            writer.WriteElementString("LastModifiedTime", ApiNamespace, Time(order.LastModifiedTime));
            writer.WriteElementString("PaymentMethod", ApiNamespace, order.PaymentMethod);
            writer.WriteEndElement();
            writer.WriteElementString("AdjustmentAmount", ApiNamespace, Amount(order.AdjustmentAmount));
            writer.WriteElementString("AmountPaid", ApiNamespace, Amount(order.AmountPaid));
            writer.WriteElementString("BuyerUserID", ApiNamespace, order.BuyerUserID);
            writer.WriteElementString("CreatedTime", ApiNamespace, Time(order.CreatedTime));
            writer.WriteStartElement("ShippingAddress", ApiNamespace);
            writer.WriteElementString("Name", ApiNamespace, order.Name);
            writer.WriteElementString("Street1", ApiNamespace, order.Street1);
            writer.WriteElementString("Street2", ApiNamespace, order.Street2);
            writer.WriteElementString("CityName", ApiNamespace, order.CityName);
            writer.WriteElementString("StateOrProvince", ApiNamespace, order.StateOrProvince);
            writer.WriteElementString("Country", ApiNamespace, order.Country);
            writer.WriteElementString("Phone", ApiNamespace, order.Phone);
            writer.WriteElementString("PostalCode", ApiNamespace, order.PostalCode);
            writer.WriteEndElement();
            writer.WriteStartElement("ShippingServiceSelected", ApiNamespace);
            writer.WriteElementString("ShippingService", ApiNamespace, order.ShippingService);
            writer.WriteElementString("ShippingServiceCost", ApiNamespace, Amount(order.ShippingServiceCost));
            writer.WriteEndElement();
            writer.WriteElementString("Subtotal", ApiNamespace, Amount(order.Subtotal));
            writer.WriteElementString("Total", ApiNamespace, Amount(order.Total));
            writer.WriteStartElement("TransactionArray", ApiNamespace);
            foreach (OrderLine line in order.Lines)
            {
                writer.WriteStartElement("Transaction", ApiNamespace);
                writer.WriteStartElement("Item", ApiNamespace);
                writer.WriteElementString("ItemID", ApiNamespace, line.ItemID);
                writer.WriteElementString("Title", ApiNamespace, line.Title);
                writer.WriteElementString("SKU", ApiNamespace, line.SKU);
                writer.WriteEndElement();
                writer.WriteElementString("QuantityPurchased", ApiNamespace, line.QuantityPurchased.ToString());
                writer.WriteElementString("TransactionPrice", ApiNamespace, Amount(line.TransactionPrice));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            if (order.PaidTime != DateTime.MinValue)
            {
                writer.WriteElementString("PaidTime", ApiNamespace, Time(order.PaidTime));
            }
            if (order.ShippedTime != DateTime.MinValue)
            {
                writer.WriteElementString("ShippedTime", ApiNamespace, Time(order.ShippedTime));
            }
            writer.WriteEndElement();
        }

        private static string Text(XmlDocument request, string path, XmlNamespaceManager ns)
        {
            XmlNode node = request.SelectSingleNode(path, ns);
            return node == null ? string.Empty : node.InnerText;
        }

        private static string Time(DateTime time)
        {
            return time.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string Amount(decimal amount)
        {
            return amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
