using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data.Odbc;
using System.Data.SqlClient;
using BriveVel;
namespace FinancialEntities
{
    /// <summary>
    /// Wraps the Trading API calls for sign-in, token fetch and CompleteSale, and stores downloaded
    /// orders through ODBC. Each call chooses sandbox or production from its eBayType argument.
    /// </summary>
    public class eBayLibrary:General
    {
        #region Properties

        private string version;
        public string Version
        {
            get { return version; }
            set { version = value; }
        }
        private string appId;
        public string AppID
        {
            get { return appId; }
            set { appId = value; }
        }
       private string devId;
        public string DevID
        {
            get { return devId; }
            set { devId = value; }
        }
        private string certificateId;
        public string CertificateID
        {
            get { return certificateId; }
            set { certificateId = value; }
        }
        private int siteId;
        public int SiteID
        {
            get { return siteId; }
            set { siteId = value; }
        }
        private string serverId;
        public string ServerID
        {
            get { return serverId; }
            set { serverId = value; }
        }
        private string itemMapping;
        public string ItemMapping
        {
            get { return itemMapping; }
            set { itemMapping = value; }
        }
        private string eBayAuthToken;
        public string EBayAuthToken
        {
            get { return eBayAuthToken; }
            set { eBayAuthToken = value; }
        }
        private DateTime lastUpdated;
        public DateTime LastUpdated
        {
            get { return lastUpdated; }
            set { lastUpdated = value; }
        }
        private static eBayLibrary m_eBay;
        private string[] orderIDArray;
        #endregion

        #region Constructor

        public eBayLibrary()
        {
        }


