/*
 * Records a free access entry for a member and builds the access slip text that goes with it.
 * Callers fill the inputs through the properties and may call LoadFreeAccessOnLoad to fetch the
 * description for DEPTID. They then call SaveFreeAccess, which runs a stored procedure and, when
 * it reports success, copies the returned slip number, facility texts, print flag, member name and
 * system date into the fields. Those values then go to GenerateFreeAccesContent, which fills an
 * HTML template and leaves the result in MAILCONTENT. Both database methods load the shared
 * connection string only while it is still empty.
 */
using System;
using System.Data;
using System.Text;
using System.IO;
using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Members
{
    /// <summary>
    /// To Save Free Access Detail
    /// </summary>
    public class FreeAccess
    {
        string LsMemberId = string.Empty;
        int LiMemberCount = 0;
        int LiGuestCount = 0;
        string LsMemberChk = string.Empty;
        string LsGuestChk = string.Empty;
        string LsDeptId = string.Empty;
        int LiTokenNo = 0;
        /// <summary>
        /// Both dates start as the first of January 1900, parsed from text with the current
        /// culture, until a caller sets BUSINESSDT or a successful save overwrites SYSDATE.
        /// </summary>
        DateTime LdtBusinessDate = Convert.ToDateTime("01Jan1900");
        DateTime LdtSysDate = Convert.ToDateTime("01Jan1900");
        string LsSlipNo = string.Empty;
        string LsMenuID = string.Empty;
        string LsUserID = string.Empty;
        /// <summary>
        /// The two facility texts, the member name and the catch message field have no public
        /// property. SaveFreeAccess fills the first three from output parameters, and
        /// GenerateFreeAccesContent writes its error text into the catch message field.
        /// </summary>
        string LsMember_Facility = string.Empty;
        string LsGuest_Facility = string.Empty;
        /// <summary>
        /// Holds the filled slip text. It keeps its previous value until a save succeeds and the
        /// template is read without error.
        /// </summary>
        string LsMailContent = string.Empty;
        string LsIsPrint = string.Empty;
        string LsCatchMsg = string.Empty;
        string LsDeptDesc = string.Empty;
        string LsMemberName = string.Empty;
        string LsFacilityId = string.Empty;

        public FreeAccess()
        {
        }
        /// <summary>
        /// Getter/Setter - MEMBER_ID
        /// </summary>
        public string MEMBERID
        {
            get
            {
                return LsMemberId;
            }
            set
            {
                LsMemberId = value;
            }
        }
        /// <summary>
        /// Getter/Setter - MEMBER_COUNT
        /// </summary>
        public int MEMBERCOUNT
        {
            get
            {
                return LiMemberCount;
            }
            set
            {
                LiMemberCount = value;
            }
        }
        /// <summary>
        /// Getter/Setter - GUEST_COUNT
        /// </summary>
        public int GUESTCOUNT
        {
            get
            {
                return LiGuestCount;
            }
            set
            {
                LiGuestCount = value;
            }
        }
        /// <summary>
        /// Getter/Setter - MEMBER_CHECK
        /// </summary>
        public string MEMBERCHK
        {
            get
            {
                return LsMemberChk;
            }
            set
            {
                LsMemberChk = value;
            }
        }
        /// <summary>
        /// Getter/Setter - GUEST_CHECK
        /// </summary>
        public string GUESTCHK
        {
            get
            {
                return LsGuestChk;
            }
            set
            {
                LsGuestChk = value;
            }
        }
        /// <summary>
        /// Getter/Setter - DEPT_ID
        /// </summary>
        public string DEPTID
        {
            get
            {
                return LsDeptId;
            }
            set
            {
                LsDeptId = value;
            }
        }
        /// <summary>
        /// Getter/Setter - FacilityId
        /// </summary>
        public string FacilityId
        {
            get
            {
                return LsFacilityId;
            }
            set
            {
                LsFacilityId = value;
            }
        }
        /// <summary>
        /// Getter/Setter - DEPT_DESC
        /// </summary>
        public string DEPTDESC
        {
            get
            {
                return LsDeptDesc;
            }
            set
            {
                LsDeptDesc = value;
            }
        }
        /// <summary>
        /// Getter/Setter - TOKEN_NUMBER
        /// </summary>
        public int TOKENNO
        {
            get
            {
                return LiTokenNo;
            }
            set
            {
                LiTokenNo = value;
            }
        }
        /// <summary>
        /// Getter/Setter - BUSINESS_DATE
        /// </summary>
        public DateTime BUSINESSDT
        {
            get
            {
                return LdtBusinessDate;
            }
            set
            {
                LdtBusinessDate = value;
            }
        }
        /// <summary>
        /// Getter/Setter - SLIP_NO
        /// </summary>
        public string SLIPNO
        {
            // Sent to the procedure as an input-output value, and replaced by whatever the
            // procedure returns when the save succeeds.
            get
            {
                return LsSlipNo;
            }
            set
            {
                LsSlipNo = value;
            }
        }
        /// <summary>
        /// Getter/Setter - MENU_ID
        /// </summary>
        public string MENUID
        {
            get
            {
                return LsMenuID;
            }
            set
            {
                LsMenuID = value;
            }
        }
        /// <summary>
        /// Getter/Setter - USER_ID
        /// </summary>
        public string USERID
        {
            get
            {
                return LsUserID;
            }
            set
            {
                LsUserID = value;
            }
        }
        /// <summary>
        /// Getter/Setter - MAIL_CONTENT
        /// </summary>
        public string MAILCONTENT
        {
            // Read after SaveFreeAccess to get the slip text built from the template.
            get
            {
                return LsMailContent;
            }
            set
            {
                LsMailContent = value;
            }
        }
        /// <summary>
        /// Getter/Setter - IS_PRINT
        /// </summary>
        public string ISPRINT
        {
            // Filled from the procedure's output on a successful save. A value set here beforehand
            // is not sent, because the is_print parameter is output only.
            get
            {
                return LsIsPrint;
            }
            set
            {
                LsIsPrint = value;
            }
        }
        /// <summary>
        /// Getter/Setter - SYSDATE
        /// </summary>
        public DateTime SYSDATE
        {
            // Set by a successful SaveFreeAccess from the procedure's output. A value written here
            // before the save is not sent to the database, because the sys_date parameter is
            // output only.
            get
            {
                return LdtSysDate;
            }
            set
            {
                LdtSysDate = value;
            }
        }
        /// <summary>
        /// Method to Load Free Access onload
        /// </summary>
        public Boolean LoadFreeAccessOnLoad(string ConfigPath, string LsPropertyId, ref string CatchMessage)
        {
            // Reads the DEPTID field rather than a parameter, so DEPTID must be set before this
            // call. That two-character code and the property id are the only procedure inputs.
            Boolean LblnResult = false;
            DataSet LdsList = new DataSet();
            SqlParameter[] Params = new SqlParameter[2];
            
            Params[0] = new SqlParameter("@dept_code", SqlDbType.NChar, 2);
            Params[0].Value = LsDeptId;
            Params[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            Params[1].Value = LsPropertyId;
            try
            {
                // The connection string is shared through CoreCommon and loaded from the config
                // path only on first use. Later calls reuse it whatever path they pass.
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                LdsList = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchFreeAccessOnload", Params);
                // With no table or no rows, DEPTDESC keeps its previous value and the method still
                // returns true. With several rows, the Name of the last row wins, because each
                // pass overwrites the one before.
                if (LdsList.Tables.Count > 0)
                {
                    foreach (DataRow LdrRow in LdsList.Tables[0].Rows)
                    {
                        DEPTDESC = Convert.ToString(LdrRow["Name"]).Trim();
                    }
                }
                LblnResult = true;
            }
            catch (Exception LexErr)
            {
                // Any failure, including a failed connection string load, returns false and puts
                // the exception text in CatchMessage.
                LblnResult = false;
                CatchMessage = LexErr.Message;
            }
            finally
            {
                // The dataset is disposed on both paths. DEPTDESC already holds its own string, so
                // nothing read from the dataset is needed afterwards.
                LdsList.Dispose();
            }
            return LblnResult;
        }
        /// <summary>
        /// Method to Save Free Access Details
        /// </summary>
        public bool SaveFreeAccess(string ConfigPath, string LsPropertyID, string LsMailTemplatePath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LblnResult = false;            
            // The parameters are built before the try block. A null MEMBERID, GUESTCHK, SLIPNO or
            // USERID therefore makes a Trim call throw to the caller instead of being reported
            // through CatchMessage.
            SqlParameter[] Params = new SqlParameter[20];
            Params[0] = new SqlParameter("@member_id", SqlDbType.NChar, 20);
            Params[0].Value = LsMemberId.Trim();
            Params[1] = new SqlParameter("@member_count", SqlDbType.Int);
            Params[1].Value = LiMemberCount;
            Params[2] = new SqlParameter("@guest_count", SqlDbType.Int);
            Params[2].Value = LiGuestCount;
            Params[3] = new SqlParameter("@member_check", SqlDbType.NChar, 1);
            Params[3].Value = LsMemberChk;
            Params[4] = new SqlParameter("@guest_check", SqlDbType.NChar, 1);
            Params[4].Value = LsGuestChk.Trim();
            Params[5] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            Params[5].Value = LsPropertyID;
            Params[6] = new SqlParameter("@dept_id", SqlDbType.NChar, 2);
            Params[6].Value = LsDeptId;
            Params[7] = new SqlParameter("@token_number", SqlDbType.Int);
            Params[7].Value = LiTokenNo;
            Params[8] = new SqlParameter("@business_date", SqlDbType.DateTime);
            Params[8].Value = LdtBusinessDate;
            Params[9] = new SqlParameter("@accessslip_no", SqlDbType.NVarChar, 25);
            Params[9].Value = LsSlipNo.Trim();
            // Input-output: the current slip number goes in, and the procedure's value comes back
            // in the same parameter. It is read only on success.
            Params[9].Direction = ParameterDirection.InputOutput;
            Params[10] = new SqlParameter("@user_code", SqlDbType.NChar, 4);
            Params[10].Value = LsUserID.Trim();
            Params[11] = new SqlParameter("@menu_id", SqlDbType.NChar, 10);
            Params[11].Value = LsMenuID;
            // The output-only parameters have values only after ExecuteNonQuery returns. The
            // error_code text is handed back whether or not the save succeeded.
            Params[12] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            Params[12].Direction = ParameterDirection.Output;
            Params[13] = new SqlParameter("@return_status", SqlDbType.Int);
            Params[13].Direction = ParameterDirection.Output;
            Params[14] = new SqlParameter("@member_facility", SqlDbType.NVarChar, 50);
            Params[14].Direction = ParameterDirection.Output;
            Params[15] = new SqlParameter("@guest_facility", SqlDbType.NVarChar, 50);
            Params[15].Direction = ParameterDirection.Output;
            Params[16] = new SqlParameter("@is_print", SqlDbType.NVarChar, 1);
            Params[16].Direction = ParameterDirection.Output;
            Params[17] = new SqlParameter("@member_name", SqlDbType.NVarChar, 200);
            Params[17].Direction = ParameterDirection.Output;
            Params[18] = new SqlParameter("@facility_id", SqlDbType.NChar, 4);
            Params[18].Value = LsFacilityId;
            Params[19] = new SqlParameter("@sys_date", SqlDbType.DateTime);
            Params[19].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_saveFreeAccess", Params);

                // Only a return status of exactly 1 counts as success. Any other number, such as
                // 0, leaves the fields unchanged and returns false, and a database null makes
                // Convert.ToInt32 throw into the catch.
                if (Convert.ToInt32(Params[13].Value) == 1)
                {
                    LblnResult = true;
                    // Convert.ToString turns a database null into an empty string. A null sys date
                    // instead makes Convert.ToDateTime throw, after the earlier fields have
                    // already been updated.
                    LsSlipNo = Convert.ToString(Params[9].Value);
                    LsMember_Facility = Convert.ToString(Params[14].Value);
                    LsGuest_Facility = Convert.ToString(Params[15].Value);
                    LsIsPrint= Convert.ToString(Params[16].Value);
                    LsMemberName = Convert.ToString(Params[17].Value);
                    LdtSysDate = Convert.ToDateTime(Params[19].Value);
                    // Slip text is built only on success, and its boolean result does not change
                    // this method's result. A missing template therefore still leaves
                    // SaveFreeAccess returning true, with the error text in the private catch
                    // message field rather than in CatchMessage.
                    GenerateFreeAccesContent(LsMemberId, LiMemberCount, LiGuestCount, LsMember_Facility,
                                                LsGuest_Facility, LsSlipNo, LsMailTemplatePath, LsMemberName, LdtSysDate, ref LsCatchMsg);
                }
                else
                {
                    LblnResult = false;
                }
                // ReturnMessage is set on both the success and failure paths, but not when an
                // exception is thrown.
                ReturnMessage = Convert.ToString(Params[12].Value);
            }
            catch (Exception LexErr)
            {
                LblnResult = false;
                CatchMessage = LexErr.Message;
            }
            return LblnResult;
        }
        /// <summary>
        /// Method to Generate Access Slip Content
        /// </summary>
        bool GenerateFreeAccesContent(string LsMemberId, int LiMemberCount, int LiGuestCount, string LsMember_Facility,
                                string LsGuest_Facility, string LsSlipNo, string LsMailTemplatePath, string LsMemberName, DateTime LdSysDate, ref string CatchMessage)
        {
            // The parameters share names with the class fields and hide them inside this method,
            // so the template is filled from the values passed in. Only LsMailContent refers to a
            // field.
            StringBuilder LsbInbox = new StringBuilder();
            StreamReader srIn = null;
            String lsIn = null;
            bool LblnResult = true;

            CommonFormats LobjFormats = new CommonFormats();
            LobjFormats.SetRegionalFormat();                

            try
            {
                // A path that is not an existing file is treated as a folder prefix: for example,
                // Templates/ becomes Templates/AccessSlip.htm. The name is appended as is, so the
                // prefix needs its own trailing separator.
                if (!File.Exists(LsMailTemplatePath))
                {
                    LsMailTemplatePath += "AccessSlip.htm";
                }

                // The template is read line by line into the builder. AppendLine adds a line break
                // after every line, and the final Trim strips the whitespace at both ends of the
                // whole text.
                srIn = File.OpenText(LsMailTemplatePath);
                while ((lsIn = srIn.ReadLine()) != null)
                {
                    LsbInbox.AppendLine(lsIn);
                }
                srIn.Close();
                // Each Replace swaps every occurrence of its bracketed token. A token absent from
                // the template has no effect, and any bracketed text with no matching Replace
                // stays in the output unchanged.
                LsbInbox.Replace("[MEMBERID]", Convert.ToString(LsMemberId).Trim());
                LsbInbox.Replace("[MEMBERNAME]", Convert.ToString(LsMemberName).Trim());
                LsbInbox.Replace("[MEMBERCOUNT]", Convert.ToString(LiMemberCount));
                LsbInbox.Replace("[GUESTCOUNT]", Convert.ToString(LiGuestCount));
                LsbInbox.Replace("[MEMBERFACILITY]", Convert.ToString(LsMember_Facility).Trim());
                LsbInbox.Replace("[GUESTFACILITY]", Convert.ToString(LsGuest_Facility).Trim());
                // Convert.ToString of a DateTime uses the current culture, so the date text
                // follows whatever formats are in effect when this runs.
                LsbInbox.Replace("[SYSDATE]", Convert.ToString(LdSysDate).Trim());
                LsMailContent = LsbInbox.ToString().Trim();
                
            }
            catch (Exception LexErr)
            {
                // On failure MAILCONTENT keeps its earlier value, and the message goes to the
                // reference argument, which SaveFreeAccess points at its private catch field.
                LblnResult=false;
                CatchMessage = LexErr.Message;
            }
            return LblnResult;
        }
    }
}
