using System;
using System.Data;
using System.Data.Odbc;

namespace MailSettings
{
    /// <summary>
    /// Reads and writes the trading partners (trading_partner_schema) and the protocols they and the
    /// mail setup use (mail_protocol).
    /// </summary>
    public class TradingPartner
    {
        #region Public Methods

        /// <summary>
        /// Returns the id of the named protocol, or 0 when there is none or the lookup fails.
        /// </summary>
        public static int GetProtocolId(string protocol)
        {
            OdbcConnection connection = new OdbcConnection(TransactionImporter.TransactionImporter.GetConnectionValueFromReg("MySQLConnectionString"));
            try
            {
                OdbcCommand command = new OdbcCommand(SQLQueries.Queries.TPProtocolID, connection);
                command.Parameters.AddWithValue("Protocol", protocol ?? string.Empty);
                connection.Open();
                object protocolId = command.ExecuteScalar();
                return protocolId == null || protocolId == DBNull.Value ? 0 : Convert.ToInt32(protocolId);
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                return 0;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Returns the name and e-mail address (TPName, EmailID) of every trading partner that has
        /// an address, or null when the query fails.
        /// </summary>
        public static DataSet GetTradingPartnerAddressDetails()
        {
            try
            {
                return DBConnection.MySqlDataAcess.ExecuteDataset(SQLQueries.Queries.TPAddressDetails);
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Fills table with every trading partner and returns the adapter whose Update writes the
        /// table's added, changed and deleted rows back.
        /// </summary>
        public static OdbcDataAdapter GetTradingPartners(DataTable table)
        {
            OdbcDataAdapter adapter = new OdbcDataAdapter(SQLQueries.Queries.TPAll, TransactionImporter.TransactionImporter.GetConnectionValueFromReg("MySQLConnectionString"));
            OdbcConnection connection = adapter.SelectCommand.Connection;

            adapter.InsertCommand = new OdbcCommand(SQLQueries.Queries.TPInsert, connection);
            adapter.UpdateCommand = new OdbcCommand(SQLQueries.Queries.TPUpdate, connection);
            foreach (string column in TPColumns)
            {
                adapter.InsertCommand.Parameters.Add(column, OdbcType.VarChar, 0, column);
                adapter.UpdateCommand.Parameters.Add(column, OdbcType.VarChar, 0, column);
            }
            adapter.UpdateCommand.Parameters.Add("TradingPartnerID", OdbcType.Int, 0, "TradingPartnerID").SourceVersion = DataRowVersion.Original;
            adapter.DeleteCommand = new OdbcCommand(SQLQueries.Queries.TPDelete, connection);
            adapter.DeleteCommand.Parameters.Add("TradingPartnerID", OdbcType.Int, 0, "TradingPartnerID").SourceVersion = DataRowVersion.Original;
            adapter.Fill(table);
            return adapter;
        }

        #endregion

        /// <summary>
        /// The columns TPInsert and TPUpdate set, in the order of their parameters.
        /// </summary>
        private static readonly string[] TPColumns = new string[] { "TPName", "MailProtocolID", "EmailID", "CompanyName", "UserName", "Password", "OSCWebStoreUrl", "OSCDatabase", "XSDLocation", "eBayAuthToken", "eBayDevId", "eBayAppId", "eBayCertID", "eBayItemMapping", "eBayShippingItem", "eBayDiscountItem" };
    }
}
