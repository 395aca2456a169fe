/*
 * Coordinates the main window by exposing the navigation list and the one detail view model that
 * is currently shown. A detail opens either when an OpenDetailViewEvent arrives on the shared
 * event aggregator or when CreateNewDetailCommand runs. Both paths go through OnOpenDetailView,
 * which asks before it drops unsaved changes, builds the detail through the injected factory and
 * loads it by id. A deletion event clears the detail.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using TPMS.UI.Events;
using TPMS.UI.Views.Services;

namespace TPMS.UI.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        #region Private Members
        private IEventAggregator _eventAggregator;
        private Func<IVehiculeDetailViewModel> _vehiculeDetailViewModelCreator;
        private IMessageDialogService _messageDialogService;
        private IDetailViewModel _detailViewModel;
        #endregion Private Members


        #region Constructors

        public MainViewModel(INavigationViewModel navigationViewModel, 
                            Func<IVehiculeDetailViewModel> vehiculeDetailViewModelCreator,
                             IEventAggregator eventAggregator 
            , IMessageDialogService messageDialogService)
        {            
            _eventAggregator = eventAggregator;
            _vehiculeDetailViewModelCreator = vehiculeDetailViewModelCreator;
            _messageDialogService = messageDialogService;

            // The subscriptions are made here, so events are handled only from the moment this
            // instance is built.
            _eventAggregator.GetEvent<OpenDetailViewEvent>().Subscribe(OnOpenDetailView);
            _eventAggregator.GetEvent<AfterDetailDeletedEvent>().Subscribe(AfterDetailDeleted);
            CreateNewDetailCommand = new DelegateCommand<Type>(OnCreateNewDetailExecute);
            NavigationViewModel = navigationViewModel;
        }
        #endregion Constructors


        #region Methodes
        public async Task LoadVehiculesAsync()
        {
            await NavigationViewModel.LoadAsync();
        }
        public ICommand CreateNewDetailCommand { get; }
        public INavigationViewModel NavigationViewModel { get; }
        public IDetailViewModel DetailViewModel
        {
            get { return _detailViewModel; }
            // Raising the change notification lets the view swap the shown detail whenever one is
            // set or cleared.
            private set
            {
                _detailViewModel = value;
                OnPropertyChanged();                
            }
        }

        #endregion Methodes

        #region private methodes
        /// <summary>
        /// Because it is async void, neither the event publisher nor OnCreateNewDetailExecute can
        /// await it, and both return before loading finishes.
        /// </summary>
        private async void OnOpenDetailView(OpenDetailViewEventArgs args)
        {
            if (DetailViewModel != null && DetailViewModel.HasChanges)
            {
                var result = _messageDialogService.ShowOkCancelDialog("Changes have been made. Navigate away?", "Question");
                // Only Cancel stops navigation; any other result carries on and drops the changes.
                if (result == MessageDialogResult.Cancel)
                    return;                    
            }

            // Only the VehiculeDetailViewModel name builds a new detail; any other name keeps the
            // current DetailViewModel, which can be null here.
            switch (args.ViewModelName)
            {
                case nameof(VehiculeDetailViewModel):
                    DetailViewModel = _vehiculeDetailViewModelCreator();
                    break;
            }
                    
            await DetailViewModel.LoadAsync(args.Id);
        }

        private void  OnCreateNewDetailExecute(Type viewModelType)
        {            
            // No Id is set, so LoadAsync receives the default value of the Id property.
            OnOpenDetailView(new OpenDetailViewEventArgs
                {
                    ViewModelName = viewModelType.Name
                });
        }
        private void AfterDetailDeleted(AfterDetailDeletedEventArgs args)
        {
            // This clears the shown detail; the navigation list removes its entry through its own
            // subscription to the same event.
            DetailViewModel = null;             
        }
        #endregion
    }
}
