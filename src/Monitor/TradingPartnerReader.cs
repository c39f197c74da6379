using System.Data;
using System.Data.Odbc;

namespace Monitor
{
    /// <summary>
    /// Reads the trading partners of the program's own database for the two store services.
    /// </summary>
    internal static class TradingPartnerReader
    {
        /// <summary>
        /// Returns the TradingPartnerID and MailProtocolID of the first trading partner of the named
        /// protocol ("OSCommerce", "eBay"), or two empty strings when there is none.
        /// </summary>
        public static string[] Find(string connectionString, string protocol)
        {
            string[] partner = new string[] { string.Empty, string.Empty };
            OdbcConnection con = new OdbcConnection(connectionString);
            OdbcCommand cmd = new OdbcCommand("SELECT t.TradingPartnerID, t.MailProtocolID FROM trading_partner_schema t JOIN mail_protocol p ON p.MailProtocolID = t.MailProtocolID WHERE p.Protocol = ? ORDER BY t.TradingPartnerID", con);
            cmd.Parameters.AddWithValue("Protocol", protocol);
            con.Open();
            OdbcDataReader reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                partner[0] = reader[0].ToString();
                partner[1] = reader[1].ToString();
            }
            reader.Close();
            con.Close();
            return partner;
        }

        /// <summary>
        /// Returns the trading partner's row (no row when it is gone).
        /// </summary>
        public static DataTable Read(string connectionString, string tradingPartnerID)
        {
            DataTable partner = new DataTable();
            OdbcDataAdapter adapter = new OdbcDataAdapter("SELECT * FROM trading_partner_schema WHERE TradingPartnerID = ?", connectionString);
            adapter.SelectCommand.Parameters.AddWithValue("TradingPartnerID", tradingPartnerID);
            adapter.Fill(partner);
            return partner;
        }
    }
}
