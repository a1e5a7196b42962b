/*
 * Fetches MIS charge and visit data for a property as of a review date. LoadMisData sends both
 * values to one stored procedure and names the first two result tables, reporting the outcome
 * through a bool and ref arguments.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Others
{
    public class MisData
    {
        #region Global Variable
        string LsXMLCarddata = string.Empty;
        string LsMailType = string.Empty;
        string LsPropertyID = string.Empty;
        string LsStartDate = string.Empty;
        string LsEndDate = string.Empty;
        #endregion

        public MisData()
        { }

        #region Class Properties

        public string PROPERTY_ID
        {
            get
            {
                return LsPropertyID;
            }

            set
            {
                LsPropertyID = value;
            }
        }
        public string Start_Date
        {
            get
            {
                return LsStartDate;
            }

            set
            {
                LsStartDate = value;
            }
        }
        public string End_Date
        {
            get
            {
                return LsEndDate;
            }

            set
            {
                LsEndDate = value;
            }
        }

        #endregion

        #region Load MIS Data

        /// <summary>
        /// The property id sent is the LsPropertyID argument, which hides the field of that name;
        /// dtReviewdate is passed unchanged as a DateTime.
        /// </summary>
        public bool LoadMisData(string ConfigPath, string LsPropertyID,DateTime dtReviewdate, ref DataSet ds, ref string CatchMessage)
        {
            bool lbnSucs = false;
            SqlParameter[] Lpprm = new SqlParameter[2];
            Lpprm[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Lpprm[0].Value = LsPropertyID;
            Lpprm[1] = new SqlParameter("@reviewdate", SqlDbType.DateTime);
            Lpprm[1].Value = dtReviewdate;
            try
            {
                // Loads the shared connection string from ConfigPath only while it is still empty;
                // later calls reuse it.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_others_misdata", Lpprm);
                // A non-empty result must hold at least two tables: the first becomes
                // "MisChargeData" and the second "MisVisitData". If only one comes back, naming
                // the second throws, the message goes to CatchMessage and false is returned.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MisChargeData";
                    ds.Tables[1].TableName = "MisVisitData";
                    lbnSucs = true;
                }
                else
                {
                    lbnSucs = false;
                }
            }
            catch (Exception ex)
            {
                lbnSucs = false;
                CatchMessage = ex.Message;
            }
            return lbnSucs;
        }
        #endregion
    }
}
