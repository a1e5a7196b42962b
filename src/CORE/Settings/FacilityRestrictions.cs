/*
 * Declares three settings types that have no members or behaviour.
 */
namespace WebClub.CORE.Settings
{
    public class FacilityPeriodRestriction
    {
    }

    public class FacilityDailyRestriction
    {
    }

    public class FacilityList
    {
    }
}
