/*
 * Wraps one CultureInfo chosen by its language code and exposes, read-only, some of its date and
 * number format values.
 */
using System.Globalization;

namespace WebClub.CORE
{
    /// <summary>The regional formats of a language code (AppSettings "Lang"), from .NET's CultureInfo.</summary>
    public class Localize
    {
        private CultureInfo FobjCulture;

        public Localize(string LsLang)
        {
            // A null code becomes the empty string, which gives the invariant culture; an unknown
            // code throws CultureNotFoundException.
            FobjCulture = CultureInfo.GetCultureInfo(LsLang ?? string.Empty);
        }

        public string[] AbbreviatedDayNames
        {
            get { return FobjCulture.DateTimeFormat.AbbreviatedDayNames; }
        }

        public string[] AbbreviatedMonthNames
        {
            get { return FobjCulture.DateTimeFormat.AbbreviatedMonthNames; }
        }

        public string DateSeparator
        {
            get { return FobjCulture.DateTimeFormat.DateSeparator; }
        }

        public string ShortDateFormat
        {
            get { return FobjCulture.DateTimeFormat.ShortDatePattern; }
        }

        public int DecimalDigits
        {
            get { return FobjCulture.NumberFormat.NumberDecimalDigits; }
        }
    }
}
