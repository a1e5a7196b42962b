/*
 * Wraps club-member stored procedures for direct-debit setup and credit-card auto-debit data. Each
 * method returns success as a bool and passes data and messages back through ref parameters.
 * SaveDiDRSetup, FetchDiDrSetup and SaveBulkCCards first ask CommonFunctions.Get_LIC_BASE_VALUE to
 * approve the property and user, and only then build their SqlParameter arrays; FetchCCards and
 * FetchPostProcess skip that check. Before calling a procedure, each method loads the shared
 * static CoreCommon.CONNECTION_STRING from the config path only while it is still empty, so the
 * first call fills it for all later ones. Exceptions are caught and their text put in CatchMessage
 * rather than thrown, except for the date parsing in FetchPostProcess.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using WebClub.DAL;
using System.Data.SqlClient;
using System.Dynamic;

namespace WebClub.CORE.Members
{
    public class MemberOtherDetail
    {
        private string LsPropertyID = string.Empty;
        private string LsMemType = string.Empty;
        private string LsTerm_ID = string.Empty;
        private string LsUserId = string.Empty;
        private string LsMenuId = string.Empty;

        public MemberOtherDetail()
        {
            
        }

        public bool SaveDiDRSetup(string ConfigPath, string LsPropertyID, string LsUserId, string LsMenu_id, string LsTerm_Id, string xml, ref string ReturnMessage, ref string CatchMessage)
        {
            bool Lb_Result = false;
            string Ls_LIC_BASE_Msg = string.Empty;
            int Ln_Interface_Control = -1;
            string Ls_Conn_Msg = string.Empty;
            CommonFunctions ObjCommonFun = new CommonFunctions();

            // On failure the licence check fills Ls_LIC_BASE_Msg, Ls_Conn_Msg and CatchMessage,
            // and the else branch below uses them to build ReturnMessage.
            if (ObjCommonFun.Get_LIC_BASE_VALUE(ConfigPath, LsPropertyID, LsUserId, ref Ls_LIC_BASE_Msg, ref Ln_Interface_Control, ref CatchMessage, ref Ls_Conn_Msg))
            {
                #region Save
                try
                {
                    // The outputs are read back by array position after the call, so @error_code
                    // must stay at index 5 and @return_status at index 6 if parameters are added
                    // or reordered.
                    SqlParameter[] sqlParam = new SqlParameter[7];
                    sqlParam[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                    sqlParam[0].Value = LsPropertyID;

                    sqlParam[1] = new SqlParameter("@xml_text", SqlDbType.NText);
                    sqlParam[1].Value = xml;

                    sqlParam[2] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                    sqlParam[2].Value = LsTerm_Id;

                    sqlParam[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 11);
                    sqlParam[3].Value = LsUserId;

                    sqlParam[4] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 11);
                    sqlParam[4].Value = LsMenu_id;

                    sqlParam[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    // Output parameters carry no value in; the procedure assigns them, and their
                    // values are readable only after ExecuteDataset returns.
                    sqlParam[5].Direction = ParameterDirection.Output;

                    sqlParam[6] = new SqlParameter("@return_status", SqlDbType.Int);
                    sqlParam[6].Direction = ParameterDirection.Output;

                    try
                    {
                        // The connection string is a shared static, so it is looked up from
                        // ConfigPath only once, on the first call that finds it empty.
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }

                        // The returned DataSet is discarded; only the two output parameters decide
                        // the outcome.
                        DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_SaveDIDRSetup", sqlParam);

                        int Ln_Status_Check = Convert.ToInt32(sqlParam[6].Value);
                        CatchMessage = Convert.ToString(sqlParam[5].Value);

                        // Only the value 1 counts as failure; a status of 0 or 2, for example,
                        // both yield true.
                        if (Ln_Status_Check == 1)
                        {
                            Lb_Result = false;
                        }
                        else
                        {
                            Lb_Result = true;
                        }

                        ReturnMessage = Convert.ToString(sqlParam[5].Value);
                    }
                    catch (Exception ex_Save)
                    {
                        Lb_Result = false;
                        CatchMessage = ex_Save.Message;
                    }
                }
                catch (Exception ex)
                {
                    // The inner catch already handles everything from the connection lookup
                    // onward, so this outer catch only covers building the parameters.
                    Lb_Result = false;
                    CatchMessage = ex.Message;
                }
                #endregion
            }
            else
            {
                Lb_Result = false;

                // If the licence message is empty, ReturnMessage keeps whatever the caller passed
                // in. Otherwise a connection error message takes precedence over the CatchMessage
                // text that the licence check filled in.
                if (Ls_LIC_BASE_Msg != "")
                {
                    if (Ls_Conn_Msg != "")    //Connection Error.
                    {
                        ReturnMessage = Ls_Conn_Msg;
                    }
                    else
                    {
                        ReturnMessage = CatchMessage;
                    }
                }
            }

            return Lb_Result;
        }

        /// <summary>
        /// Uses the same licence gate and status rule as SaveDiDRSetup, but calls
        /// clb_FetchDIDRSetup filtered by bank pay method and hands the result back through ds. ds
        /// is overwritten on any completed call, even when the status is 1 and the method returns
        /// false.
        /// </summary>
        public bool FetchDiDrSetup(string ConfigPath, string LsPropertyID, string LsUserId, string LsBankPayMethod, ref DataSet ds, 
        ref string ReturnMessage, ref string CatchMessage)
        {
            bool Lb_Result = false;
            string Ls_LIC_BASE_Msg = string.Empty;
            int Ln_Interface_Control = -1;
            string Ls_Conn_Msg = string.Empty;
            CommonFunctions ObjCommonFun = new CommonFunctions();

            if (ObjCommonFun.Get_LIC_BASE_VALUE(ConfigPath, LsPropertyID, LsUserId, ref Ls_LIC_BASE_Msg, ref Ln_Interface_Control, ref CatchMessage, ref Ls_Conn_Msg))
            {
                #region Fetch
                try
                {
                    // The positions differ from the save method: the outputs sit at indexes 2 and
                    // 3, and @bank_pay_method is last, so the reads below use those indexes.
                    SqlParameter[] sqlParam = new SqlParameter[5];
                    sqlParam[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                    sqlParam[0].Value = LsPropertyID;

                    sqlParam[1] = new SqlParameter("@user_code", SqlDbType.NVarChar, 11);
                    sqlParam[1].Value = LsUserId;

                    sqlParam[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    sqlParam[2].Direction = ParameterDirection.Output;

                    sqlParam[3] = new SqlParameter("@return_status", SqlDbType.Int);
                    sqlParam[3].Direction = ParameterDirection.Output;

                    sqlParam[4] = new SqlParameter("@bank_pay_method", SqlDbType.NChar);
                    sqlParam[4].Value = LsBankPayMethod;

                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }

                        ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_FetchDIDRSetup", sqlParam);

                        // The status and error text come from the output parameters, not from the
                        // returned tables.
                        int Ln_Status_Check = Convert.ToInt32(sqlParam[3].Value);
                        CatchMessage = Convert.ToString(sqlParam[2].Value);

                        if (Ln_Status_Check == 1)
                        {
                            Lb_Result = false;
                        }
                        else
                        {
                            Lb_Result = true;
                        }

                        ReturnMessage = Convert.ToString(sqlParam[2].Value);
                    }
                    catch (Exception ex_Save)
                    {
                        Lb_Result = false;
                        CatchMessage = ex_Save.Message;
                    }
                }
                catch (Exception ex)
                {
                    Lb_Result = false;
                    CatchMessage = ex.Message;
                }
                #endregion
            }
            else
            {
                Lb_Result = false;

                // The message rules match SaveDiDRSetup: with no licence message, ReturnMessage is
                // left unchanged.
                if (Ls_LIC_BASE_Msg != "")
                {
                    if (Ls_Conn_Msg != "")    //Connection Error.
                    {
                        ReturnMessage = Ls_Conn_Msg;
                    }
                    else
                    {
                        ReturnMessage = CatchMessage;
                    }
                }
            }

            return Lb_Result;
        }

        /// <summary>
        /// Saves a batch of credit-card records, passed as XML, through clb_SaveBulkCreditCards
        /// along with a pay method and a one-character delete flag. It also hands back any per-row
        /// errors the procedure returns as a result set, through ErrList.
        /// </summary>
        public bool SaveBulkCCards(string ConfigPath, string LsPropertyID, string LsUserId, string LsMenu_id, string LsTerm_Id, string xml,string payment_method,string delete_flag,
            ref string ReturnMessage, ref string CatchMessage,ref List<object> ErrList)


        {
            bool Lb_Result = false;
            string Ls_LIC_BASE_Msg = string.Empty;
            int Ln_Interface_Control = -1;
            string Ls_Conn_Msg = string.Empty;
            CommonFunctions ObjCommonFun = new CommonFunctions();

            if (ObjCommonFun.Get_LIC_BASE_VALUE(ConfigPath, LsPropertyID, LsUserId, ref Ls_LIC_BASE_Msg, ref Ln_Interface_Control, ref CatchMessage, ref Ls_Conn_Msg))
            {
                #region Save
                try
                {
                    SqlParameter[] sqlParam = new SqlParameter[9];
                    sqlParam[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                    sqlParam[0].Value = LsPropertyID;

                    sqlParam[1] = new SqlParameter("@xml_text", SqlDbType.NText);
                    sqlParam[1].Value = xml;

                    sqlParam[2] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                    sqlParam[2].Value = LsTerm_Id;

                    sqlParam[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 11);
                    sqlParam[3].Value = LsUserId;

                    sqlParam[4] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 11);
                    sqlParam[4].Value = LsMenu_id;

                    sqlParam[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    sqlParam[5].Direction = ParameterDirection.Output;

                    sqlParam[6] = new SqlParameter("@return_status", SqlDbType.Int);
                    sqlParam[6].Direction = ParameterDirection.Output;

                    // The pay method and delete flag are sent as given; the procedure decides what
                    // the flag means.
                    sqlParam[7] = new SqlParameter("@bank_pay_method", SqlDbType.NVarChar, 20);
                    sqlParam[7].Value = payment_method; 

                    sqlParam[8] = new SqlParameter("@delete_flg", SqlDbType.NVarChar, 1);
                    sqlParam[8].Value = delete_flag;

                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }

                        DataSet dsErr = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_SaveBulkCreditCards", sqlParam);
                       
                        int Ln_Status_Check = Convert.ToInt32(sqlParam[6].Value);
                        List<object> lstErr = new List<object>();
                        // Errors are read from the last table of the result, however many tables
                        // precede it. For example, if two tables come back, the rows of Tables[1]
                        // become errors. Each row needs error_code and error_msg columns, or the
                        // indexer throws and the catch reports failure.
                        if (dsErr != null && dsErr.Tables.Count > 0)
                        {
                            foreach (DataRow dr in dsErr.Tables[dsErr.Tables.Count - 1].Rows)
                            {
                                // ExpandoObject lets callers read ErrorCode and ErrorMsg as
                                // dynamic properties without a dedicated type.
                                dynamic errorItem = new ExpandoObject();

                                errorItem.ErrorCode = Convert.ToString(dr["error_code"]);
                                errorItem.ErrorMsg = Convert.ToString(dr["error_msg"]);

                                lstErr.Add(errorItem);
                            }
                        }

                        // ErrList is replaced only when at least one error row exists. With none,
                        // the caller's list is left as passed in, not cleared.
                        if (lstErr.Count > 0)
                        {
                            ErrList = lstErr;
                        }
                        // Success depends solely on the status output; error rows alone do not
                        // make the method return false.
                        if (Ln_Status_Check == 1)
                        {
                            Lb_Result = false;
                        }
                        else
                        {
                            Lb_Result = true;
                        }


                        ReturnMessage = Convert.ToString(sqlParam[5].Value);
                    }
                    catch (Exception ex_Save)
                    {
                        Lb_Result = false;
                        CatchMessage = ex_Save.Message;
                    }
                }
                catch (Exception ex)
                {
                    Lb_Result = false;
                    CatchMessage = ex.Message;
                }
                #endregion
            }
            else
            {
                Lb_Result = false;

                if (Ls_LIC_BASE_Msg != "")
                {
                    if (Ls_Conn_Msg != "")    //Connection Error.
                    {
                        ReturnMessage = Ls_Conn_Msg;
                    }
                    else
                    {
                        ReturnMessage = CatchMessage;
                    }
                }
            }

            return Lb_Result;
        }

        /// <summary>
        /// Lists auto-debit credit cards for a member ID range, membership type, status and pay
        /// method through clb_FetchAutoDebitCCards. Unlike the methods above, it runs no licence
        /// check and never reads the procedure's output status or error code. Success means only
        /// that at least one table came back.
        /// </summary>
        public bool FetchCCards(string ConfigPath, string LsPropertyId, string LsUserId, string LsMenu_id, string LsTerm_Id, string LsMemIdFrom, string LsMemIdTo,
            string LsMembsershipType, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage, string status_id,string pay_method)
        {
            bool Lb_Result = false;
         

            SqlParameter[] sqlParam = new SqlParameter[11];
            sqlParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParam[0].Value = LsPropertyId;

            sqlParam[1] = new SqlParameter("@user_code", SqlDbType.NVarChar, 10);
            sqlParam[1].Value = LsUserId;

            sqlParam[2] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            sqlParam[2].Value = LsMenu_id;

            sqlParam[3] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            sqlParam[3].Value = LsTerm_Id;

            sqlParam[4] = new SqlParameter("@membership_type", SqlDbType.NVarChar, 10);
            sqlParam[4].Value = LsMembsershipType;

            sqlParam[5] = new SqlParameter("@member_id_from", SqlDbType.NVarChar, 20);
            sqlParam[5].Value = LsMemIdFrom;

            sqlParam[6] = new SqlParameter("@member_id_to", SqlDbType.NVarChar, 20);
            sqlParam[6].Value = LsMemIdTo;

            sqlParam[7] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            sqlParam[7].Direction = ParameterDirection.Output;

            sqlParam[8] = new SqlParameter("@return_status", SqlDbType.Int);
            sqlParam[8].Direction = ParameterDirection.Output;

            sqlParam[9] = new SqlParameter("@status_id", SqlDbType.NVarChar, 10);
            sqlParam[9].Value = status_id;

            sqlParam[10] = new SqlParameter("@pay_method", SqlDbType.NVarChar, 10);
            sqlParam[10].Value = pay_method;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                // Unlike the licence-gated methods, this call passes no CommandType, only the
                // procedure name and parameters.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_FetchAutoDebitCCards", sqlParam);

                if (ds != null && ds.Tables.Count > 0)
                {
                    // The first table is renamed so callers can find it by the name DebitCardList;
                    // any further tables keep their default names.
                    ds.Tables[0].TableName = "DebitCardList";

                    Lb_Result = true;
                }
                else
                {
                    // When ds is null or has no tables, the method returns false with this fixed
                    // message and leaves CatchMessage untouched.
                    ReturnMessage = "No data returned from the stored procedure.";
                }

               
            }
            catch (Exception ex)
            {
                // Any exception, including from the connection lookup, becomes a false result with
                // its text in CatchMessage; ReturnMessage is not set.
                Lb_Result = false;
                CatchMessage = ex.Message;
            }
   

            return Lb_Result;
        }


        /// <summary>
        /// Fetches outstanding member invoices for a pay method, bounded by a transaction date and
        /// an invoice-until date, through clb_member_outstanding_invoice. It runs no licence check
        /// and never reads the output parameters.
        /// </summary>
        public bool FetchPostProcess(string ConfigPath, string LsPropertyId, string LsUserId, string LsPay_Method, string LsTran_Posted_On, string LsTill_Invoice_On,
            string LsMenu_id,ref DataSet ds,ref string ReturnMessage,ref string CatchMessage)
        {
            bool Lb_Result = false;

            SqlParameter[] sqlParam = new SqlParameter[8];
            sqlParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParam[0].Value = LsPropertyId;

            sqlParam[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 10);
            sqlParam[1].Value = LsUserId;

            sqlParam[2] = new SqlParameter("@pay_method", SqlDbType.NVarChar, 10);
            sqlParam[2].Value = LsPay_Method;

            sqlParam[3] = new SqlParameter("@tran_date", System.Data.SqlDbType.DateTime);
            // Convert.ToDateTime parses the string using the current culture. This runs before the
            // try block, so a string it cannot parse throws FormatException to the caller instead
            // of setting CatchMessage.
            sqlParam[3].Value = Convert.ToDateTime(LsTran_Posted_On); 

            sqlParam[4] = new SqlParameter("@till_invoie_date", SqlDbType.DateTime, 10);
            sqlParam[4].Value = Convert.ToDateTime(LsTill_Invoice_On);

            sqlParam[5] = new SqlParameter("@form_id", SqlDbType.NVarChar, 10);
            sqlParam[5].Value = LsMenu_id;

            sqlParam[6] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            sqlParam[6].Direction = ParameterDirection.Output;          

            sqlParam[7] = new SqlParameter("@return_status", SqlDbType.Int);
            sqlParam[7].Direction = ParameterDirection.Output;

          
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                // Like FetchCCards, this calls the overload that takes the procedure name without
                // a CommandType.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_outstanding_invoice", sqlParam);

                // The method returns true even when no tables come back; only the first table, if
                // present, is named PostProcessList. A null ds throws here, and the catch turns
                // that into false.
                if(ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PostProcessList";
                }

                Lb_Result = true;
            }
            catch (Exception ex)
            {
                Lb_Result = false;
                CatchMessage = ex.Message;
            }
            return Lb_Result;
        }
    }
}
