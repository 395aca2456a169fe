/*
 * Contract for a view model whose only operation, LoadAsync, takes no arguments and is awaited.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace TPMS.UI.ViewModels
{
    public interface INavigationViewModel
    {
        Task LoadAsync();
    }
}
