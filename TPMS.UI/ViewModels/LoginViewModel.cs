/*
 * Builds a login view model that keeps the shared event aggregator and a factory for vehicle
 * detail view models, and wraps its login handler in a Prism command.
 */
using System;
using Autofac.Features.Indexed;
using Prism.Commands;
using Prism.Events;
using TPMS.UI.Events;
using TPMS.UI.Constants;
using TPMS.UI.Views.Services;

namespace TPMS.UI.ViewModels
{
    public class LoginViewModel : ViewModelBase, ILoginViewModel
    {
        #region private 
        private IEventAggregator _eventAggregator;
        private Func<IVehiculeDetailViewModel> _vehiculeDetailViewModelCreator;
        private System.Windows.Input.ICommand LoginViewCommand;
        #endregion private properties

        #region constructors
        public LoginViewModel(INavigationViewModel navigationViewModel,
                            Func<IVehiculeDetailViewModel> vehiculeDetailViewModelCreator,
                             IEventAggregator eventAggregator, IMessageDialogService messageDialogService)
        {
            _eventAggregator = eventAggregator;
            _vehiculeDetailViewModelCreator = vehiculeDetailViewModelCreator;
            // The command takes an untyped parameter, so any value from the binding reaches the
            // handler unchanged.
            LoginViewCommand = new DelegateCommand<object>(LoginViewExecute);
        }

        /// <summary>
        /// This constructor sets nothing, so the aggregator, the factory and the command all stay
        /// null.
        /// </summary>
        public LoginViewModel()
        {

        }
        #endregion constructors

        #region Methodes
        private void LoginViewExecute(object obj)
        {
            throw new NotSupportedException();
        } 
        #endregion  methodes 
    }
}
