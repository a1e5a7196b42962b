/*
 * Reads and writes a member profile's social media entries, notes, stored-value card details,
 * search results, identity documents and member status, with each database method calling one
 * stored procedure through DataHelper. Callers first set instance fields such as the profile ID,
 * user code, menu ID and terminal ID, then call a method. Load methods copy selected columns back
 * into those fields, and list methods hand back the DataSet with named tables. Each database
 * method loads the shared CoreCommon connection string from ConfigPath only while it is still
 * empty. Save and delete methods treat an @return_status output of 1 as success, return
 * @error_code through ReturnMessage, and put exception text in CatchMessage instead of throwing.
 * Identity document saves and deletes also rename or remove image files under LsImageServerPath
 * once the database reports success.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;

using WebClub.DAL;
using System.Resources;

namespace WebClub.CORE.Members
{
    public partial class MemberCommon
    {
        public bool SaveProfileSocialmedia(string ConfigPath, String PropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            Boolean lbRetVal = false;

            //validate record
            if (ValidateRecordMedia(ref ReturnMessage))
            {

                //if the data is valid then save to database
                SqlParameter[] loPara ={
                                          new SqlParameter("@profile_id", SqlDbType.Int),
                                          new SqlParameter("@social_media_type", SqlDbType.NChar,8),
                                          new SqlParameter("@social_media_id", SqlDbType.NVarChar,200),
                                          new SqlParameter("@preferred_ind", SqlDbType.NChar,2),
                                          new SqlParameter("@user_code", SqlDbType.NVarChar,4),
                                          new SqlParameter("@menu_id", SqlDbType.NVarChar,10),
                                          new SqlParameter("@property_id", SqlDbType.NVarChar,5),
                                          new SqlParameter("@term_id", SqlDbType.NVarChar,50),
            new SqlParameter("@error_code", SqlDbType.VarChar,255),
                                          new SqlParameter("@return_status", SqlDbType.Int)
                                      };
                loPara[0].Value = LiProfileID;
                loPara[1].Value = LsType;
                loPara[2].Value = Lssocial_media_id;
                loPara[3].Value = Lspreferred_ind;
                loPara[4].Value = LsUserID;
                loPara[5].Value = LsMenuId;

                loPara[6].Value = PropertyID;
                loPara[7].Value = LsTermID;
                // @error_code and @return_status get no input value; the procedure fills them and
                // they are read after the call returns.
                loPara[8].Direction = ParameterDirection.Output;
                loPara[9].Direction = ParameterDirection.Output;

                try
                {
                    // CONNECTION_STRING is static state shared by every method here; it is loaded
                    // from ConfigPath only on first use, and later calls keep it whatever
                    // ConfigPath they pass.
                    if (CoreCommon.CONNECTION_STRING == String.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }

                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_savesocialmedia", loPara);

                    // Any status other than 1 counts as failure, and ReturnMessage is filled from
                    // @error_code in both the success and failure cases.
                    if (Convert.ToInt32(loPara[9].Value) == 1)
                    {
                        lbRetVal = true;
                    }
                    else
                        lbRetVal = false;

                    ReturnMessage = Convert.ToString(loPara[8].Value);
                }
                catch (Exception LoEx)
                {
                    // An exception leaves ReturnMessage as it was and puts the exception text in
                    // CatchMessage, so callers need to check both strings.
                    lbRetVal = false;
                    CatchMessage = LoEx.Message;
                }
            }
            else
                lbRetVal = false;

            return lbRetVal;
        }



        public bool DeleteSocialmedia(string ConfigPath, string PropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            Boolean lbRetVal = false;

            SqlParameter[] loPara ={
                                      new SqlParameter("@profile_id", SqlDbType.Int),
                                      new SqlParameter("@social_media_type", SqlDbType.NChar,8),
                                      new SqlParameter("@user_code", SqlDbType.NVarChar,4),
                                      new SqlParameter("@menu_id", SqlDbType.NVarChar,10),
                                      new SqlParameter("@property_id", SqlDbType.NVarChar,5),
                                      new SqlParameter("@term_id", SqlDbType.NVarChar,50),
                new SqlParameter("@error_code", SqlDbType.VarChar,255),
                                      new SqlParameter("@return_status", SqlDbType.Int)
                                  };
            loPara[0].Value = LiProfileID;
            loPara[1].Value = LsType;
            loPara[2].Value = LsUserID;
            loPara[3].Value = LsMenuId;
            loPara[4].Value = PropertyID;
            loPara[5].Value = LsTermID;
            loPara[6].Direction = ParameterDirection.Output;
            loPara[7].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_deleteSocialmedia", loPara);

                if (Convert.ToInt32(loPara[7].Value) == 1)
                {
                    lbRetVal = true;
                }
                else
                    lbRetVal = false;

                ReturnMessage = Convert.ToString(loPara[6].Value);
            }
            catch (Exception LoEx)
            {
                lbRetVal = false;
                CatchMessage = LoEx.Message;
            }

            return lbRetVal;
        }
        /// <summary>
        /// Collects one code for each required field left blank, joined by "|". Example: a blank
        /// type and a blank media ID give "386|387", and only a blank ID gives "387". ReturnMessage
        /// is written only when a check fails, so on success it keeps whatever the caller passed
        /// in.
        /// </summary>
        private bool ValidateRecordMedia(ref string ReturnMessage)
        {
            bool retvalue = true;
            StringBuilder LsRetMsg = new StringBuilder();

            if (LsType.Trim() == string.Empty)
            {
                retvalue = false;
                LsRetMsg.Append("386");
            }

            if (Lssocial_media_id.Trim() == string.Empty)
            {
                retvalue = false;
                // The separator is added only when an earlier code exists, so the result never
                // starts with "|".
                if (LsRetMsg.ToString().Trim() != string.Empty)
                {
                    LsRetMsg.Append("|");
                }
                LsRetMsg.Append("387");
            }
            if (retvalue == false)
            {
                ReturnMessage = LsRetMsg.ToString();
            }

            return (retvalue);
        }

        #region " Notes "

        /// <summary>
        /// Loads header data for the notes screen into fields rather than returning a DataSet.
        /// Result table 0 supplies the member name and ID, table 1 the note sequence number and
        /// text, and table 2 the last status ID. It returns true whenever the call completes, even
        /// if the tables hold no rows.
        /// </summary>
        public bool LoadNotesOnLoad(string ConfigPath, ref string CatchMessage)
        {
            bool lbRetVal = false;
            DataSet LoDataSet = new DataSet();

            SqlParameter[] loPara ={
                                          new SqlParameter("@profile_id", SqlDbType.Int),
                                          new SqlParameter("@property_id", SqlDbType.NChar,5)
                                  };
            loPara[0].Value = LiProfileID;
            loPara[1].Value = LsChainID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                LoDataSet = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchnotesonload", loPara);

                if (LoDataSet.Tables.Count > 0)
                {
                    // Each loop keeps the last row's values; an empty table leaves the fields as
                    // they were before the call.
                    foreach (DataRow LoDR in LoDataSet.Tables[0].Rows)
                    {
                        LsMemName = Convert.ToString(LoDR["mem_name"]).Trim();

                        if (Convert.ToString(LoDR["member_id"]).Trim() != String.Empty)
                        {
                            // LsMemID is stored in display form, so member "M100" becomes "
                            // (M100)". A blank member_id leaves the previous LsMemID in place.
                            LsMemID = " (" + Convert.ToString(LoDR["member_id"]).Trim() + ")";
                        }
                    }

                    // Tables 1 and 2 are read by index after checking only that some table exists,
                    // so the procedure is expected to return all three tables together.
                    foreach (DataRow LoDR in LoDataSet.Tables[1].Rows)
                    {

                        Linote_seq_no = Convert.ToInt32(LoDR["note_seq_no"]);
                        Lsnotes = Convert.ToString(LoDR["notes"]).Trim();
                    }


                    foreach (DataRow LoDR in LoDataSet.Tables[2].Rows)
                    {
                        LsLastStatusId = Convert.ToString(LoDR["last_status_id"]).Trim();
                    }
                }


                lbRetVal = true;
            }
            catch (Exception LofErr)
            {
                lbRetVal = false;
                CatchMessage = LofErr.Message;

            }
            finally
            {
                // The DataSet is local to this method, so it is disposed once its values have been
                // copied into fields.
                LoDataSet.Dispose();
            }

            return lbRetVal;
        }

        /// <summary>
        /// Saves the text in Lsnotes under the note number in Linote_seq_no. After a successful
        /// save, the field holds the sequence number the procedure sent back, which the next save
        /// then sends.
        /// </summary>
        public bool SaveNotes(string ConfigPath, String PropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            Boolean lbRetVal = false;

            //validate record
            if (ValidateRecordNote(ref ReturnMessage))
            {
                //if the data is valid then save to database
                SqlParameter[] loPara ={
                                          new SqlParameter("@profile_id", SqlDbType.Int),
                                      new SqlParameter("@note_seq_no", SqlDbType.Int),
                                      new SqlParameter("@notes", SqlDbType.NVarChar,4000),
                                      new SqlParameter("@user_code", SqlDbType.NVarChar,4),
                                       new SqlParameter("@menu_id", SqlDbType.NVarChar,10),
                                      new SqlParameter("@property_id", SqlDbType.NVarChar,5),
                                      new SqlParameter("@term_id", SqlDbType.NVarChar,50),
            new SqlParameter("@error_code", SqlDbType.VarChar,255),
                                      new SqlParameter("@return_status", SqlDbType.Int)

                                  };
                // The profile comes from PROFILE_ID here, while the other methods in this class
                // send LiProfileID.
                loPara[0].Value = PROFILE_ID;
                loPara[1].Value = Linote_seq_no;
                // InputOutput lets the procedure return the sequence number it used in the same
                // parameter; it is read back below only on success.
                loPara[1].Direction = ParameterDirection.InputOutput;
                loPara[2].Value = Lsnotes;
                loPara[3].Value = LsUserID;
                loPara[4].Value = LsMenuId;
                loPara[5].Value = PropertyID;
                loPara[6].Value = LsTermID;
                loPara[7].Direction = ParameterDirection.Output;
                loPara[8].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == String.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }

                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_saveNotes", loPara);

                    if (Convert.ToInt32(loPara[8].Value) == 1)
                    {
                        lbRetVal = true;
                        // On failure Linote_seq_no keeps the value that was sent.
                        Linote_seq_no = Convert.ToInt32(loPara[1].Value);
                    }
                    else
                        lbRetVal = false;
                    ReturnMessage = Convert.ToString(loPara[7].Value);
                }
                catch (Exception LoEx)
                {
                    lbRetVal = false;
                    CatchMessage = LoEx.Message;

                }
            }
            else
                lbRetVal = false;

            return lbRetVal;
        }
        #endregion

        #region "SV Card"
        /// <summary>
        /// For Load SV card 
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool LoadSVCardOnLoad(string ConfigPath, string propertyId, ref DataSet ds, ref string CatchMessage)
        {
            // The DataSet goes back to the caller through ds and is not disposed here. Table 0
            // fills the member fields, and tables 1 and 2 are renamed "PaymentMode" and
            // "AccessRights" so callers can look them up by name.
            bool lbRetVal = false;

            SqlParameter[] loPara ={
                                          new SqlParameter("@profile_id", SqlDbType.Int),
                        new SqlParameter("@member_id",  SqlDbType.NVarChar,20), 
                                          new SqlParameter("@property_id", SqlDbType.NChar,5),
                                                                                               new SqlParameter("@userid", SqlDbType.NChar,5)
                                  };
            loPara[0].Value = LiProfileID;
            // @member_id is sent from LsMemID as it stands. After an earlier load, LsMemID holds
            // the display form " (id)", and the plain ID is kept in LsMemberID.
            loPara[1].Value = LsMemID;
            loPara[2].Value = propertyId;

            loPara[3].Value = LsUserID;
            
            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchSVCardOnLoad", loPara);

                // Tables 1 and 2 are renamed after checking only that some table exists, so the
                // procedure is expected to return at least three tables whenever it returns any.
                if (ds.Tables.Count > 0)
                {
                    foreach (DataRow LoDR in ds.Tables[0].Rows)
                    {
                        LsMemName = Convert.ToString(LoDR["mem_name"]).Trim();

                        if (Convert.ToString(LoDR["member_id"]).Trim() != String.Empty)
                        {
                            // The member fields below are set only when member_id is not blank; a
                            // row with a blank member_id updates LsMemName alone.
                            LsMemID = " (" + Convert.ToString(LoDR["member_id"]).Trim() + ")";
                            LsMemberID = Convert.ToString(LoDR["member_id"]).Trim();
                            // A date is assigned only when its column converts to a non-empty
                            // string. A null column converts to an empty string, so it leaves
                            // LdtMemUpto or LdtDob at the previous value instead of reaching
                            // Convert.ToDateTime.
                            if (!string.IsNullOrEmpty(Convert.ToString(LoDR["member_end"]).Trim()))
                                LdtMemUpto = Convert.ToDateTime(LoDR["member_end"]);
                            LsStatusId = Convert.ToString(LoDR["member_status_id"]).Trim();

                            Lsaddress_1 = Convert.ToString(LoDR["address_1"]).Trim();
                            Lsaddress_2 = Convert.ToString(LoDR["address_2"]).Trim();
                            Lsaddress_3 = Convert.ToString(LoDR["address_3"]).Trim();
                            Lscity = Convert.ToString(LoDR["city"]).Trim();

                            LsEmailId = Convert.ToString(LoDR["email_id"]).Trim();
                            LsContactNo = Convert.ToString(LoDR["mobile_number"]).Trim();
                            if (!string.IsNullOrEmpty(Convert.ToString(LoDR["birthday"]).Trim()))
                                LdtDob = Convert.ToDateTime(LoDR["birthday"]);
                            LsDocType = Convert.ToString(LoDR["identity_type"]).Trim();
                            LsDocNumber = Convert.ToString(LoDR["doc_number"]).Trim();
                        }
                    }

                    // Name the Payment Mode Table
                    ds.Tables[1].TableName = "PaymentMode";

                    //Name the Access Rights table
                    ds.Tables[2].TableName = "AccessRights";
                }

                lbRetVal = true;
            }
            catch (Exception LofErr)
            {
                lbRetVal = false;
                CatchMessage = LofErr.Message;

            }

            return lbRetVal;
        }

        /// <summary>
        /// Calls a different procedure with the profile ID passed in rather than LiProfileID, and
        /// changes no fields. It returns true only when at least one table comes back. It returns
        /// false both for an empty result and for an exception, and only the exception fills
        /// CatchMessage.
        /// </summary>
        public bool LoadSVCardOnLoad_upd(string ConfigPath, string profileId, string propertyId, ref DataSet ds, ref string CatchMessage)
        {
            SqlParameter[] loPara ={
                                          new SqlParameter("@profile_id", SqlDbType.Int),
                                          new SqlParameter("@property_id", SqlDbType.NChar,5)
                                  };
            loPara[0].Value = profileId;
            loPara[1].Value = propertyId;
            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_get_profile_info_for_sv_card", loPara);

                if (ds.Tables.Count > 0)
                {
                    return true;
                }
                return false;

            }
            catch (Exception LofErr)
            {
                CatchMessage = LofErr.Message;

            }
            return false;

        }
        #endregion

        #region " Profile Search "

        /// <summary>
        /// Loads lookup data for the search screen with no parameters. The first table is named
        /// "ProfileTypes" only when one is returned, but the method reports success either way.
        /// </summary>
        public bool LoadProfileSearchRecordOnLoad(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool lbRetVal = false;
            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_searchonload");

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "ProfileTypes";
                }

                lbRetVal = true;
            }
            catch (Exception LoEx)
            {
                lbRetVal = false;
                CatchMessage = LoEx.Message;
            }

            return lbRetVal;
        }


        /// <summary>
        /// Searches profiles using the fields LiProfileID, LsMemName, LsprferredEmailId, LsOrg,
        /// LsMemID, LsProfileType and LsProperty_id as criteria. It returns the matches in ds with
        /// the first table named "Profiles".
        /// </summary>
        public Boolean FetchProfiles(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool lbRetVal = false;

            SqlParameter[] loPara = {
                                       new SqlParameter("@profile_id",SqlDbType.Int),
                                       new SqlParameter("@mem_name",SqlDbType.NVarChar,70),
                                       new SqlParameter("@contact_no",SqlDbType.NVarChar,20),
                                       new SqlParameter("@email_id",SqlDbType.NVarChar,255),
                                        new SqlParameter("@firm_name",SqlDbType.NChar,50),
                                        new SqlParameter("@mem_id",SqlDbType.NChar,50),
                                        new SqlParameter("@profile_type",SqlDbType.NChar,4),
                new SqlParameter("@property_id",SqlDbType.NChar,5)
                                   };


            loPara[0].Value = LiProfileID;
            loPara[1].Value = LsMemName;
            // The contact number criterion is always sent as an empty string, whatever the caller
            // has set.
            loPara[2].Value = "";
            loPara[3].Value = LsprferredEmailId;

            loPara[4].Value = LsOrg;
            loPara[5].Value = LsMemID;
            loPara[6].Value = LsProfileType;

            loPara[7].Value = LsProperty_id;

            try
            {

                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_search", loPara);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Profiles";
                }

                lbRetVal = true;
            }
            catch (Exception LoEx)
            {
                lbRetVal = false;
                CatchMessage = LoEx.Message;
            }

            return lbRetVal;
        }



        #endregion
        /// <summary>
        /// A note must contain more than whitespace; text of only spaces fails with code "388" in
        /// ReturnMessage.
        /// </summary>
        private bool ValidateRecordNote(ref string ReturnMessage)
        {
            bool retvalue = true;
            StringBuilder LsRetMsg = new StringBuilder();

            if (Lsnotes.Trim() == string.Empty)
            {
                retvalue = false;
                LsRetMsg.Append("388");
            }
            if (retvalue == false)
            {
                ReturnMessage = LsRetMsg.ToString();
            }

            return (retvalue);
        }


        #region "Indentification"
        /// <summary>
        /// Returns the identification document list for LiProfileID as table "BrowserList". When
        /// property_id is omitted it defaults to an empty string, which is sent as that string
        /// rather than as null.
        /// </summary>
        public bool FetchIdentificationNoList(string ConfigPath, ref DataSet ds, ref string CatchMessage,string property_id="")
        {
            bool lbRetVal = false;

            SqlParameter[] loPara ={
                                          new SqlParameter("@profile_id", SqlDbType.Int),
                                            new SqlParameter("@property_id", SqlDbType.NChar,5)
                                    };
            loPara[0].Value = LiProfileID;
            loPara[1].Value = property_id;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchIdentificationBrwlist", loPara);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                }

                lbRetVal = true;
            }
            catch (Exception LofErr)
            {
                lbRetVal = false;
                CatchMessage = LofErr.Message;

            }

            return lbRetVal;
        }

        /// <summary>
        /// Loads the identification screen. Table 0 gives the member name and display ID, and table
        /// 1 is renamed "Identitytype". Table 2 sets Lscountry_id and LsIssCountry from IATA_CODE
        /// and DESCRIPTION without trimming, table 3 sets LsLastStatusId, and the first row of
        /// table 4 sets LsGst_Installed.
        /// </summary>
        public bool LoadIdentificationNoRecordOnLoad(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool lbRetVal = false;

            SqlParameter[] loPara ={
                                          new SqlParameter("@profile_id", SqlDbType.Int),
                                            new SqlParameter("@property_id", SqlDbType.NChar,5)
                                    };
            loPara[0].Value = LiProfileID;
            loPara[1].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchidentificationlist", loPara);

                // Tables 1 to 4 are indexed directly, so the procedure is expected to return all
                // five tables whenever it returns any.
                if (ds.Tables.Count > 0)
                {
                    foreach (DataRow LoDR in ds.Tables[0].Rows)
                    {
                        LsMemName = Convert.ToString(LoDR["mem_name"]).Trim();

                        if (Convert.ToString(LoDR["member_id"]).Trim() != String.Empty)
                        {
                            LsMemID = " (" + Convert.ToString(LoDR["member_id"]).Trim() + ")";
                        }
                    }
                    ds.Tables[1].TableName = "Identitytype";

                    foreach (DataRow LoDR in ds.Tables[2].Rows)
                    {
                        Lscountry_id = Convert.ToString(LoDR["IATA_CODE"]);
                        LsIssCountry = Convert.ToString(LoDR["DESCRIPTION"]);
                    }
                    foreach (DataRow LoDR in ds.Tables[3].Rows)
                    {
                        LsLastStatusId = Convert.ToString(LoDR["last_status_id"]).Trim();
                    }
                    // This reads a single row directly, so table 4 needs at least one row. If it
                    // is empty, the resulting exception is caught and the method returns false
                    // with CatchMessage set.
                    LsGst_Installed = Convert.ToString(ds.Tables[4].Rows[0]["GST_installed"]);

                }
                lbRetVal = true;
            }
            catch (Exception LofErr)
            {
                lbRetVal = false;
                CatchMessage = LofErr.Message;

            }

            return lbRetVal;
        }

        /// <summary>
        /// Saves one identity document for LiProfileID after ValidateRecordIden passes. On success,
        /// RenameImage gives the uploaded image named in LsDocImage a name built from the profile
        /// ID and document type. Any failure inside the rename is swallowed there and does not
        /// change the result.
        /// </summary>
        public bool SaveMemIdentification(string ConfigPath, String PropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            Boolean lbRetVal = false;

            //validate record
            if (ValidateRecordIden(ref ReturnMessage))
            {

                //if the data is valid then save to database
                SqlParameter[] loPara ={
                                          
                                          new SqlParameter( "@profile_id", SqlDbType.BigInt),
                                          new SqlParameter( "@identity_type", SqlDbType.NChar,4),
                                          new SqlParameter( "@doc_number", SqlDbType.NVarChar,50),
                                          new SqlParameter( "@doc_expiry_date", SqlDbType.DateTime),
                                          new SqlParameter( "@doc_issue_date", SqlDbType.DateTime),
                                          new SqlParameter( "@issued_at", SqlDbType.NVarChar,30),
                                          new SqlParameter( "@copy_received", SqlDbType.Char,1),
                                          new SqlParameter( "@country_id", SqlDbType.NVarChar,5),
                                          new SqlParameter( "@docimage", SqlDbType.NVarChar,300),
                                          new SqlParameter( "@user_code", SqlDbType.NVarChar,4),
                                            new SqlParameter( "@menu_id", SqlDbType.NVarChar,10),
                                          new SqlParameter( "@property_id", SqlDbType.NVarChar,5),
                                            new SqlParameter( "@term_id", SqlDbType.NVarChar,50),
                                         
                                          new SqlParameter( "@error_code", SqlDbType.VarChar,255),
                                          new SqlParameter( "@return_status", SqlDbType.Int),
                                          new SqlParameter( "@e_invoice_flag", SqlDbType.Char)
                                      };
                loPara[0].Value = (Int32)LiProfileID;
                loPara[1].Value = LsDocType;
                loPara[2].Value = LsDocNumber;
                // The date 1 Jan 1900 means "no date" here and in ValidateRecordIden, so it is
                // sent as database NULL rather than as a real date.
                if (LdtDocValiedUpto == Convert.ToDateTime("01Jan1900"))
                {
                    loPara[3].Value = System.DBNull.Value;
                }
                else
                {
                    loPara[3].Value = LdtDocValiedUpto;
                }

                if (LdtDocIssueDate == Convert.ToDateTime("01Jan1900"))
                {
                    loPara[4].Value = System.DBNull.Value;
                }
                else
                {
                    loPara[4].Value = LdtDocIssueDate;
                }


                loPara[5].Value = LsDocIssueAt;
                loPara[6].Value = LsDocReceived;
                loPara[7].Value = Lscountry_id;
                loPara[8].Value = LsDocImage;
                loPara[9].Value = LsUserID;
                loPara[10].Value = LsMenuId;
                loPara[11].Value = PropertyID;
                loPara[12].Value = LsTermID;
                loPara[13].Direction = ParameterDirection.Output;
                loPara[14].Direction = ParameterDirection.Output;
                // @e_invoice_flag is an input even though it sits after the two outputs; its value
                // comes from LsConsiderEInvoicing.
                loPara[15].Value = LsConsiderEInvoicing;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == String.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }

                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_saveIdentification", loPara);

                    if (Convert.ToInt32(loPara[14].Value) == 1)
                    {
                        lbRetVal = true;
                        // The rename runs only after the database reports success, so a failed
                        // save leaves the uploaded file under its original name.
                        RenameImage(LsDocImage, LsDocType, LiProfileID);

                    }
                    else
                        lbRetVal = false;
                    ReturnMessage = Convert.ToString(loPara[13].Value);
                }
                catch (Exception LoEx)
                {
                    lbRetVal = false;
                    CatchMessage = LoEx.Message;
                }
            }
            else
                lbRetVal = false;

            return lbRetVal;
        }

        /// <summary>
        /// Deletes the document of type LsDocType for LiProfileID. After a successful delete, it
        /// removes the image file named by LsDocImage if that file exists. The caller must set
        /// LsDocImage beforehand, because it is not read from the database here.
        /// </summary>
        public bool DeleteMemIdentification(string ConfigPath, String PropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            Boolean lbRetVal = false;


            SqlParameter[] loPara = { new SqlParameter( "@profile_id", SqlDbType.Int),
                                      new SqlParameter( "@identity_type", SqlDbType.NChar,4),
                                      new SqlParameter( "@user_code", SqlDbType.NVarChar,4),
                                      new SqlParameter("@menu_id",SqlDbType.NVarChar,10),
                                      new SqlParameter( "@property_id", SqlDbType.NVarChar,5),
                                      new SqlParameter( "@term_id", SqlDbType.NVarChar,50),
                                      new SqlParameter( "@error_code", SqlDbType.VarChar,255),
                                      new SqlParameter( "@return_status", SqlDbType.Int)};
            loPara[0].Value = (Int32)LiProfileID;
            loPara[1].Value = LsDocType;
            loPara[2].Value = LsUserID;
            loPara[3].Value = LsMenuId;
            loPara[4].Value = PropertyID;
            loPara[5].Value = LsTermID;
            loPara[6].Direction = ParameterDirection.Output;
            loPara[7].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_deleteIdentification", loPara);

                if (Convert.ToInt32(loPara[7].Value) == 1)
                {
                    lbRetVal = true;
                    // The folder check confines deletion to LsImageServerPath. A name that
                    // resolves elsewhere, such as one beginning with "..\", is left on disk while
                    // the method still returns true.
                    if (IsInImageFolder(LsDocImage))
                    {
                        FileInfo file = new FileInfo(LsImageServerPath + LsDocImage);
                        if (file.Exists)
                        {
                            file.Delete();
                        }
                    }
                }
                else
                    lbRetVal = false;

                ReturnMessage = Convert.ToString(loPara[6].Value);
            }
            catch (Exception LoEx)
            {
                lbRetVal = false;
                CatchMessage = LoEx.Message;
            }

            return lbRetVal;
        }

        /// <summary>
        /// Renames an uploaded document image to profileID_docType plus the original extension
        /// inside LsImageServerPath. Example: profile 42, type "PP" and image "scan7.png" give
        /// "42_PP.png", which replaces any existing file of that name, and "scan7.png" is then
        /// removed. When the image is "document_image.jpg", the profile's own file is deleted
        /// instead and that image is left in place. Any exception is swallowed.
        /// </summary>
        private void RenameImage(string LsImgName, string LsDocType, int LiProfileId)
        {
            try
            {
                string image_old = LsImageServerPath + LsImgName;
                string path = LsImageServerPath;
                string image_new = string.Empty;
                string FileName = string.Empty;
                string Extention = string.Empty;
                string folder = string.Empty;
                string image_new_path = string.Empty;
                FileName = System.IO.Path.GetFileName(image_old);
                Extention = System.IO.Path.GetExtension(image_old);
                image_new = LiProfileId.ToString() + "_" + LsDocType + Extention;
                // Both the source name and the new name must resolve inside the image folder;
                // otherwise nothing is copied or deleted.
                if (!IsInImageFolder(LsImgName) || !IsInImageFolder(image_new))
                {
                    return;
                }
                if (LsImgName != "document_image.jpg")
                {
                    image_new_path = path + image_new;


                    // A copy with overwrite followed by a delete replaces an existing file under
                    // the new name, whereas File.Move would fail if that name already exists.
                    System.IO.File.Copy(image_old, image_new_path, true);
                    System.IO.File.Delete(image_old);
                }
                else
                {
                    image_new_path = image_old;
                    // "document_image.jpg" itself is never renamed or deleted; only the
                    // profile-specific file built from the ID and type is removed.
                    System.IO.File.Delete(path + image_new);
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Checks that LsImageServerPath followed by LsFileName, once normalised to a full path,
        /// lies strictly inside the image folder. Example: with folder "C:\img\", "a.jpg" resolves
        /// to "C:\img\a.jpg" and passes, while "..\a.jpg" resolves to "C:\a.jpg" and fails. The
        /// prefix test ignores case, and the length test rejects a target equal to the folder
        /// itself. Because names are appended directly, the folder path needs a trailing separator.
        /// An empty folder path falls back to the current directory.
        /// </summary>
        private bool IsInImageFolder(string LsFileName)
        {
            string baseFull = string.IsNullOrEmpty(LsImageServerPath)
                ? Directory.GetCurrentDirectory().TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar
                : Path.GetFullPath(LsImageServerPath);
            string target = Path.GetFullPath(LsImageServerPath + LsFileName);
            return target.Length > baseFull.Length && target.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Checks the document fields and collects codes joined by "|": "385" for a blank type,
        /// "081" for a blank number, "401" for an issue date after the expiry date, "690" for an
        /// issue date after today, and "082" for a blank country. The date checks skip any date
        /// left at 1 Jan 1900. Example: a blank number plus a future issue date gives "081|690".
        /// </summary>
        private bool ValidateRecordIden(ref string ReturnMessage)
        {
            bool retvalue = true;
            StringBuilder LsRetMsg = new StringBuilder();

            if (LsDocType.Trim() == string.Empty)
            {
                retvalue = false;
                LsRetMsg.Append("385");
            }

            if (LsDocNumber.Trim() == string.Empty)
            {
                retvalue = false;
                if (LsRetMsg.ToString().Trim() != string.Empty)
                {
                    LsRetMsg.Append("|");
                }
                LsRetMsg.Append("081");
            }

            // The order check runs only when both dates are real. An issue date equal to the
            // expiry date passes, because only a strictly later one fails.
            if (LdtDocIssueDate != Convert.ToDateTime("01Jan1900") && LdtDocValiedUpto != Convert.ToDateTime("01Jan1900"))
            {
                if (DateTime.Compare(LdtDocIssueDate, LdtDocValiedUpto) > 0)
                {
                    retvalue = false;
                    if (LsRetMsg.ToString().Trim() != string.Empty)
                    {
                        LsRetMsg.Append("|");
                    }

                    LsRetMsg.Append("401");
                }
            }

            if (LdtDocIssueDate != Convert.ToDateTime("01Jan1900"))
            {
                // DateTime.Today is midnight of the current day, so an issue date of today that
                // has a time after midnight counts as a future date.
                if ((DateTime.Compare(LdtDocIssueDate, DateTime.Today)) > 0)
                {
                    retvalue = false;
                    if (LsRetMsg.ToString().Trim() != string.Empty)
                    {
                        LsRetMsg.Append("|");
                    }

                    LsRetMsg.Append("690");
                }
            }
            if (Lscountry_id.Trim() == string.Empty)
            {
                retvalue = false;
                if (LsRetMsg.ToString().Trim() != string.Empty)
                {
                    LsRetMsg.Append("|");
                }

                LsRetMsg.Append("082");
            }

            if (retvalue == false)
            {
                ReturnMessage = LsRetMsg.ToString();
            }

            return retvalue;
        }
        #endregion


        #region " Member Status "

        /// <summary>
        /// Returns the member status list as table "BrowserList". It also copies auto_member_id
        /// from table 1 into LsAutomemberid and dualar_id from table 2 into Lsdualar_id, keeping
        /// the last row of each.
        /// </summary>
        public bool FetchMemStatusList(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string CatchMessage)
        {
            Boolean lbRetVal = false;

            SqlParameter[] loPara = {
                                       
                                       new SqlParameter("@profile_id",SqlDbType.Int),
                                       new SqlParameter("@property_id",SqlDbType.NChar,5)
                                   };
            loPara[0].Value = LiProfileID;
            loPara[1].Value = LsPropertyId;
            try
            {

                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchMemStatusBrwlist", loPara);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                    // Tables 1 and 2 are read by index after checking only that some table exists,
                    // so the procedure is expected to return all three tables together.
                    foreach (DataRow LoDR in ds.Tables[1].Rows)
                    {
                        LsAutomemberid = Convert.ToString(LoDR["auto_member_id"]).Trim();
                    }

                    foreach (DataRow LoDR in ds.Tables[2].Rows)
                    {
                        Lsdualar_id = Convert.ToString(LoDR["dualar_id"]).Trim();
                    }
                }

                lbRetVal = true;
            }
            catch (Exception LofErr)
            {
                lbRetVal = false;
                CatchMessage = LofErr.Message;

            }

            return lbRetVal;
        }

        #endregion
    }
}
