/*
 * Axle codes whose numbers are stored as text in IdCodeEssieu fields.
 */
namespace TPMS.Model
{
    public static class StaticData
    {
        public enum CodeEssieu { FRONT = 1, DRIVE = 2, TAG = 3, SPARE = 4, NONE = 5 };
    }
}
