/*
 * Contract of the login view model.
 */
namespace TPMS.UI.ViewModels
{
    public interface ILoginViewModel
    {
    }
}
