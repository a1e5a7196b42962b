// Stand-in for BELVANO.WLicense, the maker's licence server client (not the real one).
// A licence server cannot be had here: it always refuses, and no key or file makes it grant a licence.
using System;

namespace BELVANO
{
    public class WLicense
    {
        public string GetLicenseXml(string propertyId, string propertyName, string propertyCity, string productId, string moduleId, string licenseFileName)
        {
            throw new InvalidOperationException("LICENSE ERROR: the licence server refused the licence for " + propertyId);
        }
    }
}
