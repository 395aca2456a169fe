/*
 * Holds one process-wide short field that any code can read or change, starting at zero.
 */
namespace TPMS.UI.Helper
{
    public static class StaticVariables
    {
       public static short NON_BLOCKING_IO;
    } 
}