          #endregion
        /// <summary>
        /// This method will return existing instance of class if already exist
        /// otherwise it will creat new instance of it
        /// </summary>
        /// <returns></returns>
        public static eBayLibrary GetInstance()
        {
            if (m_eBay == null)
            {
                // Created on first call and reused afterward, so the token and properties set
                // through GetInstance are shared by every caller.
                m_eBay = new eBayLibrary();
            }
            return m_eBay;
        }
        #region Methods For eBay
        /// <summary>
        /// This method will get SessionID
        /// </summary>
        /// <returns></returns>
        public string GetSessionID(string userName, string password, string eBayType)
        {
            try
            {
                string ruName = string.Empty;
                if (eBayType == "SandBox")
                {
                    ruName = "YOUR_SANDBOX_RUNAME";
                }
                if (eBayType == "Production")
                {
                    ruName = "YOUR_PRODUCTION_RUNAME"; 
                }
                // GetSession has no catch of its own, so its parse errors land in the catch below.
                // An eBayType that is neither "SandBox" nor "Production" leaves ruName empty.
                string sessionID = GetSession(ruName, eBayType);
                if (string.IsNullOrEmpty(sessionID))
                {
                    return string.Empty;
                }
               
                // Every type other than "Production" gets the sandbox sign-in page.
                if (eBayType == "Production")
                {
                    System.Windows.Forms.MessageBox.Show("Please sign in eBay site with your Production Username and password for varification of Production account.", "Axis", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    // The browser sign-in binds this sessionID to the user. The same sessionID
                    // must then be passed to GetEBayAuthToken to fetch the token, which is why it
                    // is returned.
                    System.Diagnostics.Process.Start("IExplore.exe", "https://signin.ebay.com/ws/eBayISAPI.dll?SignIn&runame=" + ruName + "&SessID=" + sessionID);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Please sign in eBay site with your SandBox Username and password for varification of SandBox account.", "Axis", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    System.Diagnostics.Process.Start("IExplore.exe", "https://signin.sandbox.ebay.com/ws/eBayISAPI.dll?SignIn&runame=" + ruName + "&SessID=" + sessionID);
                }
                return sessionID;
            }
            catch (System.Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return string.Empty;
            }
        }


        /// <summary>
        /// This method will fetch eBayAuthToken
        /// </summary>
        /// <param name="sessionID"></param>
        /// <returns></returns>

        public string GetEBayAuthToken(string sessionID, string eBayType)
        {
            try
            {
                // sessionID is inserted into the XML as is, without escaping.
                string strBody = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                    "<FetchTokenRequest xmlns=\"urn:ebay:apis:eBLBaseComponents\">" +
                      "<Version>551</Version>" +
                      "<SessionID>" + sessionID + "</SessionID>" +
                      "</FetchTokenRequest>";
                
                //Encode string into the System.UTF8Encoding format
                UTF8Encoding encoding = new UTF8Encoding();
                int byteCount = encoding.GetByteCount(strBody);
                byte[] postBytes = new byte[byteCount];
                // The buffer is sized with GetByteCount, so multi-byte characters fit even though
                // GetBytes is passed the character count. ContentLength must equal
                // postBytes.Length or the request stream rejects the write.
                System.Text.Encoding.UTF8.GetBytes(strBody, 0, strBody.Length, postBytes, 0);

                //Create HttpWebRequest with WebRequest.Create
                HttpWebRequest myRequest = null;
                // Only the exact string "SandBox" picks the sandbox endpoint; every other value
                // goes to production. A null eBayType throws here.
                if (eBayType.Equals("SandBox"))
                {
                    myRequest = (HttpWebRequest)WebRequest.Create("https://api.sandbox.ebay.com/ws/api.dll");
                }
                else
                {
                    myRequest = (HttpWebRequest)WebRequest.Create("https://api.ebay.com/ws/api.dll");
                }

                // Set the HttpWebRequest properties - Header fields differ from Trading to Shopping API

                //The default Method is "GET", but in this case is "POST"
                myRequest.Method = "POST";

                // Common HTTP fields
                myRequest.ContentType = "text/xml";
                // ContentLength must be set before GetRequestStream is called. After that the
                // request headers can no longer change.
                myRequest.ContentLength = postBytes.Length;

                //eBay specific HTTP header fields


                if (eBayType.Equals("SandBox"))
                {
                    myRequest.Headers.Add("X-EBAY-API-DEV-NAME: YOUR_DEV_ID");
                    myRequest.Headers.Add("X-EBAY-API-APP-NAME: YOUR_SANDBOX_APP_ID");
                    myRequest.Headers.Add("X-EBAY-API-CERT-NAME: YOUR_SANDBOX_CERT_ID");
                }
                else
                {
                    myRequest.Headers.Add("X-EBAY-API-DEV-NAME: YOUR_DEV_ID");
                    myRequest.Headers.Add("X-EBAY-API-APP-NAME: YOUR_PRODUCTION_APP_ID");
                    myRequest.Headers.Add("X-EBAY-API-CERT-NAME: YOUR_PRODUCTION_CERT_ID"); 
                }
                //Compatibility level represents the version of the API code used to construct a call
                myRequest.Headers.Add("X-EBAY-API-COMPATIBILITY-LEVEL: 551");
                myRequest.Headers.Add("X-EBAY-API-CALL-NAME: FetchToken");
                myRequest.Headers.Add("X-EBAY-API-SITEID: 0");

                // EBL response times for different API function calls can range drastically,
                // you will need to increase your http request timeout for longer running calls
                myRequest.Timeout = 15000;

                //Declare Stream object 'reqStream' for sending http request  
                Stream reqStream = null;

                //Declare a HttpWebResponse class type to send the request with account into eBay system
                WebResponse myResponse;

                //try to send the http request and receive the HttpWebResponse
                try
                {
                    // The body is written and its stream closed before GetResponse, which is when
                    // the request is actually sent.
                    reqStream = myRequest.GetRequestStream();
                    reqStream.Write(postBytes, 0, postBytes.Length);
                    reqStream.Close();
                    myResponse = myRequest.GetResponse();
                    // reqStream now holds the response stream, and it is this one that gets read
                    // and closed below.
                    reqStream = myResponse.GetResponseStream();
                }
                catch (WebException exc)
                {
                    if (exc.Status == WebExceptionStatus.Timeout)
                    {
                        Console.WriteLine("Request Timed-Out.");
                    }
                    else
                    {
                        Console.WriteLine(exc.Message);
                    }
                    Console.WriteLine("Press Enter to Continue...");
                    Console.ReadLine();
                    // Any send or receive failure returns empty, the same value the caller treats
                    // as "no token".
                    return string.Empty;
                }

                // Process the Response from eBay gateway method
                StreamReader sr = new StreamReader(reqStream);

                // Load response to xmldocument to allow us to query the response data
                XmlDocument retValue = new XmlDocument();
                retValue.LoadXml(sr.ReadToEnd());
                // The reader is closed only after ReadToEnd has loaded the whole document.
                sr.Close();
                reqStream.Close();

                // If the root element is not FetchTokenResponse this node is null. The next line
                // then throws, and the outer catch turns that into an empty string.
                XmlNode nodeFetchTokenResponse = retValue["FetchTokenResponse"];
                // Any Errors child counts as failure. In that case the eBayAuthToken field is not
                // assigned, so the method returns whatever an earlier call stored there, or null
                // if none has.
                if (nodeFetchTokenResponse["Errors"] != null)
                {
                    // There were some errors, so display error information
                    string errorCode = nodeFetchTokenResponse["Errors"]["ErrorCode"].InnerText;
                    string shortMessage = nodeFetchTokenResponse["Errors"]["ShortMessage"].InnerText;
                    string longMessage = nodeFetchTokenResponse["Errors"]["LongMessage"].InnerText;

                    //Display the return error and long message from eBay system
                    Console.WriteLine(errorCode + " ERROR: " + shortMessage);
                    Console.WriteLine(longMessage + "\n");
                }
                else
                {
                    eBayAuthToken = nodeFetchTokenResponse["eBayAuthToken"].InnerText;
                }
                // The token is also kept in the eBayAuthToken field for later calls through this
                // instance.
                return eBayAuthToken;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return string.Empty;
            }
        }

        /// <summary>
        /// This method is used to GetSessionID
        /// </summary>
        /// <returns></returns>
        public string GetSession(string ruName, string eBayType)
        {
            //Build XML POST data for GetSessionID Request
            string strBody = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
              "<GetSessionIDRequest xmlns=\"urn:ebay:apis:eBLBaseComponents\">" +
              "<RuName>" + ruName.Trim() + "</RuName>" +
              "</GetSessionIDRequest>";

            //Encode string into the System.UTF8Encoding format
            UTF8Encoding encoding = new UTF8Encoding();
            int byteCount = encoding.GetByteCount(strBody);
            byte[] postBytes = new byte[byteCount];
            System.Text.Encoding.UTF8.GetBytes(strBody, 0, strBody.Length, postBytes, 0);

            //Create HttpWebRequest with WebRequest.Create
            HttpWebRequest myRequest = null;
            // Only the exact "SandBox" picks the sandbox endpoint, matching the sign-in page
            // chosen in GetSessionID.
            if (eBayType.Equals("SandBox"))
            {
                myRequest = (HttpWebRequest)WebRequest.Create("https://api.sandbox.ebay.com/ws/api.dll");
            }
            else
            {
                myRequest = (HttpWebRequest)WebRequest.Create("https://api.ebay.com/ws/api.dll");
            }
            // Set the HttpWebRequest properties - Header fields differ from Trading to Shopping API

            //The default Method is "GET", but in this case is "POST"
            myRequest.Method = "POST";

            //Common HTTP fields
            myRequest.ContentType = "text/xml";
            myRequest.ContentLength = postBytes.Length;

            //eBay specific HTTP header fields
            if (eBayType.Equals("SandBox"))
            {
                myRequest.Headers.Add("X-EBAY-API-DEV-NAME: YOUR_DEV_ID");
                myRequest.Headers.Add("X-EBAY-API-APP-NAME: YOUR_SANDBOX_APP_ID");
                myRequest.Headers.Add("X-EBAY-API-CERT-NAME: YOUR_SANDBOX_CERT_ID");
            }
            else
            {
                myRequest.Headers.Add("X-EBAY-API-DEV-NAME: YOUR_DEV_ID");
                myRequest.Headers.Add("X-EBAY-API-APP-NAME: YOUR_PRODUCTION_APP_ID");
                myRequest.Headers.Add("X-EBAY-API-CERT-NAME: YOUR_PRODUCTION_CERT_ID"); 
            }

            //Compatibility level represents the version of the API code used to construct a call
            myRequest.Headers.Add("X-EBAY-API-COMPATIBILITY-LEVEL: 647");
            myRequest.Headers.Add("X-EBAY-API-CALL-NAME: GetSessionID");
            myRequest.Headers.Add("X-EBAY-API-SITEID: 0");

            //Http request timeout - longer running calls may require an increase in timeout
            myRequest.Timeout = 15000;

            //Declare Stream object 'reqStream' for sending http request  
            Stream reqStream = null;

            //Declare a HttpWebResponse class type to send the request with account into eBay system
            WebResponse myResponse;

            //try to send the http request and receive the HttpWebResponse
            try
            {
                reqStream = myRequest.GetRequestStream();
                reqStream.Write(postBytes, 0, postBytes.Length);
                reqStream.Close();
                myResponse = myRequest.GetResponse();
                reqStream = myResponse.GetResponseStream();
            }
            catch (WebException)
            {
                // Any WebException, timeouts included, yields an empty session ID, which
                // GetSessionID treats as failure.
                return string.Empty;
            }

            // Process the Response from eBay gateway method
            StreamReader sr = new StreamReader(reqStream);

            // Load response to xmldocument to allow us to query the response data
            XmlDocument retValue = new XmlDocument();
            retValue.LoadXml(sr.ReadToEnd());
            sr.Close();
            reqStream.Close();

            // A missing GetSessionIDResponse root makes this null and the next access throws.
            XmlNode nodeGetSessionIDResponse = retValue["GetSessionIDResponse"];
            string Value = string.Empty;
            if (nodeGetSessionIDResponse["Errors"] != null)
            {
                // There were some errors, so display error information
                string errorCode = nodeGetSessionIDResponse["Errors"]["ErrorCode"].InnerText;
                string shortMessage = nodeGetSessionIDResponse["Errors"]["ShortMessage"].InnerText;
                string longMessage = nodeGetSessionIDResponse["Errors"]["LongMessage"].InnerText;
                //Display the return error and long message from eBay system
                Console.WriteLine(errorCode + " ERROR: " + shortMessage);
                Console.WriteLine(longMessage + "\n");
            }
            else
            {
                // Empty is returned when Errors is present, the same result as a network failure.
                Value = nodeGetSessionIDResponse["SessionID"].InnerText;
            }
            return Value;
        }
        /// <summary>
        /// This method will set the return URL and return the RuName
        /// </summary>
        /// <returns></returns>
        public string SetRuName(string username, string password, string eBayType)
        {

            //Build XML POST data for SetReturnURL Request
            string strBody = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
              "<SetReturnURLRequest xmlns=\"urn:ebay:apis:eBLBaseComponents\">" +
              "<RequesterCredentials>" +
             "<Username>" + username + "</Username>" +
             "<Password>" + password + "</Password>" +
             "</RequesterCredentials>" +
             "<Version>551</Version>" +
             "<AuthenticationEntry>" +
             "<AcceptURL>https://arribada.ebay.com/aw-secure/auth_auth_thanks.html</AcceptURL>" +
             "<RejectURL>https://arribada.ebay.com/aw-secure/auth_auth_cancel.html</RejectURL>" +
             "<RuName>YOUR_RUNAME</RuName>" +
             "<TokenReturnMethod>FetchToken</TokenReturnMethod>" +
             "</AuthenticationEntry>" +
            "<ApplicationDisplayName>Axis 5 Application</ApplicationDisplayName>" +
            "<ApplicationType>Desktop Client</ApplicationType>" +
            "<Action>Add</Action>" +
            "</SetReturnURLRequest>";

            //Encode string into the System.UTF8Encoding format
            UTF8Encoding encoding = new UTF8Encoding();
            int byteCount = encoding.GetByteCount(strBody);
            byte[] postBytes = new byte[byteCount];
            System.Text.Encoding.UTF8.GetBytes(strBody, 0, strBody.Length, postBytes, 0);

            //Create HttpWebRequest with WebRequest.Create
            HttpWebRequest myRequest = null;
            if (eBayType.Equals("SandBox"))
            {
                myRequest = (HttpWebRequest)WebRequest.Create("https://api.sandbox.ebay.com/ws/api.dll");
            }
            else
            {
                myRequest = (HttpWebRequest)WebRequest.Create("https://api.ebay.com/ws/api.dll");
            }

            // Set the HttpWebRequest properties - Header fields differ from Trading to Shopping API

            //The default Method is "GET", but in this case is "POST"
            myRequest.Method = "POST";

            // Common HTTP fields
            myRequest.ContentType = "text/xml";
            myRequest.ContentLength = postBytes.Length;

            //eBay specific HTTP header fields


            if (eBayType.Equals("SandBox"))
            {
                myRequest.Headers.Add("X-EBAY-API-DEV-NAME: YOUR_DEV_ID");
                myRequest.Headers.Add("X-EBAY-API-APP-NAME: YOUR_SANDBOX_APP_ID");
                myRequest.Headers.Add("X-EBAY-API-CERT-NAME: YOUR_SANDBOX_CERT_ID");
            }
            else
            {
                myRequest.Headers.Add("X-EBAY-API-DEV-NAME: YOUR_DEV_ID");
                myRequest.Headers.Add("X-EBAY-API-APP-NAME: YOUR_PRODUCTION_APP_ID");
                myRequest.Headers.Add("X-EBAY-API-CERT-NAME: YOUR_PRODUCTION_CERT_ID"); 
            }
            //Compatibility level represents the version of the API code used to construct a call
            myRequest.Headers.Add("X-EBAY-API-COMPATIBILITY-LEVEL: 551");
            myRequest.Headers.Add("X-EBAY-API-CALL-NAME: SetReturnURL");
            myRequest.Headers.Add("X-EBAY-API-SITEID: 0");

            // EBL response times for different API function calls can range drastically,
            // you will need to increase your http request timeout for longer running calls
            myRequest.Timeout = 15000;

            //Declare Stream object 'reqStream' for sending http request  
            Stream reqStream = null;

            //Declare a HttpWebResponse class type to send the request with account into eBay system
            WebResponse myResponse;

            //try to send the http request and receive the HttpWebResponse
            try
            {
                reqStream = myRequest.GetRequestStream();
                reqStream.Write(postBytes, 0, postBytes.Length);
                reqStream.Close();
                myResponse = myRequest.GetResponse();
                reqStream = myResponse.GetResponseStream();
            }
            catch (WebException)
            {
                return string.Empty;
            }

            // Process the Response from eBay gateway method
            StreamReader sr = new StreamReader(reqStream);

            // Load response to xmldocument to allow us to query the response data
            XmlDocument retValue = new XmlDocument();
            retValue.LoadXml(sr.ReadToEnd());
            sr.Close();
            reqStream.Close();

            XmlNode nodeSetReturnURLResponse = retValue["SetReturnURLResponse"];
            // This value is returned whether or not the response holds errors. Only the one exact
            // message below changes the result.
            string Value = "YOUR_RUNAME";
            if (nodeSetReturnURLResponse["Errors"] != null)
            {

                // There were some errors, so display error information
                string errorCode = nodeSetReturnURLResponse["Errors"]["ErrorCode"].InnerText;
                string shortMessage = nodeSetReturnURLResponse["Errors"]["ShortMessage"].InnerText;
                string longMessage = nodeSetReturnURLResponse["Errors"]["LongMessage"].InnerText;
                //Display the return error and long message from eBay system
                CommonUtilities.WriteErrorLog(errorCode);
                CommonUtilities.WriteErrorLog(shortMessage);
                CommonUtilities.WriteErrorLog(longMessage);
                // Exact, case-sensitive match on the server's short message. Any other error text
                // still returns Value.
                if (shortMessage == "Invalid user name or password.")
                {
                    return shortMessage;
                }
            }
            return Value;
        }
        /// <summary>
        /// This method is used to get RuNName 
        /// </summary>
        /// <returns></returns>
        public string GetRuName(string username, string password, string eBayType)
        {

            //Build XML POST data for GetReturnURL Request
            string strBody = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
              "<GetReturnURLRequest xmlns=\"urn:ebay:apis:eBLBaseComponents\">" +
              "<RequesterCredentials>" +
             "<Username>" + username + "</Username>" +
             "<Password>" + password + "</Password>" +
             "</RequesterCredentials>" +
              "<Version>551</Version>" +
            "</GetReturnURLRequest>";

            //Encode string into the System.UTF8Encoding format
            UTF8Encoding encoding = new UTF8Encoding();
            int byteCount = encoding.GetByteCount(strBody);
            byte[] postBytes = new byte[byteCount];
            System.Text.Encoding.UTF8.GetBytes(strBody, 0, strBody.Length, postBytes, 0);

            //Create HttpWebRequest with WebRequest.Create
            HttpWebRequest myRequest = null;
            if (eBayType.Equals("SandBox"))
            {
                myRequest = (HttpWebRequest)WebRequest.Create("https://api.sandbox.ebay.com/ws/api.dll");
            }
            else
            {
                myRequest = (HttpWebRequest)WebRequest.Create("https://api.ebay.com/ws/api.dll");
            }

            // Set the HttpWebRequest properties - Header fields differ from Trading to Shopping API

            //The default Method is "GET", but in this case is "POST"
            myRequest.Method = "POST";

            // Common HTTP fields
            myRequest.ContentType = "text/xml";
            myRequest.ContentLength = postBytes.Length;

            //eBay specific HTTP header fields


            if (eBayType.Equals("SandBox"))
            {
                myRequest.Headers.Add("X-EBAY-API-DEV-NAME: YOUR_DEV_ID");
                myRequest.Headers.Add("X-EBAY-API-APP-NAME: YOUR_SANDBOX_APP_ID");
                myRequest.Headers.Add("X-EBAY-API-CERT-NAME: YOUR_SANDBOX_CERT_ID");
            }
            else
            {
                myRequest.Headers.Add("X-EBAY-API-DEV-NAME: YOUR_DEV_ID");
                myRequest.Headers.Add("X-EBAY-API-APP-NAME: YOUR_PRODUCTION_APP_ID");
                myRequest.Headers.Add("X-EBAY-API-CERT-NAME: YOUR_PRODUCTION_CERT_ID"); 
            }
            //Compatibility level represents the version of the API code used to construct a call
            myRequest.Headers.Add("X-EBAY-API-COMPATIBILITY-LEVEL: 551");
            myRequest.Headers.Add("X-EBAY-API-CALL-NAME: GetReturnURL");
            myRequest.Headers.Add("X-EBAY-API-SITEID: 0");

            // EBL response times for different API function calls can range drastically,
            // you will need to increase your http request timeout for longer running calls
            myRequest.Timeout = 15000;

            //Declare Stream object 'reqStream' for sending http request  
            Stream reqStream = null;

            //Declare a HttpWebResponse class type to send the request with account into eBay system
            WebResponse myResponse;

            //try to send the http request and receive the HttpWebResponse
            try
            {
                reqStream = myRequest.GetRequestStream();
                reqStream.Write(postBytes, 0, postBytes.Length);
                reqStream.Close();
                myResponse = myRequest.GetResponse();
                reqStream = myResponse.GetResponseStream();
            }
            catch (WebException exc)
            {
                if (exc.Status == WebExceptionStatus.Timeout)
                {
                    Console.WriteLine("Request Timed-Out.");
                }
                else
                {
                    Console.WriteLine(exc.Message);
                }
                Console.WriteLine("Press Enter to Continue...");
                Console.ReadLine();
                return string.Empty;
            }

            // Process the Response from eBay gateway method
            StreamReader sr = new StreamReader(reqStream);

            // Load response to xmldocument to allow us to query the response data
            XmlDocument retValue = new XmlDocument();
            retValue.LoadXml(sr.ReadToEnd());
            sr.Close();
            reqStream.Close();

            XmlNode nodeGetReturnURLResponse = retValue["GetReturnURLResponse"];
            // The response affects only console output. This value is returned in every case where
            // the request gets a reply.
            string Value = "YOUR_RUNAME";
            if (nodeGetReturnURLResponse["Errors"] != null)
            {

                // There were some errors, so display error information
                string errorCode = nodeGetReturnURLResponse["Errors"]["ErrorCode"].InnerText;
                string shortMessage = nodeGetReturnURLResponse["Errors"]["ShortMessage"].InnerText;
                string longMessage = nodeGetReturnURLResponse["Errors"]["LongMessage"].InnerText;

                //Display the return error and long message from eBay system
                Console.WriteLine(errorCode + " ERROR: " + shortMessage);
                Console.WriteLine(longMessage + "\n");
            }
            return Value;
        }
        /// <summary>
        /// This method will save the content of xml into database and will update the settings for next update
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="orderId"></param>
        private void SaveOrder(StringBuilder sb, string orderId, string tradingPartnerName)
        {
            // The lookup before the try is not guarded, so an ODBC failure here propagates to the
            // caller.
            OdbcConnection connection = new OdbcConnection();
            connection.ConnectionString = TransactionImporter.TransactionImporter.GetConnectionValueFromReg("MySQLConnectionString");
            OdbcCommand command = new OdbcCommand();
            command.Connection = connection;
            command.CommandText = "SELECT TradingPartnerID FROM trading_partner_schema WHERE TPName=?";
            // A null name is sent as an empty string so the parameter value is never null.
            command.Parameters.AddWithValue("tpName", tradingPartnerName ?? string.Empty);
            connection.Open();
            OdbcDataReader recordset = command.ExecuteReader();
            string tradingPartnerId = string.Empty;
            // When several partners share the name the last row wins. When none match,
            // tradingPartnerId stays empty.
            while (recordset.Read())
            {
                tradingPartnerId = recordset[0].ToString();
            }
            recordset.Close();
            command.Dispose();
            connection.Close();


            MemoryStream memoryStream = null;


            // The attachment name keeps two spaces after "eBay". Anything matching on this name
            // must use the same text.
            string attachmentName = "eBay  " + tradingPartnerName + " " + orderId;



            try
            {
                // The same OdbcConnection object is reopened for every step, each one opened and
                // closed on its own.
                connection.Open();
                // Memory stream is built per method call; SaveOrder below stores the raw order
                // text as the attachment body.
                string xmlString = sb.ToString();
                // Characters outside ASCII become '?' in the stored attachment.
                byte[] streamBytes = Encoding.ASCII.GetBytes(xmlString);
                memoryStream = new MemoryStream(streamBytes);
                BinaryReader binaryReader = new BinaryReader(memoryStream);
                string currentDate;
                // Local time, formatted to match the quoted datetime literals in the SQL below.
                currentDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // Reads the whole stream as the attachment bytes. The length is cast to Int32, so
                // the text must stay under 2 GB.
                var parameterName = new OdbcParameter("parameterName", binaryReader.ReadBytes((Int32)memoryStream.Length));


                // The two ? placeholders are bound by position in the order the parameters are
                // added, not by name: FromAddress first, then Subject.
                string query = "INSERT INTO message_schema (MessageDate,Status,FromAddress,Subject,ReadFlag,TradingPartnerID,MailProtocolID) VALUES ('" + currentDate + "','10',?,?,0," + tradingPartnerId + ",'4')";
                command.Connection = connection;
                command.CommandText = query;
                // The command still carries the tpName parameter from the SELECT above. Without
                // clearing it, the placeholders would bind the wrong values.
                command.Parameters.Clear();
                command.Parameters.AddWithValue("fromAddress", tradingPartnerName ?? string.Empty);
                command.Parameters.AddWithValue("subject", "Order " + orderId);
                command.ExecuteNonQuery();
                command.Dispose();
                connection.Close();

                OdbcCommand cmdGetMessageID = new OdbcCommand();
                connection.Open();
                cmdGetMessageID.Connection = connection;
                // Relies on the row just inserted having the highest MessageID, so the attachment
                // links to it.
                cmdGetMessageID.CommandText = "SELECT MAX(MessageID) FROM message_schema";
                object messageIDResult = cmdGetMessageID.ExecuteScalar();

                cmdGetMessageID.Dispose();
                connection.Close();

                string insertQuery = string.Empty;

                // With no result the insert text stays empty.
                if (messageIDResult != null)
                {
                    insertQuery = "INSERT INTO mail_attachment (MessageID,AttachName,AttachFile,Status) VALUES (" + messageIDResult.ToString() + ",?,?,'10')";
                }
                OdbcCommand insertCommand = new OdbcCommand();
                connection.Open();
                insertCommand.Connection = connection;
                insertCommand.CommandText = insertQuery;
                // Adding order matters here: AttachName first, then the AttachFile bytes built
                // earlier.
                insertCommand.Parameters.AddWithValue("attachName", attachmentName);
                insertCommand.Parameters.Add(parameterName);
                insertCommand.ExecuteNonQuery();
                connection.Close();
                // The reader and stream are closed only after the insert, since the parameter
                // already holds the copied bytes.
                binaryReader.Close();
                memoryStream.Close();


                // Uses the same currentDate as the message row, so the partner's last update
                // matches the stored message time.
                string queryUpdatedDate = " UPDATE trading_partner_schema SET LastUpdatedDate = '" + currentDate + "' WHERE TradingPartnerID =" + tradingPartnerId + "";
                OdbcCommand cmdUpdated = new OdbcCommand();
                cmdUpdated.Connection = connection;
                connection.Open();
                cmdUpdated.CommandText = queryUpdatedDate;
                cmdUpdated.ExecuteNonQuery();
                cmdUpdated.Dispose();
                connection.Close();
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }

        }
        #endregion
        /// <summary>
        /// Marks the sale shipped with the tracking number and shipping time. The returned text is
        /// either the Ack value or an error's long message.
        /// </summary>
        public string CompleteSale(string ItemId, string OrderID, DateTime ShippedTime, bool status, string TransactionID, string eBayToken, string consignmentNote, string eBayType)
        {
            // ToUniversalTime treats a Local or Unspecified value as local time, while a Utc value
            // is left alone. For example, 10:30 local at UTC+10 is sent as 00:30:00.000Z.
            DateTime utcTime = default(DateTime);
            //Convert received date-time string to pass ApiShippedTime used by eBay
            utcTime = ShippedTime.ToUniversalTime();
            //Build XML POST data for CompleteSale Request

            string strBody = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<CompleteSaleRequest xmlns=\"urn:ebay:apis:eBLBaseComponents\">" +
                "<RequesterCredentials>" +
                    "<eBayAuthToken>" + eBayToken + "</eBayAuthToken>" +
                "</RequesterCredentials>" +
                "<ItemID>" + ItemId + "</ItemID>" +
                "<OrderID>" + OrderID + "</OrderID>" +
                "<Shipment>" +
                "<ShipmentTrackingDetails>" +
                 "<ShipmentTrackingNumber>" + consignmentNote + "</ShipmentTrackingNumber>" +
                    "<ShippingCarrierUsed>Allied Express</ShippingCarrierUsed>" +
                "</ShipmentTrackingDetails>" +
                    "<ShippedTime>" + utcTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ") + "</ShippedTime>" +
                "</Shipment>" +
                "<Shipped>" + (status ? "true" : "false") + "</Shipped>" +
                "<TransactionID>" + TransactionID + "</TransactionID>" +
            "</CompleteSaleRequest>";

            //Encode string into the System.UTF8Encoding format
            UTF8Encoding encoding = new UTF8Encoding();
            int byteCount = encoding.GetByteCount(strBody);
            byte[] postBytes = new byte[byteCount];
            System.Text.Encoding.UTF8.GetBytes(strBody, 0, strBody.Length, postBytes, 0);

            //Create HttpWebRequest with WebRequest.Create
            HttpWebRequest myRequest = null;
            if (eBayType.Equals("SandBox"))
            {
                myRequest = (HttpWebRequest)WebRequest.Create("https://api.sandbox.ebay.com/ws/api.dll");
            }
            else
            {
                myRequest = (HttpWebRequest)WebRequest.Create("https://api.ebay.com/ws/api.dll");
            }
            // Set the HttpWebRequest properties - Header fields differ from Trading to Shopping API

            //The default Method is "GET", but in this case is "POST"
            myRequest.Method = "POST";

            // Common HTTP fields
            myRequest.ContentType = "text/xml";
            myRequest.ContentLength = postBytes.Length;

            //eBay specific HTTP header fields

            if (eBayType.Equals("SandBox"))
            {
                myRequest.Headers.Add("X-EBAY-API-DEV-NAME: YOUR_DEV_ID");
                myRequest.Headers.Add("X-EBAY-API-APP-NAME: YOUR_SANDBOX_APP_ID");
                myRequest.Headers.Add("X-EBAY-API-CERT-NAME: YOUR_SANDBOX_CERT_ID");
            }
            else
            {
                myRequest.Headers.Add("X-EBAY-API-DEV-NAME: YOUR_DEV_ID");
                myRequest.Headers.Add("X-EBAY-API-APP-NAME: YOUR_PRODUCTION_APP_ID");
                myRequest.Headers.Add("X-EBAY-API-CERT-NAME: YOUR_PRODUCTION_CERT_ID"); 
            }
            //Compatibility level represents the version of the API code used to construct a call
            myRequest.Headers.Add("X-EBAY-API-COMPATIBILITY-LEVEL: 647");
            myRequest.Headers.Add("X-EBAY-API-CALL-NAME: CompleteSale");
            myRequest.Headers.Add("X-EBAY-API-SITEID: 0");

            // CompleteSale has no try/catch. Network, HTTP and XML parse errors all reach the
            // caller as exceptions.
            myRequest.Timeout = 15000;
            Stream RequestStream = null;
            RequestStream = myRequest.GetRequestStream();
            RequestStream.Write(postBytes, 0, postBytes.Length);
            RequestStream.Close();

            //Send the request and receive the response
            WebResponse myResponse = myRequest.GetResponse();

            //eBay webserver will send a response back - get the stream object 
            RequestStream = myResponse.GetResponseStream();

            // Return a string version of the response stream - which is XML and can be loaded into 
            // XMLDocument for parsing
            StreamReader sr = new StreamReader(RequestStream);

            // Load response to xmldocument to allow us to query the response data
            XmlDocument retValue = new XmlDocument();
            retValue.LoadXml(sr.ReadToEnd());

            //Close Stream and StreamReader after XMLDocument is loaded - we have the data we need
            sr.Close();
            RequestStream.Close();

            XmlNode nodeCompleteSale = retValue["CompleteSaleResponse"];

            //Check the response for errors
            if (nodeCompleteSale["Errors"] != null)
            {
                // There were some errors, so display error information
                string ErrorCode = nodeCompleteSale["Errors"]["ErrorCode"].InnerText;
                string shortMessage = nodeCompleteSale["Errors"]["ShortMessage"].InnerText;
                string longMessage = nodeCompleteSale["Errors"]["LongMessage"].InnerText;

                //Display the return error and long message from eBay system
                CommonUtilities.WriteErrorLog(ErrorCode + "\n " + shortMessage);
                CommonUtilities.WriteErrorLog(ErrorCode + "\n " + longMessage);
                // On error the long message is returned instead of the Ack value. Callers tell the
                // two apart only by the string content.
                return longMessage;

            }
            // Ack is read only when no Errors node exists. Its text, such as "Success" or
            // "Warning", is returned as is.
            string AckResult = nodeCompleteSale["Ack"].InnerText;

            //Return result
            return AckResult;
        }

        /// <summary>
        /// Sets the status on the message and on its related rows through SQ059 and SQ060.
        /// </summary>
        public void UpdateStatus(int messageID, int statusID)
        {

            // Both queries get the same arguments: {0} is the status and {1} is the message id.
            // They run one after the other with no transaction around them.
            DBConnection.MySqlDataAcess.ExecuteNonQuery(string.Format(SQLQueries.Queries.SQ059, statusID.ToString(), messageID));
            DBConnection.MySqlDataAcess.ExecuteNonQuery(string.Format(SQLQueries.Queries.SQ060, statusID.ToString(), messageID));
        }

    }
}
