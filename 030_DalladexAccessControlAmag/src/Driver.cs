using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Logging;
using System.Data;
using System.Data.SqlClient;

namespace Dalladex.AccessControl.Amag
{
    /// <summary>
    /// Class that handles the connection and communication with
    /// an AMAG server
    /// </summary>
    internal class Driver
    {
        private  SqlConnection _connection = new SqlConnection();
        // The connection string that _connection was opened with.
        private string _connectionPath;
        private SqlConnection GetConnection
            //
            // gets the database connection and open it if not open, 
            // if the connection was not able to open the active connection is set to null
            //
        {
            // A closed or broken connection, or one opened for other settings, is replaced on first
            // use; on failure the result code is set and null is returned, so the SqlCommand built
            // from it fails when executed.
            get
            {
                //if we don't have a connection or the state of the connection is not open then open
                //try to get the connection
                if (_connection == null || _connection.State != System.Data.ConnectionState.Open || _connectionPath != AmagConnectionPath)
                {
                    //open the connection
                    var returnCodeFromConnect = Connect();
                    //if there were errors then set exception state
                    if (returnCodeFromConnect != AcsCommandResultCodes.Success)
                    {
                        //log this exception
                        SetResultException(returnCodeFromConnect, null);

                        return null;
                    }
                }
               

                return _connection;
            }
        }
        /// <summary>
        /// Connects to the database
        /// This should be called to test your ODBC connection
        /// and make sure that the credentials given will allow you to work
        /// with the database
        /// </summary>
        public AcsCommandResultCodes Connect()
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    //setup database connection
                    _connection = new SqlConnection();
                    _connection.ConnectionString = _connectionPath = AmagConnectionPath;

                    // Open failures map to result codes in the catch blocks below, unless
                    // HandleException asks for a rethrow.
                    _connection.Open();
                }
                catch (UnauthorizedAccessException unAuthorizedException)
                {
                    if (unAuthorizedException.HandleException())
                    {
                        throw;
                    }


                    return AcsCommandResultCodes.Unauthorized;
                }
                catch (System.Runtime.InteropServices.COMException comException)
                {
                    if (comException.HandleException())
                    {
                        throw;
                    }


                    return AcsCommandResultCodes.ConnectionTimeout;
                }
                catch (Exception exception)
                {
                    if (exception.HandleException())
                    {
                        throw;
                    }


                    return AcsCommandResultCodes.UnknownError;
                }

