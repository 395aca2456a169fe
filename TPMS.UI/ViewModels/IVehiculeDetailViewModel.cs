/*
 * Contract of the vehicle detail that MainViewModel builds through its factory.
 */
namespace TPMS.UI.ViewModels
{
    public interface IVehiculeDetailViewModel : IDetailViewModel
    {
    }
}
