/*
 * Contract for a detail view model that loads by an optional id and reports unsaved edits.
 */
using System.Threading.Tasks;

namespace TPMS.UI.ViewModels
{
    public interface IDetailViewModel
    {
        Task LoadAsync(int? id);

        bool HasChanges { get; }
    }
}
