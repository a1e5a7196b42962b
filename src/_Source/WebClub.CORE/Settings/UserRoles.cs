/*
 * Holds one user role's ID, code, description, freeze flag, user code and menu ID, and moves them
 * to and from the database through stored procedures run by DataHelper. FetchBrowserList searches
 * roles by the current CODE and NAME within a property. LoadRecords reads one role by CODE and
 * refreshes CODE and NAME from the result. SaveRecord checks CODE and NAME with ValidateRecord
 * before sending every field. Each database routine loads the connection string only while the
 * shared one is empty, reports success as a bool and puts any exception text into CatchMessage.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using WebClub.CORE;
using WebClub.DAL;
using CoreCommon = WebClub.CORE.CoreCommon;

namespace WebClub.CORE.Settings
{
    public class UserRoles
    {
        #region Member Variables

        private int LiMenuId;
		private string LsID = string.Empty;
		private string LsCode = string.Empty;
		private string LsDesc = string.Empty;
		private string LsDateUpdated = string.Empty;
		private string LsUserCode = string.Empty;
        private string LsFreeze = "N";

        #endregion

        #region Constructor

        public UserRoles()
		{
		}

        #endregion

        #region Properties

        public string ID
        {
            get
            {
                return LsID;
            }
            set
            {
                LsID = value;
            }
        }
        public string CODE
        {
            get
            {
                return LsCode;
            }
            set
            {
                LsCode = value;
            }
        }
        public string NAME
        {
            get
            {
                return LsDesc;
            }
            set
            {
                LsDesc = value;
            }
        }
        public int MENU_ID
        {
            get
            {
                return this.LiMenuId;
            }
            set
            {
                this.LiMenuId = value;
            }
        }
        public string USER_CODE
        {
            get
            {
                return LsUserCode;
            }
            set
            {
                LsUserCode = value;
            }
        }
        public string FREEZE
        {
            get
            {
                return this.LsFreeze;
            }
            set
            {
                this.LsFreeze = value;
            }
        }

        #endregion

        #region General Routines

        /// <summary>
        /// CODE and NAME act as search filters here and are passed along with the property ID.
        /// ReturnMessage is never written, and if the call throws, ds keeps the value it came in
        /// with.
        /// </summary>
        public bool FetchBrowserList(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] myparams = new SqlParameter[3];
            myparams[0] = new SqlParameter("@search_code", SqlDbType.NVarChar, 10);
            myparams[0].Value = LsCode;
            myparams[1] = new SqlParameter("@search_desc", SqlDbType.NVarChar, 30);
            myparams[1].Value = LsDesc;
            myparams[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            myparams[2].Value = LsPropertyID;
            try
            {
                // ConfigPath is used only while CONNECTION_STRING is still empty.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchuserRolesBrw", myparams);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                }
                LbStatus = true;
            }
            catch (Exception e)
            {
                LbStatus = false;
                CatchMessage = e.Message;
            }
            return LbStatus;
        }

        public bool LoadRecords(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
		{
			bool LbStatus = false;
			SqlParameter[] myparams = new SqlParameter[2];
			myparams[0] = new SqlParameter("@user_role_code", SqlDbType.NVarChar, 10);
			myparams[0].Value = LsCode;
			myparams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
			myparams[1].Value = LsPropertyID;
			try
			{
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
				ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchuserrolesdtls", myparams);
				// Both checks stop an empty result set or an empty first table from throwing. In
				// that case CODE and NAME keep their values and true is still returned. Only the
				// first row is read.
				if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					LsCode = Convert.ToString(ds.Tables[0].Rows[0]["user_role_code"]);
					LsDesc = Convert.ToString(ds.Tables[0].Rows[0]["user_role_desc"]);
				}
				LbStatus = true;
			}
			catch (Exception e)
			{
				LbStatus = false;
				CatchMessage = e.Message;
			}
			return LbStatus;
		}
		/// <summary>
		/// Sends all fields plus LsPropertyID to clb_settings_saveuserrolesdtls only after
		/// ValidateRecord passes. A failed check returns false with the error codes in
		/// ReturnMessage and never reaches the database.
		/// </summary>
		public bool SaveRecord(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
		{
			bool LbStatus = false;
			if (ValidateRecord(ref ReturnMessage))
			{
				SqlParameter[] myparams = new SqlParameter[9];
				myparams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
				myparams[0].Value = LsPropertyID;
				myparams[1] = new SqlParameter("@id", SqlDbType.NVarChar, 10);
				myparams[1].Value = LsID;
				myparams[2] = new SqlParameter("@user_role_code", SqlDbType.NVarChar, 10);
				myparams[2].Value = LsCode;
				myparams[3] = new SqlParameter("@user_role_desc", SqlDbType.NVarChar, 30);
				myparams[3].Value = LsDesc;
				myparams[4] = new SqlParameter("@freeze", SqlDbType.NChar, 1);
				myparams[4].Value = LsFreeze;
				myparams[5] = new SqlParameter("@user_code", SqlDbType.NVarChar, 10);
				myparams[5].Value = LsUserCode;
                myparams[6] = new SqlParameter("@menu_id", SqlDbType.Int);
                myparams[6].Value = LiMenuId;
				// Both output parameters are read back after the call: @return_status decides the
				// result and @error_code becomes ReturnMessage.
				myparams[7] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
				myparams[7].Direction = ParameterDirection.Output;
				myparams[8] = new SqlParameter("@return_status", SqlDbType.Int);
				myparams[8].Direction = ParameterDirection.Output;
				try
				{
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
					DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveuserrolesdtls", myparams);
					// Only a status of exactly 1 counts as saved, and any other number returns
					// false. ReturnMessage is taken from @error_code in both cases.
					if (Convert.ToInt32(myparams[8].Value) == 1)
					{
						LbStatus = true;
                    }
                    else
                    {
                        LbStatus = false;
                    }
                    ReturnMessage = Convert.ToString(myparams[7].Value);
                }
				catch (Exception e)
				{
					LbStatus = false;
					CatchMessage = e.Message;
                }
            }
            else
            {
                LbStatus = false;
            }
			return LbStatus;
        }
        /// <summary>
        /// Returns 011 for an empty or whitespace-only code and 012 for an empty name, joined by |,
        /// so both blank gives 011|012. ReturnMessage is written only when a check fails, so on
        /// success it keeps whatever the caller passed in.
        /// </summary>
        private bool ValidateRecord(ref string ReturnMessage)
        {
            bool LbReturn = true;
            StringBuilder lsb = new StringBuilder();
            if (LsCode.Trim() == string.Empty)
            {
                LbReturn = false;
                lsb.Append("011");
            }
            if (LsDesc.Trim() == string.Empty)
            {
                LbReturn = false;
                if (lsb.ToString().Trim() != string.Empty)
                {
                    lsb.Append("|");
                }
                lsb.Append("012");
            }
            if (!LbReturn)
            {
                ReturnMessage = lsb.ToString();
            }
            return LbReturn;
        }
        #endregion
    }
}
