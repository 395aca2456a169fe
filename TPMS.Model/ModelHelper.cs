/*
 * Turns an axle code stored as text into the CodeEssieu enum.
 */
using System;

namespace TPMS.Model
{
    public static class ModelHelper
    {
        public static StaticData.CodeEssieu EnumConvertToCodeEssieu(string idCodeEssieuStr)
        {
            int idCodeEssieu;

            // Enum.ToObject does not check range, so "9" gives an unnamed value whose ToString is
            // "9". Null or "abc" fails to parse and gives NONE.
            if (Int32.TryParse(idCodeEssieuStr, out idCodeEssieu))
                return (StaticData.CodeEssieu)Enum.ToObject(typeof(StaticData.CodeEssieu), idCodeEssieu);

            return StaticData.CodeEssieu.NONE;
        }
    }
}
