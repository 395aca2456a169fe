/*
 * Base of the view models and wrappers: raises PropertyChanged for the calling property.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TPMS.UI.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
