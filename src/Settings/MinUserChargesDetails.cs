/*
 * Declares an empty class with no members.
 */
using WebClub.DAL;
using System.Data.SqlClient;

namespace WebClub.CORE.Settings
{
    public class MinUserChagesDetails
    {

    }
}
