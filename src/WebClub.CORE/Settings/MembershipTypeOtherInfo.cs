/*
 * Plain data holder: eight string properties describe one extra field. Flags, sizes and values are
 * all kept as text, and the class has no behaviour.
 */
namespace WebClub.CORE.Settings
{
    public class MembershipTypeOtherInfo
    {
        public string fieldCode { get; set; }
        public string dataType { get; set; }
        public string fieldListMasterFlag { get; set; }
        public string fieldValue { get; set; }
        public string isMandatory { get; set; }
        public string fieldSize { get; set; }
        public string fieldDescription { get; set; }
        public string linkedMaster { get; set; }
    }
}
