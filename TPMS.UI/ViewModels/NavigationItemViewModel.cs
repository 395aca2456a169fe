/*
 * Represents one entry in the vehicle list. It holds an id and display text, and its command
 * publishes an OpenDetailViewEvent carrying that id and the entry's detail view model name on the
 * shared aggregator. MainViewModel answers that event by loading the detail.
 */
using System;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using TPMS.UI.Events;

namespace TPMS.UI.ViewModels
{
    public class NavigationItemViewModel : ViewModelBase
    {
        private string _displayMember;
        private IEventAggregator _eventAggregator;
        private string _detailViewModelName;

        public NavigationItemViewModel(int id, string displayMember, string detailViewModelName 
                                        ,IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            Id = id;
            DisplayMember = displayMember;
            _detailViewModelName = detailViewModelName;
            OpenDetailViewCommand = new DelegateCommand(OnOpenDetailViewExecute);
            ProgressBarCommand = new DelegateCommand(ProgressBarExecute);
        }

        private void ProgressBarExecute()
        {
            throw new NotSupportedException();
        }

        public int Id { get; private set; }

        public string DisplayMember
        {
            get { return _displayMember; }
            // The change notification updates the list text when AfterDetailSaved renames an
            // existing entry.
            set
            {
                _displayMember = value;
                OnPropertyChanged();
            }
        }

        public ICommand OpenDetailViewCommand { get; }
        public ICommand ProgressBarCommand { get; }

        private void OnOpenDetailViewExecute()
        {
            _eventAggregator.GetEvent<OpenDetailViewEvent>()
                    .Publish(new OpenDetailViewEventArgs() {Id=Id, ViewModelName=_detailViewModelName});
        }
    }
}
