/*
 * Loads club seasons and their dates through stored procedures, and saves edited seasons by
 * packing them into two XML documents. SaveRecord first calls GenerateDataXML, which writes one
 * row per season into LsXMLSeason and, through GenerateDateXML, gathers each season's
 * comma-separated dates into LsXMLSeasonDt. Both strings then go to the save procedure as NText
 * parameters. Every database call fetches the shared connection string from CoreCommon on first
 * use. Exceptions are caught and their message is returned through CatchMessage, with false as the
 * result.
 */
#region USING DIRECTIVES

using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Security;
using WebClub.DAL;
using System.Data.SqlClient;

#endregion USING DIRECTIVES

namespace WebClub.CORE.Settings
{
    public class Season
    {
        private string LsMenuId = string.Empty;
        private string LsUserCode = string.Empty;
        /// <summary>
        /// Defaults to "N"; none of the methods shown here read it.
        /// </summary>
        private string LsFreeze = "N";
        /// <summary>
        /// Working XML kept on the instance between GenerateDataXML and SaveRecord; each SaveRecord
        /// call rebuilds both strings before they are sent.
        /// </summary>
        private string LsXMLSeason = string.Empty;
        private string LsXMLSeasonDt = string.Empty;
        /// <summary>
        /// Read by LoadSeasonDates and SaveRecord, so TERM_ID must be set before either is called.
        /// </summary>
        private string LsTermId = string.Empty;
        private string LsSeasonID = string.Empty;

        public Season()
        {

        }

        #region PROPERTY

        public string MENU_ID
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }
        public string USER_CODE
        {
            get { return LsUserCode; }
            set { LsUserCode = value; }
        }
        public string FREEZE
        {
            get { return LsFreeze; }
            set { LsFreeze = value; }
        }
        public string TERM_ID
        {
            get { return LsTermId; }
            set { LsTermId = value; }
        }
        public string SEASON_ID
        {
            get { return LsSeasonID; }
            set { LsSeasonID = value; }
        }
        #endregion PROPERTY

        #region LoadSeason

