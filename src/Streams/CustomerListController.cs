/*
 * Checks MYOB customer rows with the user and writes them as pipe-delimited ISM records.
 * ISMCustomerValidation walks a DataTable, prompts for each blank required value or overlong
 * email, and removes a row when the user cancels. One ConvertToISISstreams overload creates a new
 * timestamped .ism file holding only the HD header line. The other appends one RC line per
 * customer to a given path, creating the file if needed, so the path returned by the header
 * overload can be passed to it for each record. Both record the file written in FileName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BriveVel;
using System.Data;
using System.Windows.Forms;
using System.IO;
namespace Streams
{
    public class CustomerListController:CollectionBase
    {
        List<MYOBCustomerList> customerList;
        /// <summary>
        /// Path of the last file either ConvertToISISstreams overload wrote.
        /// </summary>
        string m_FileName = string.Empty;
        public CustomerListController()
        {
            customerList = new List<MYOBCustomerList>();
        }
        public string FileName
        {
            get
            {
                return m_FileName;
            }
            set { m_FileName = value; }
        }
        public void Add(MYOBCustomerList customer)
        {
            customerList.Add(customer);
        }
        public DataTable ISMCustomerValidation(DataTable CustomerData)
        {
           
            // The row count is read on every pass, so removals shrink the bound as the loop runs.
            for (int iRowCounter = 0; iRowCounter < CustomerData.Rows.Count; iRowCounter++)
            {
                 // Each check runs only when the table has that column, and a DBNull value reads
                 // as an empty string, so it counts as blank.
                 if (CustomerData.Columns.Contains(MyobCustomerColumns.CUSTOMERID.ToString().ToUpper()) && CustomerData.Rows[iRowCounter][MyobCustomerColumns.CUSTOMERID.ToString().ToUpper()].ToString() == string.Empty)
                    {
                        string message = "The Customer ID should not be blank.If you press cancel this record will not be added to ISM Message.If Ignore it will proceed.";
                              DialogResult dresult= CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                              // The DialogResult's name is compared, so only Cancel removes the
                              // row; any other answer keeps it and moves on to the next check,
                              // which can prompt again for the same row.
                              if (Convert.ToString(dresult) == "Cancel")
                              {
                                  CustomerData.Rows.Remove(CustomerData.Rows[iRowCounter]);
                                  CustomerData.AcceptChanges();
                                  // After removal the next row shifts into this index, so the
                                  // counter steps back and the loop's increment lands on it. With
                                  // rows A, B and C and A cancelled, the index returns to 0, which
                                  // is now B; continue skips the remaining checks for the removed
                                  // row.
                                  iRowCounter--;
                                  continue;
                              }                              
                    }
                    if (CustomerData.Columns.Contains(MyobCustomerColumns.StreetLine1.ToString().ToUpper()) && CustomerData.Rows[iRowCounter][MyobCustomerColumns.StreetLine1.ToString().ToUpper()].ToString() == string.Empty)
                    {
                        // The prompt names the row by its CUSTOMERID value.
                        string message = "The StreetLine1 value of CustomerID " + CustomerData.Rows[iRowCounter][MyobCustomerColumns.CUSTOMERID.ToString().ToUpper()].ToString() + " should not be blank .If you press cancel this record will not be added to ISM Message.If Ignore it will proceed.";
                              DialogResult dresult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                              if (Convert.ToString(dresult) == "Cancel")
                              {
                                  CustomerData.Rows.Remove(CustomerData.Rows[iRowCounter]);
                                  CustomerData.AcceptChanges();
                                  iRowCounter--;
                                  continue;
                              }
                                
                    }
                    if (CustomerData.Columns.Contains(MyobCustomerColumns.State.ToString().ToUpper()) && CustomerData.Rows[iRowCounter][MyobCustomerColumns.State.ToString().ToUpper()].ToString() == string.Empty)
                    {
                        string message = "The State value of CustomerID " + CustomerData.Rows[iRowCounter][MyobCustomerColumns.CUSTOMERID.ToString().ToUpper()].ToString() + " should not be blank.If you press cancel this record will not be added to ISM Message.If Ignore it will proceed.";
                              DialogResult dresult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                              if (Convert.ToString(dresult) == "Cancel")
                              {
                                  CustomerData.Rows.Remove(CustomerData.Rows[iRowCounter]);
                                  CustomerData.AcceptChanges();
                                  iRowCounter--;
                                  continue;
                              }
                                
                    }
                    if (CustomerData.Columns.Contains(MyobCustomerColumns.PostCode.ToString().ToUpper()) && CustomerData.Rows[iRowCounter][MyobCustomerColumns.PostCode.ToString().ToUpper()].ToString() == string.Empty)
                    {
                        string message = "The Postcode value of CustomerID " + CustomerData.Rows[iRowCounter][MyobCustomerColumns.CUSTOMERID.ToString().ToUpper()].ToString() + " should not be blank.If you press cancel this record will not be added to ISM Message.If Ignore it will proceed.";
                              DialogResult dresult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                              if (Convert.ToString(dresult) == "Cancel")
                              {
                                  CustomerData.Rows.Remove(CustomerData.Rows[iRowCounter]);
                                  CustomerData.AcceptChanges();
                                  iRowCounter--;
                                  continue;
                              }
                    }
                    // Only emails over 100 characters prompt; a value of exactly 100 passes.
                    if (CustomerData.Columns.Contains(MyobCustomerColumns.Email.ToString().ToUpper()) && CustomerData.Rows[iRowCounter][MyobCustomerColumns.Email.ToString().ToUpper()].ToString() != string.Empty && CustomerData.Rows[iRowCounter][MyobCustomerColumns.Email.ToString().ToUpper()].ToString().Length > 100)
                    {
                        string message = "This EmailAddress value (" + CustomerData.Rows[iRowCounter][MyobCustomerColumns.Email.ToString().ToUpper()].ToString() + ") is exceeded maximum length of ISM Message.If you press cancel this record will not be added to ISM Message.If Ignore it will proceed.";
                              DialogResult dresult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                              if (Convert.ToString(dresult) == "Cancel")
                              {
                                  CustomerData.Rows.Remove(CustomerData.Rows[iRowCounter]);
                                  CustomerData.AcceptChanges();
                                  // This is the last check, so after stepping back the loop simply
                                  // goes on without continue.
                                  iRowCounter--;
                              }
                    }
                    
                }                
            
            // Kept rows are accepted, and the same table instance is returned without the
            // cancelled rows.
            CustomerData.AcceptChanges();
            return CustomerData;
        }
        /// <summary>
        /// Appends one record to FilePath and returns the same path.
        /// </summary>
        public string ConvertToISISstreams(MYOBCustomerList customerdata, string FilePath)
        {
            try
            {
                string filepath = FilePath;
                FileStream fsStream;
                if (!File.Exists(filepath))
                {
                    // Creates the file when missing and closes the handle at once, so the
                    // append-mode writer below can open it.
                    fsStream = File.Create(filepath);
                    fsStream.Close();
                }

                StreamWriter item_data = new StreamWriter(filepath, true);

                // Writes 14 fields joined by '|': RC, U, Name, CustomerId, an empty field,
                // ContactName, Phone1, StreetLine1, StreetLine2, City, State, PostCode, Country
                // and Email. Values are not escaped, so a '|' inside one shifts every later field.
                item_data.WriteLine("RC" + "|".ToString() + "U" + "|".ToString() + customerdata.Name + "|".ToString() +
                                    customerdata.CustomerId + "|".ToString() + string.Empty + "|".ToString() +
                                    customerdata.ContactName + "|".ToString() + customerdata.Phone1 + "|".ToString() +
                                    customerdata.StreetLine1 + "|".ToString() + customerdata.StreetLine2 + "|".ToString() +
                                    customerdata.City + "|".ToString() + customerdata.State + "|".ToString() +
                                    customerdata.PostCode + "|".ToString() + customerdata.Country + "|".ToString() +
                                    customerdata.Email);


                FileName = filepath;
                item_data.Close();

                return filepath;

            }
            catch (Exception ex)
            {
                // Details go only to the error log; callers receive a new Exception with no
                // message or inner exception.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                throw new Exception();
            }
        }
        public string ConvertToISISstreams(string FilePath,string ClientID)
        {
            try
            {
                // The name has second resolution: RC plus 14 digits plus .ism, joined to FilePath
                // with a backslash.
                string date = System.DateTime.Now.ToString("yyyyMMddHHmmss");
                string filepath = FilePath;
                filepath = filepath + @"\RC" + date + ".ism";
                FileStream fsStream;
                if (!File.Exists(filepath))
                {
                    fsStream = File.Create(filepath);
                    fsStream.Close();
                }
                else
                {
                    // A file from a call in the same second is replaced, so it holds only the new
                    // header.
                    File.Delete(filepath);
                    fsStream = File.Create(filepath);
                    fsStream.Close();
                }
                StreamWriter item_data = new StreamWriter(filepath, true);

                // Header line HD|ClientID|RC; for ClientID C1 it reads HD|C1|RC.
                item_data.WriteLine("HD" + "|".ToString() + ClientID + "|".ToString() + "RC");


                FileName = filepath;
                item_data.Close();

                return filepath;
            }
            catch (Exception ex)
            {
                // As in the other overload, failures are logged and rethrown as a bare Exception.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                throw new Exception();
            }
        }
    }
}
