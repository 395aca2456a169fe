/*
 * Strongly typed access to the texts in Resources.resx.
 */
using System.Resources;

namespace TPMS.UI.Properties
{
    internal static class Resources
    {
        private static ResourceManager _resourceManager;

        internal static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("TPMS.UI.Properties.Resources", typeof(Resources).Assembly));

        internal static string Alert => ResourceManager.GetString("Alert");
        internal static string VehiculeNotExistInSAP => ResourceManager.GetString("VehiculeNotExistInSAP");
        internal static string VINValidationMessage => ResourceManager.GetString("VINValidationMessage");
        internal static string VINValidationMessageEN => ResourceManager.GetString("VINValidationMessageEN");
        internal static string VOCOM_NO_CONNECTED => ResourceManager.GetString("VOCOM_NO_CONNECTED");
    }
}
