using System;
using System.Data;
using System.Collections.Generic;
using System.Text;

namespace Monitor
{
    public partial class eBay
    {
        /// <summary>
        /// Makes the service over the program's own database, given by its ODBC connection string.
        /// </summary>
        public eBay(string connection)
            : this()
        {
            connectionString = connection;
        }

        /// <summary>
        /// One pass: fetches the partner's eBay orders changed since lastUpdatedDate with the
        /// Trading API's GetOrders call and stores each as a message whose attachment is a header
        /// line, one eBay1 line for the order and one eBay2 line per item. The first pass only
        /// picks the eBay trading partner; each pass reads its token and eBay type anew.
        /// </summary>
        private void GetOrderByTradingPartner(DateTime lastUpdatedDate)
        {
            if (tpID == string.Empty)
            {
                string[] partnerIDs = TradingPartnerReader.Find(connectionString, "eBay");
                tpID = partnerIDs[0];
                mailID = partnerIDs[1];
                return;
            }
            DataTable partner = TradingPartnerReader.Read(connectionString, tpID);
            if (partner.Rows.Count == 0)
            {
                return;
            }
            string tradingPartnerName = partner.Rows[0]["TPName"].ToString();
            string token = partner.Rows[0]["eBayAuthToken"].ToString();
            eBayType = partner.Rows[0]["CompanyName"].ToString();
            if (string.IsNullOrEmpty(eBayType))
            {
                eBayType = "SandBox";
            }

            foreach (KeyValuePair<string, StringBuilder> order in BriveVel.AutomaticSendRecieve.GetEBayOrders(token, eBayType, lastUpdatedDate, tradingPartnerName))
            {
                SaveOrder(order.Value, order.Key, tradingPartnerName);
            }
        }
    }
}
