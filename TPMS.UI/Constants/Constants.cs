/*
 * Static string lists held in read-only fields: two adaptor names, two tyre-type labels and the
 * language codes EN and FR.
 */
using System.Collections.Generic;

namespace TPMS.UI.Constants
{
    public static class Constants
    {
        public static readonly ICollection<string> Adaptors = new List<string>()
        {
            "gag-vva-001",
            "VOCOM-II"
        };

        public static readonly ICollection<string> cbxTypeTireValues = new List<string>()
        {
            "Pneus doubles",
            "Pneus simples"
        };

        public static readonly ICollection<string> Languages = new List<string>()
        {
            "EN",
            "FR"
        };
    }
}