                return AcsCommandResultCodes.Success;
            }
        }
        private static string AmagConnectionPath
        {
            get
            {
                // The import database name is fixed; only the server and credentials come from
                // settings.
                string amagConnectionPath = "Data Source=" + DriverManager.Instance.Settings.ConnectionSettings.ServerName + ";Initial Catalog=multiMAXImport;";
                if (DriverManager.Instance.Settings.ConnectionSettings.UseCurrentUserCredentials)
                {
                    //open database connection to specified database
                    //using current logged in user credentials
                    amagConnectionPath += "Integrated Security=SSPI";
                }
                else
                {
                    //open database connection to specified database
                    amagConnectionPath += "UID=" + DriverManager.Instance.Settings.ConnectionSettings.UserName +
                        ";PWD=" + DriverManager.Instance.Settings.ConnectionSettings.Password;
                }
                return amagConnectionPath;
            }
        }
		public List<DalladexKeyValuePair<string, string>> GetAmagCardTypes()
		{
			using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
			{
				List<DalladexKeyValuePair<string, string>> cardTypes = new List<DalladexKeyValuePair<string, string>>();

				// The loop covers the enum values 0 and 1 only; the key is the display caption and
				// the value is the numeric code stored in settings.
				for (var i = 0; i <= 1; i++)
				{
					var dalladexKeyValuePair = new DalladexKeyValuePair<string, string>
					{
						Key = GetAmagCardTypeCaption((AmagCardTypes) i),
						Value = i.ToString(CultureInfo.InvariantCulture)
					};
					cardTypes.Add(dalladexKeyValuePair);
				}

				return cardTypes;
			}
		}
		public static AmagCardTypes ParseAmagCardTypeFromString(string amagCardType)
		{
			// Null or empty input falls back to Cardholder.
			if (string.IsNullOrEmpty(amagCardType))
			{
				return AmagCardTypes.Cardholder;
			}

			int cardTypesInt;
			// Any integer parses, including values outside the enum, and is cast unchecked.
			if (int.TryParse(amagCardType, out cardTypesInt))
			{
				return (AmagCardTypes)cardTypesInt;
			}

			//Attempt to use this string as the enum's value, this can occur when the 
			//user decides to change the language, in this case we checked the from the UI then
			//changes made by the user would have been lost so parse the string as-is

			switch (amagCardType)
			{
				case "Cardholder":
					return AmagCardTypes.Cardholder;
				case "Visitor":
					return AmagCardTypes.Visitor;

				default:
					return AmagCardTypes.Cardholder;
			}
		}
		private static string GetAmagCardTypeCaption(AmagCardTypes amagCardType)
		{
			//here we return the string that appears to to user 
			switch (amagCardType)
			{
				case AmagCardTypes.Cardholder:
					return "Cardholder";
				case AmagCardTypes.Visitor:
					return "Visitor";

				default:
					// Values other than the two known types have no caption and appear as an empty
					// key.
					return "";
			}
		}

        public List<DalladexKeyValuePair<string, string>> GetAmagAccessCodes()
        {

			using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var accessCodes = new List<DalladexKeyValuePair<string, string>>();

                try
                {
                    //Retrieve the amag access codes
                    string selectString = @"Select * From AccessCodeTable";
                    SqlCommand cmd = new SqlCommand(selectString, GetConnection);
                    cmd.CommandTimeout = 30;
                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = cmd;
                    DataSet ds = new System.Data.DataSet();
                    da.Fill(ds);

                    // Keys are the access code names shown to the user; values are the IDs later
                    // written to AccessCodeID.
                    accessCodes.AddRange(ds.Tables[0].Rows.Cast<DataRow>().Select(accessCode => new DalladexKeyValuePair<string, string>
                    {
                        Key = accessCode["AccessCodeName"].ToString(),
                        Value = accessCode["AccessCodeID"].ToString()
                    }));
                   
                   
                }
                catch (Exception exception)
                {
                    // On a handled error the list returns empty or partly filled, with no result
                    // code set.
                    if (exception.HandleException())
                    {
                        throw;
                    }
                }


                return accessCodes;
            }
        }
        public void ExecuteCommand(AmagFieldMappings dataToTransfer, AcsCommands command)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                
                try
                {
                    // get out if we don't have anything to do
                    if (dataToTransfer == null || command == AcsCommands.Unknown)
                    {
                        return;
                    }

                    //log the command
                    DalladexFileLogger.Instance().Write("ExectueCommand::Command: " + command, MessageType.Debug);


                    //action the command
                    switch (command)
                    {
                        case AcsCommands.AddVisitor:
                        {
                            AddVisitor(dataToTransfer);
                        }
                            break;
                        case AcsCommands.DeleteVisitor:
                        // Suspend is carried out as a delete request in the import table.
                        case AcsCommands.DeactivateVisitor:
                        {
                            DeleteVisitor(dataToTransfer);
                        }
                            break;
                        case AcsCommands.ModifyVisitor:
                        {
                            ModifyVisitor(dataToTransfer);
                        }
                            break;
                        case AcsCommands.GetBadgeIdColumnName:
                        {
                            // The test command only reports the mapped card number column name; it
                            // does not query the server.
                            GetBadgeIdColumnName();
                        }
                            break;
                    }
                }
                catch (Exception exception)
                {
                    if (exception.HandleException())
                    {
                        throw;
                    }
                }
            }
        }
        private static void GetBadgeIdColumnName()
        {
            try
            {

                var fieldMappings = DriverManager.Instance.Settings.FieldMappings;

                //the column mappings we need for AMAG are fixed so we don't really need to test it
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                // The result text carries the column name of the card number mapping, not a card
                // number.
                DriverManager.Instance.CommandResult.ResultText = fieldMappings.CardNumber;
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }

                //set return values
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                DriverManager.Instance.CommandResult.ResultText = String.Empty;
            }
        }
		/// <summary>
		/// Any type other than Visitor goes to the cardholder import table.
		/// </summary>
		private static string GetImportTable(AmagCardTypes amagCardType)
		{
			switch (amagCardType)
			{
				case AmagCardTypes.Cardholder:
					return "DataImportTable";
				case AmagCardTypes.Visitor:
					return "VisitorDataImportTable";

				default:
					return "DataImportTable";
			}
		}
        private void AddVisitor(AmagFieldMappings dataToTransfer)
        {

			using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {

                // A record without a card number (empty when the mapped column is blank) is not
                // sent.
                if (string.IsNullOrEmpty(dataToTransfer.CardNumber))
                {
                    //No Card Number data mapped, nothing to add, can't add a record w/o a badge number, Amag uses it as the primary key.
					DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.InvalidBadgeId;
	                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
		            DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");

                    return;
                }

                // On failure the result code and column updates have already been set by the
                // import or polling code, so nothing more is written here.
                if (!AddRecordToImportTable(dataToTransfer, AmagActions.AddOrModify))
                {
					return;
                }

				DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, dataToTransfer.CardNumber);
				DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
            }
        }
        private void ModifyVisitor(AmagFieldMappings dataToTransfer)
        {
			using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
               //To modify the data we could either just use Update on top of the existing data
                //or we could just drop the data and add it again, since the record is unlikely to
                //be here we will just delete it and then add it again

                DeleteVisitor(dataToTransfer);
				// Without a card number the modify stops after the delete, leaving the record
				// removed and the card number column blanked.
				if (string.IsNullOrEmpty(dataToTransfer.CardNumber)) { return; }

                if (!AddRecordToImportTable(dataToTransfer, AmagActions.AddOrModify))
                {
					return;
                }

	            DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, dataToTransfer.CardNumber);
				DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
            }
        }
        private void DeleteVisitor(AmagFieldMappings amagFieldMappings)
        {
			using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                // The delete request works on a copy so that the caller's card number survives for
                // the re-add in ModifyVisitor.
                AmagFieldMappings dataToDelete = amagFieldMappings.DeepClone();
	            // The card number is blanked, so AddRecordToImportTable writes no CardNumber
	            // column for the delete row.
	            dataToDelete.CardNumber = "";

                // When the delete request succeeds, the outcome is set to Success and the mapped
                // card number column is cleared; on failure the result already set is kept.
                if (!AddRecordToImportTable(dataToDelete, AmagActions.Delete))
                {
                    return;
                }
	            DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
	            DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");

            }
        }


		// Error Processor:

		private static void SetResultException(AcsCommandResultCodes resultCode, Exception exception)
		{
			// Frame 1 is the caller, so the log shows which method reported the failure.
			string methodName = new StackTrace().GetFrame(1).GetMethod().Name;
			DriverManager.Instance.CommandResult.ResultCode = resultCode;
			DalladexFileLogger.Instance().Write(methodName + " ", MessageType.Critical);
			if (exception != null)
			{
				DalladexFileLogger.Instance().Write(methodName + " ", MessageType.Critical);
			}
		}

		//Driver helper functions

		private bool AddRecordToImportTable(AmagFieldMappings dataToAdd, AmagActions importAction)
		{


			try
			{
				//right now, we are using the validation of AMAG software to determine 
				//whether or not the record was added successfully.  We will first start off
				//by adding the "add record" to the database table and then checking to see
				//if the record was added.
				//If AMAG adds this successfully, they will terminate the record field.

				string selectString = @"Select * From " + GetImportTable(dataToAdd.AmagCardType);
				SqlCommand cmd = new SqlCommand(selectString, GetConnection);
				cmd.CommandTimeout = 30;
				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = cmd;
				// The builder gives the adapter the InsertCommand that da.Update needs for the new row.
				new SqlCommandBuilder(da);

				DataSet ds = new System.Data.DataSet();
				da.Fill(ds);


				//setup a new datarow using the new dataset
				DataRow dr = ds.Tables[0].NewRow();

				//Set the new data row values
				if (!string.IsNullOrEmpty(dataToAdd.CardNumber)) { dr["CardNumber"] = dataToAdd.CardNumber; }
				if (!string.IsNullOrEmpty(dataToAdd.AmagAccessCode)) { dr["AccessCodeID"] = dataToAdd.AmagAccessCode; }
				// EmployeeReference exists only for cardholders, so visitor rows never set it.
				if (dataToAdd.AmagCardType == AmagCardTypes.Cardholder)
				{
					dr["EmployeeReference"] = dataToAdd.EmployeeReference;
				}
				dr["FirstName"] = dataToAdd.FirstName;
				dr["InitLet"] = dataToAdd.MiddleName;
				dr["LastName"] = dataToAdd.LastName;
				// Dates are parsed with the current culture; text that does not parse throws and
				// is reported as UnknownError.
				if (!string.IsNullOrEmpty(dataToAdd.ActivateDate)) { dr["ActiveDate"] = DateTime.Parse(dataToAdd.ActivateDate); }
				if (!string.IsNullOrEmpty(dataToAdd.ExpireDate)) { dr["ExpiryDate"] = DateTime.Parse(dataToAdd.ExpireDate); }
				if (!string.IsNullOrEmpty(dataToAdd.Pin)) { dr["PIN"] = dataToAdd.Pin; }
				// The action enum tells the import service whether the row adds, modifies or
				// deletes.
				dr["RecordRequest"] = importAction;
				dr["ImportNow"] = 1;
				// RecordStatus 0 marks the row as unprocessed; the server changes it to 1 on
				// success or to an error status.
				dr["RecordStatus"] = 0;



				//insert the row into the database
				ds.Tables[0].Rows.Add(dr);
				da.Update(ds.Tables[0]);


				//get the id of the row we just added
				string selectLastInsertedId = "SELECT @@IDENTITY";
				SqlCommand lastInsertedIdCommand = new SqlCommand(selectLastInsertedId, GetConnection);
				var lastInsertedId = lastInsertedIdCommand.ExecuteScalar();

				//have a delay afer adding the date and let the amag server process the result
				Thread.Sleep(500);

				//All is well try to verify that it was injected in the database
				//on the server - call the verification on the row we added
				if (!WasRecordImportSuccessful(lastInsertedId.ToString(), dataToAdd.AmagCardType))
				{
					return false;
				}

				//if we were good, then up to this point we have retrieved the data
				//and added the data to the import table, the import table will take
				//care of adding the data to the badge system so all that is left to
				//do is suspend or delete it
			}
			catch (Exception exception)
			{
				if (exception.HandleException())
				{
					throw;
				}

				//Update the result
				SetResultException(AcsCommandResultCodes.UnknownError, exception);
				return false;
			}

			return true;
		}
        private bool WasRecordImportSuccessful(string addedRecordNumber, AmagCardTypes amagCardType)
        {
			

			try
			{
				// Three polls one second apart; a row still at status 0 after the third poll falls
				// out of the loop and is reported as imported.
				for (var i = 0; i < Constants.RecordStatusCheckAttempts; i++)
				{
					string selectString = BuildSelectStatementForResults(amagCardType);
					SqlCommand cmd = new SqlCommand(selectString, GetConnection);
					cmd.CommandTimeout = 30;
					cmd.Parameters.AddWithValue("@recordCount", addedRecordNumber);
					SqlDataAdapter da = new SqlDataAdapter();
					da.SelectCommand = cmd;
					DataSet ds = new System.Data.DataSet();
					da.Fill(ds);

					//grab the result data
					var addedRow = ds.Tables[0].Rows[0];
					if (addedRow == null)
					{
						return false;
					}

					string resultStatus = addedRow["RecordStatus"].ToString();

					if (resultStatus == Constants.RecordStatusUpdateSuccessful)
					{
						return true;
					}
					// Any status other than 0 or 1 is a server-side rejection; its text comes from
					// MessageTable through the join on RecordStatus.
					if (resultStatus != Constants.RecordStatusUpdateNotPerformed)
					{
						//this is an error - jump out and set a failure
						DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
						DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
						DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
						DriverManager.Instance.CommandResult.ErrorMessage = addedRow["Message"].ToString();
						return false;
					}

					Thread.Sleep(1000);
				}

				//assume things are good since no error status was returned,
				//otherwise we would have already received back a negative answer
			}
			catch (Exception exception)
			{
				if (exception.HandleException())
				{
					throw;
				}

				//Update the result
				SetResultException(AcsCommandResultCodes.UnknownError, exception);
				return false;
			}

			return true;
        }
		private static string BuildSelectStatementForResults(AmagCardTypes amagCardType)
		{
			string resultStatement = "";
			
			string tableName = GetImportTable(amagCardType);

			resultStatement += "SELECT ";
			resultStatement += tableName + ".RecordStatus, MessageTable.Message ";
			resultStatement += "FROM " + tableName + ", MessageTable ";
			// The record number is passed as a parameter, but the table name is concatenated,
			// which is acceptable only because GetImportTable returns one of two fixed names.
			resultStatement += "WHERE " + tableName + ".RecordCount = @recordCount ";
			resultStatement += "AND " + tableName + ".RecordStatus = MessageTable.RecordStatus";

			return resultStatement;
		}


    }
}