        /// <summary>
        /// Returns true only when the procedure yields at least one table, which is renamed
        /// "Season" so callers can look it up by name.
        /// </summary>
        public bool LoadSeason(string ConfigPath, String LsPropertyID, String LsUserID, ref DataSet ds, ref string CatchMessage)
        {
            bool lbo_Load = false;

            //Prepare Parameters
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;
            param[1] = new SqlParameter("@userid", SqlDbType.NVarChar, 50);
            param[1].Value = LsUserID;

            try
            {
                // The connection string is loaded lazily from ConfigPath only while CoreCommon
                // still holds an empty string; later calls reuse it.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchSeasons",
                    param);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Season";
                    lbo_Load = true;
                }
                else
                    lbo_Load = false;
            }
            catch (Exception Ex)
            {
                // If ExecuteDataset throws, ds keeps whatever the caller passed in, so callers
                // should test the return value rather than ds.
                lbo_Load = false;
                CatchMessage = Ex.Message;
            }

            return lbo_Load;
        }

        #endregion LoadSeason

        #region LoadSeasonDates

        /// <summary>
        /// Takes the season and term from the SEASON_ID and TERM_ID properties, not from arguments,
        /// so both must be set first.
        /// </summary>
        public bool LoadSeasonDates(string ConfigPath, String LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool lbo_Load = false;

            //Prepare Parameters
            SqlParameter[] param = new SqlParameter[3];
            param[0] = new SqlParameter("@season_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsSeasonID;
            param[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[1].Value = LsPropertyID;
            param[2] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            param[2].Value = LsTermId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchSeasonsDates",
                    param);

                if (ds.Tables.Count > 0)
                {
                    // Renamed so callers can find the dates table by name, matching the "Season"
                    // table from LoadSeason.
                    ds.Tables[0].TableName = "SeasonDates";
                    lbo_Load = true;
                }
                else
                    lbo_Load = false;
            }
            catch (Exception Ex)
            {
                lbo_Load = false;
                CatchMessage = Ex.Message;
            }

            return lbo_Load;
        }

        #endregion LoadSeasonDates

        #region SaveRecord

        /// <summary>
        /// Makes no database call unless GenerateDataXML succeeds. For example, an empty ArgSeason
        /// array returns false at once and leaves ReturnMessage untouched.
        /// </summary>
        public bool SaveRecord(string ConfigPath, String LsPropertyID, SeasonList[] ArgSeason, ref string ReturnMessage, ref string CatchMessage)
        {
            bool IsSaved = false;

            if (GenerateDataXML(ArgSeason, ref CatchMessage, ref ReturnMessage))
            {
                //Prepare Parameters
                SqlParameter[] param = new SqlParameter[8];
                param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                param[0].Value = LsPropertyID;
                param[1] = new SqlParameter("@xml_Season", SqlDbType.NText);

                // A blank document is sent as SQL NULL rather than as an empty string.
                if (LsXMLSeason.Trim() != "")
                    param[1].Value = LsXMLSeason;
                else
                    param[1].Value = System.DBNull.Value;

                param[2] = new SqlParameter("@xml_dates", SqlDbType.NText);
                // Blank when no season carried dates, so the procedure then receives NULL for the
                // dates.
                if (LsXMLSeasonDt.Trim() != "")
                    param[2].Value = LsXMLSeasonDt;
                else
                    param[2].Value = System.DBNull.Value;
                param[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                param[3].Value = LsUserCode;
                param[4] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                param[4].Value = LsMenuId;
                param[5] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                param[5].Value = LsTermId;
                // Both output parameters are filled by the procedure and read back after
                // ExecuteNonQuery returns.
                param[6] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                param[6].Direction = ParameterDirection.Output;
                param[7] = new SqlParameter("@return_status", SqlDbType.Int);
                param[7].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }

                    WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                        "clb_settings_saveSeason", param);

                    // Only a status of exactly 1 counts as saved; any other number gives false.
                    if (Convert.ToInt32(param[7].Value) == 1)
                        IsSaved = true;
                    else
                        IsSaved = false;
                    // Copied even when the status is not 1, so it can carry the procedure's error
                    // text back to the caller.
                    ReturnMessage = Convert.ToString(param[6].Value);
                   
                }
                catch (Exception Ex)
                {
                    IsSaved = false;
                    CatchMessage = Ex.Message;
                }
            }
            else
            {
                IsSaved = false;
            }
            return IsSaved;
        }

        #endregion SaveRecord

        /// <summary>
        /// Returns false without touching either XML field when ArgSeason is empty. A null array
        /// throws inside the try, so the message goes to CatchMessage.
        /// </summary>
        private bool GenerateDataXML(SeasonList[] ArgSeason, ref string CatchMessage, ref string ReturnMessage)
        {
            bool b_Generate = false;
            StringBuilder _sb = new StringBuilder();

            try
            {
                if (ArgSeason.Length != 0)
                {
                    _sb.Append("<main><Sesd>");
                    // Cleared so dates from an earlier save are not carried into this one;
                    // GenerateDateXML appends to this field.
                    LsXMLSeasonDt = string.Empty;

                    for (int i = 0; i < ArgSeason.Length; i++)
                    {
                        // Only an empty string skips a season; a null SEASON_ID still produces a
                        // row.
                        if (ArgSeason[i].SEASON_ID != "")
                        {
                            _sb.Append("<row>");
                            _sb.Append("<season_id><![CDATA[" + CDataText(Convert.ToString(ArgSeason[i].SEASON_ID)) + "]]></season_id>");
                            _sb.Append("<season_name><![CDATA[" + CDataText(Convert.ToString(ArgSeason[i].SEASON_NAME)) + "]]></season_name>");
                            _sb.Append("<season_type><![CDATA[" + CDataText(Convert.ToString(ArgSeason[i].SEASON_TYPE)) + "]]></season_type>");
                            _sb.Append("<del_flag><![CDATA[" + CDataText(Convert.ToString(ArgSeason[i].FREEZE)) + "]]></del_flag>");
                            _sb.Append("<prperty_id><![CDATA[" + CDataText(Convert.ToString(ArgSeason[i].SEASON_PRPRTY)) + "]]></prperty_id>");
                            _sb.Append("<mode><![CDATA[" + CDataText(Convert.ToString(ArgSeason[i].MODE)) + "]]></mode>");
                            // row_id is the array position plus one, counting skipped entries: if
                            // index 0 has an empty SEASON_ID, the entry at index 1 is written with
                            // row_id 2.
                            _sb.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                            _sb.Append("</row>");

                            // A null SEASON_DATE throws here and ends generation through the catch
                            // block.
                            if (ArgSeason[i].SEASON_DATE.Trim() != string.Empty)
                            {
                                if (!GenerateDateXML(ArgSeason[i].SEASON_PRPRTY, ArgSeason[i].SEASON_ID, ArgSeason[i].SEASON_DATE.Trim(), ref
                                    CatchMessage, ref ReturnMessage))
                                {
                                    b_Generate = false;
                                    break;
                                }
                            }
                        }
                    }
                    _sb.Append("</Sesd></main>");
                    LsXMLSeason = _sb.ToString();

                    // The dates document is closed only if GenerateDateXML opened it, so a save
                    // with no dates leaves the field blank.
                    if (LsXMLSeasonDt.Trim() != string.Empty)
                    {
                        LsXMLSeasonDt = LsXMLSeasonDt + "</dates></main>";
                    }

                    b_Generate = true;
                }
            }
            catch (Exception Ex)
            {
                CatchMessage = Ex.Message;
                b_Generate = false;
            }
            return b_Generate;
        }

        /// <summary>
        /// Appends this season's dates to LsXMLSeasonDt rather than returning them. Rows from every
        /// season accumulate in one document.
        /// </summary>
        private bool GenerateDateXML(string LsPropertyID, string LsSeasonID, string LsSeasonDates, ref string CatchMessage, ref string ReturnMessage)
        {
            bool b_Generate = false;
            StringBuilder _sb = new StringBuilder();
            string[] temp_Dates = LsSeasonDates.Split(',');

            try
            {
                // The opening tags are written only on the first call after the reset, so later
                // seasons add rows to the same dates element.
                if (LsXMLSeasonDt.Trim() == string.Empty)
                {
                    _sb.Append("<main><dates>");
                }

                for (int k = 0; k < temp_Dates.Length; k++)
                {
                    if (temp_Dates[k].Trim() != string.Empty)
                    {
                        _sb.Append("<row>");
                        _sb.Append("<season_id><![CDATA[" + CDataText(LsSeasonID) + "]]></season_id>");
                        _sb.Append("<property_id><![CDATA[" + CDataText(LsPropertyID) + "]]></property_id>");
                        _sb.Append("<season_date><![CDATA[" + CDataText(temp_Dates[k].Trim()) + "]]></season_date>");
                        // Numbered by position in the split list, restarting for each season; for
                        // "a,,b" the rows get row_id 1 and 3.
                        _sb.Append("<row_id>" + Convert.ToString(k + 1) + "</row_id>");
                        _sb.Append("</row>");
                    }
                }

                b_Generate = true;

                LsXMLSeasonDt += _sb.ToString().Trim();
            }
            catch (Exception Ex)
            {
                CatchMessage = Ex.Message;
                b_Generate = false;
            }
            return b_Generate;
        }

        /// <summary>
        /// Splits any "]]&gt;" inside the value across two CDATA sections so it cannot end the
        /// section early. For example, "x]]&gt;y" becomes "x]]]]&gt;&lt;![CDATA[&gt;y", which an
        /// XML parser reads back as "x]]&gt;y". A null value stays null and adds nothing when
        /// concatenated.
        /// </summary>
        private static string CDataText(string value)
        {
            return value == null ? null : value.Replace("]]>", "]]]]><![CDATA[>");
        }
    }

    #region Season List

    /// <summary>
    /// One edited season as passed to Season.SaveRecord; every field starts as an empty string.
    /// </summary>
    public class SeasonList
    {
        private string LsSeasonId = string.Empty;
        private string LsSeasonName = string.Empty;
        private string LsFreeze = string.Empty;
        private string LsMode = string.Empty;
        private string LsSeasonType = string.Empty;
        private string LsTermId = string.Empty;
        private string LsSeasonPrprty = string.Empty;
        private string LsSeasonDates = string.Empty;

        public SeasonList()
        {

        }

        #region PROPERTY
        public string SEASON_PRPRTY
        {
            get { return LsSeasonPrprty; }
            set { LsSeasonPrprty = value; }
        }
        public string SEASON_ID
        {
            get { return LsSeasonId; }
            set { LsSeasonId = value; }
        }

        public string SEASON_NAME
        {
            get { return LsSeasonName; }
            set { LsSeasonName = value; }
        }

        /// <summary>
        /// Written to the XML as del_flag.
        /// </summary>
        public string FREEZE
        {
            get { return LsFreeze; }
            set { LsFreeze = value; }
        }

        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }
        public string SEASON_TYPE
        {
            get { return LsSeasonType; }
            set { LsSeasonType = value; }
        }
        /// <summary>
        /// Not read by Season when building the XML.
        /// </summary>
        public string TERM_ID
        {
            get { return LsTermId; }
            set { LsTermId = value; }
        }
        /// <summary>
        /// Holds a comma-separated list; GenerateDateXML trims each item and skips empty ones.
        /// </summary>
        public string SEASON_DATE
        {
            get { return LsSeasonDates; }
            set { LsSeasonDates = value; }
        }

        #endregion PROPERTY
    }
    #endregion Season List
}
