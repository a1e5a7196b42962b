/*
 * Reads and saves banner records through stored procedures and, after a successful save, renames
 * the uploaded banner image on disk to match the saved sequence number. FetchBannerInfo takes its
 * filters as arguments, while SaveRecord reads every value from the instance's properties, so a
 * caller fills those properties before calling it. Both methods share the connection string held
 * on CoreCommon and load it from ConfigPath only while it is still empty. RenameImage runs only
 * from SaveRecord and depends on IMAGE_SERVER_PATH, and IsInImageFolder is checked before every
 * copy and delete it makes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.XPath;
using System.Web;
using System.IO;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Drawing.Design;

namespace WebClub.CORE.Settings
{
    public class Banner
    {
        /// <summary>
        /// Folder prefix that RenameImage joins to file names by plain concatenation, so it needs a
        /// trailing separator; when it is empty, IsInImageFolder resolves paths against the current
        /// directory.
        /// </summary>
        private string LsImageServerPath = string.Empty;



        public string IMAGE_SERVER_PATH
        {
            get
            {
                return LsImageServerPath;
            }
            set
            {
                LsImageServerPath = value;
            }
        }
        /// <summary>
        /// SaveRecord parses this with Convert.ToInt32, so null gives 0 and a non-numeric string
        /// throws; disp_seq_no is handled the same way.
        /// </summary>
        public string seq_no
        {
            get;
            set;
        }
        
        public string property_id
        {
            get;
            set;
        }

        public string user_id
        {
            get;
            set;
        }

        public string menu_id
        {
            get;
            set;
        }
        public string facility_id
        {
            get;
            set;
        }
        public string from_dt
        {
            get;
            set;
        }
        public string to_dt
        {
            get;
            set;
        }
        public string disp_seq_no
        {
            get;
            set;
        }
        public string msg_detl_xml
        {
            get;
            set;
        }
        public string freeze_status
        {
            get;
            set;
        }
        public string mode
        {
            get;
            set;
        }
        /// <summary>
        /// File name relative to IMAGE_SERVER_PATH; after a successful save, RenameImage renames it
        /// after the new sequence number, and "default.png" takes a separate branch there.
        /// </summary>
        public string img_file_name
        {
            get;
            set;
        }

        /// <summary>
        /// Runs clb_fetch_banners and names its first three result sets BannerInfo, DispMsgInfo and
        /// CanFreeze. Returns true only when all three were named; with no result sets it returns
        /// false and leaves CatchMessage unchanged, and with only one or two the indexing throws
        /// and the catch reports the message.
        /// </summary>
        public bool FetchBannerInfo(string ConfigPath, string LsPropertyID, string LsUserID, int LsSeqNo, string LsSearchOn, ref DataSet ds, ref string CatchMessage)
        {
            bool LbFetchBannerInfo = false;

            SqlParameter[] arParms = new SqlParameter[4];
            // SqlClient truncates string values longer than the declared size, so a property id
            // longer than 5 characters is sent cut to 5.
            arParms[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arParms[0].Value = LsPropertyID;

            arParms[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            arParms[1].Value = LsUserID;

            arParms[2] = new SqlParameter("@seq_no", SqlDbType.Int);
            arParms[2].Value = LsSeqNo;

            arParms[3] = new SqlParameter("@search_on", SqlDbType.NChar, 1);
            arParms[3].Value = LsSearchOn;

            try
            {

                // The connection string is shared, so once it is loaded, later ConfigPath values
                // are ignored.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_banners", arParms);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BannerInfo";
                    ds.Tables[1].TableName = "DispMsgInfo";
                    ds.Tables[2].TableName = "CanFreeze";
                    LbFetchBannerInfo = true;
                } 
            }
            catch (Exception Ex)
            {
                LbFetchBannerInfo = false;
                CatchMessage = Ex.Message;
            }

            return LbFetchBannerInfo;
        }

        public bool SaveRecord(string ConfigPath, string[] LArrRecords, ref string ReturnMessage, ref string CatchMessage, ref string newSeq)
        {
            bool LbButtonSave = false;

            SqlParameter[] arParms = new SqlParameter[18];
            arParms[0] = new SqlParameter("@seq_no", SqlDbType.Int);
            arParms[0].Value = Convert.ToInt32(seq_no);

            arParms[1] = new SqlParameter("@disp_seq_no", SqlDbType.Int);
            arParms[1].Value = Convert.ToInt32(disp_seq_no);

            arParms[2] = new SqlParameter("@msg_detl_xml", SqlDbType.Text);
            arParms[2].Value = msg_detl_xml;

            arParms[3] = new SqlParameter("@banner_image", SqlDbType.NVarChar, 255);
            arParms[3].Value = img_file_name;

            arParms[4] = new SqlParameter("@frozen_by", SqlDbType.NVarChar, 100);
            arParms[4].Value = freeze_status == "Y" ? user_id : "";

            arParms[5] = new SqlParameter("@created_by", SqlDbType.NVarChar, 100);
            arParms[5].Value = mode == "I" ? user_id : "";

            arParms[6] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arParms[6].Value = property_id;

            arParms[7] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            arParms[7].Value = user_id;

            arParms[8] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            arParms[8].Value = menu_id;

            arParms[9] = new SqlParameter("@modified_by", SqlDbType.NVarChar, 100);
            arParms[9].Value = mode == "U" ? user_id : "";

            arParms[10] = new SqlParameter("@mode", SqlDbType.VarChar, 1);
            arParms[10].Value = mode;

            arParms[11] = new SqlParameter("@freeze_status", SqlDbType.VarChar, 1);
            arParms[11].Value = freeze_status;

            arParms[12] = new SqlParameter("@from_date", SqlDbType.NVarChar, 20);
            arParms[12].Value = from_dt;

            arParms[13] = new SqlParameter("@to_date", SqlDbType.NVarChar, 20);
            arParms[13].Value = to_dt;

            arParms[14] = new SqlParameter("@facility_id", SqlDbType.NVarChar, 20);
            arParms[14].Value = facility_id;

            // The output values are read back by index (15 message, 16 status, 17 new sequence
            // number), so reordering this array breaks those reads.
            arParms[15] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            arParms[15].Direction = ParameterDirection.Output;

            arParms[16] = new SqlParameter("@return_status", SqlDbType.Int);
            arParms[16].Direction = ParameterDirection.Output;

            arParms[17] = new SqlParameter("@new_seq_no", SqlDbType.Int);
            arParms[17].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_saveBanner_Alldetails", arParms);

                // On success the new sequence number goes out through newSeq and names the image;
                // RenameImage swallows its own errors, so a failed rename still leaves the result
                // true.
                if (Convert.ToInt32(arParms[16].Value) == 1)
                {
                    LbButtonSave = true;
                    newSeq = Convert.ToString(arParms[17].Value);
                    RenameImage(img_file_name, newSeq,"");
                }
                else
                {
                    LbButtonSave = false;
                }
                // Set on both the success and the failure path, as long as the procedure call
                // itself did not throw.
                ReturnMessage = Convert.ToString(arParms[15].Value);
            }
            catch (Exception Ex)
            {
                LbButtonSave = false;
                CatchMessage = Ex.Message;
            }

            return LbButtonSave;
        }
        /// <summary>
        /// Renames an uploaded image to LiProfileId + "_Photo" + its extension inside
        /// IMAGE_SERVER_PATH. Example: with path "D:\imgs\", LsImgUrl "tmp1.jpg" and LiProfileId
        /// "42", fileName is "D:\imgs\tmp1.jpg" and sourcefile is "D:\imgs\42_Photo.jpg"; the first
        /// is copied over the second and then deleted, so sourcefile is the destination.
        /// </summary>
        private void RenameImage(string LsImgUrl, string LiProfileId, string LsImgorg)
        {
            try
            {

                string AbsoluteUri = LsImageServerPath + LsImgUrl;
                string path = LsImageServerPath;
                string fileName = String.Empty;
                string destfile = String.Empty;
                string ext = String.Empty;
                string sourcefile = String.Empty;
                string filename = System.IO.Path.GetFileName(AbsoluteUri);

                ext = System.IO.Path.GetExtension(AbsoluteUri);
                // For "default.png" nothing is copied. fileName becomes the photo name with
                // LsImgorg as its extension, which SaveRecord passes as "", so for example
                // "D:\imgs\42_Photo" is the file deleted.
                if (LsImgUrl != "default.png")
                {
                    destfile = LiProfileId + "_Photo" + ext;
                    sourcefile = path + destfile;

                    fileName = path + LsImgUrl;
                }
                else
                {
                    destfile = LiProfileId + "_Photo" + LsImgorg;
                    fileName = path + destfile;
                }

                // Returns without touching the disk if either path resolves outside the image
                // folder; sourcefile is checked only when it is set, because it stays empty on the
                // default branch.
                if (!IsInImageFolder(fileName) || (sourcefile != String.Empty && !IsInImageFolder(sourcefile)))
                {
                    return;
                }

                if (LsImgUrl != "default.png")
                {
                    // When the uploaded name already equals the target name, copying onto itself
                    // and then deleting would remove the only file, so this step is skipped.
                    if (sourcefile != fileName)
                    {
                        // Copies with overwrite and then deletes the upload, so an existing photo
                        // for the same sequence number is replaced.
                        System.IO.File.Copy(fileName, sourcefile, true);
                        System.IO.File.Delete(fileName);
                    }
                }
                if (LsImgUrl == "default.png")
                {
                    System.IO.File.Delete(fileName);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resolves both paths to absolute form and checks, ignoring case, that the file lies under
        /// the base folder. Example: base "C:\img" becomes "C:\img\", so "C:\img\a.jpg" passes,
        /// while "C:\img\..\a.jpg" (resolving to "C:\a.jpg") and "C:\img2\a.jpg" fail.
        /// </summary>
        private bool IsInImageFolder(string filePath)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(LsImageServerPath) ? "." : LsImageServerPath);
            // The trailing separator stops a sibling folder that shares the prefix, such as
            // "C:\img2", from matching.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(filePath);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }


    }
}
