/*
 * Groups the numeric identifiers for settings areas in one nested enum, Settings, whose values run
 * from 1 to 24.
 */
#region USING DIRECTIVES

using System.Data.SqlClient;
using WebClub.DAL;

using System.Security;

#endregion USING DIRECTIVES

namespace WebClub.CORE.Settings
{
    public class SettingsCommon
    {
        public SettingsCommon()
        {
        }

        #region ENUM

        public enum Settings
        {
            PROPERTY = 1,
            USERROLE = 2,
            DASHBOARDACCESS = 3,
            USERCATEGORY = 4,
            USERS = 5,
            NOTIFICATION = 6,
            SETTINGS = 7,
            MENUACCESS = 8,
            COMMUNICATIONGROUP_TEMPLATE = 9,
            DEPARTMENT_TEMPLATE = 10,
            DIVISION_TEMPLATE = 11,
            SKILL_TEMPLATE = 12,
            COSTCATEGORY_TEMPLATE = 13,
            SERVICE_TEMPLATE = 14,
            QUALITY_DRIVER_TEMPLATE = 15,
            SERVICE_CATEGORY_TEMPLATE = 16,
            CLOSURE_COMMENT_TEMPLATE = 17,
            STAFFS = 18,
            USER_ROLE_TEMPLATE = 19,
            /// <summary>
            /// MENU_ACCESS (20) is a separate value from MENUACCESS (8), just as
            /// COST_CATEGORY_TEMPLATE (23) is separate from COSTCATEGORY_TEMPLATE (13).
            /// </summary>
            MENU_ACCESS = 20,
            QUALITY_CATEGORY_TEMPLATE = 21,
            SERVICE_CLASSIFICATION = 22,
            COST_CATEGORY_TEMPLATE = 23,
            COST_HEAD_TEMPLATE = 24,
            /// <summary>
            /// MASTERS reuses 3, the same value as DASHBOARDACCESS, so the two compare equal and a
            /// stored 3 cannot tell them apart.
            /// </summary>
            MASTERS = 3,
        }
        #endregion
    }

}
