/*
 * Holds a postal address as a list of free-form lines plus a city name.
 */
using System.Collections.Generic;

namespace WebClub.CORE.Members
{
    public class Addresses
    {
        public List<string> AddressLines { get; set; }
        public string CityName { get; set; }
    }
}
