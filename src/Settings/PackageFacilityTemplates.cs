/*
 * Carries a single template ID, starting at 0, as a settable property with no other behaviour.
 */
using System.Data.SqlClient;

namespace WebClub.CORE.Settings
{
    public class PackageFacilityTemplates
    {
        int LiTemplateId = 0;

        public PackageFacilityTemplates() { }
        public int TEMPLATE_ID
        {
            get { return LiTemplateId; }
            set { LiTemplateId = value; }
        }
    }
}
