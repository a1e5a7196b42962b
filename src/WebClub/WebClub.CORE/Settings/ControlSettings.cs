using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Settings
{
    /// <summary>
    /// Summary description for ControlSettings.
    /// </summary>
    public class ControlSettings
    {
        string LsControlCode = string.Empty;
        string LsDataTypeChar = string.Empty;
        int LiDataTypeValue;

        /// <summary>
        /// Constructor which initializes the object of the class.
        /// </summary>
        public ControlSettings()
        {

        }


        /// <summary>
        /// Gets or sets the control code
        /// </summary>
        public string CONTROL_CODE
        {
            get
            {
                return LsControlCode;
            }
            set
            {
                LsControlCode = value;
            }
        }
       /// <summary>
        /// Gets or sets the character datatype
       /// </summary>
        public string DATA_TYPE_CHAR
        {
            get
            {
                return LsDataTypeChar;
            }
            set
            {
                LsDataTypeChar = value;
            }
        }
       /// <summary>
        /// Gets or sets the interger datatype
       /// </summary>
        public int DATA_TYPE_VALUE
        {
            get
            {
                return LiDataTypeValue;
            }
            set
            {
                LiDataTypeValue = value;
            }
        }

    }

}
