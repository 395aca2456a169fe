/*
 * Checks, without a database, how NavigationViewModel and MainViewModel react to Prism events
 * published on a shared EventAggregator. Two small stubs stand in for the dialog service and the
 * detail view model and record what they were asked to do.
 */
using System;
using System.Linq;
using Prism.Events;
using TPMS.UI.Events;
using TPMS.UI.ViewModels;
using TPMS.UI.Views.Services;
using Xunit;

namespace TPMS.Tests
{
    public class NavigationTests
    {
        /// <summary>
        /// Returns the preset Answer and counts how many times a confirmation was requested.
        /// </summary>
        private class Dialog : IMessageDialogService
        {
            public MessageDialogResult Answer;
            public int Asked;
            public MessageDialogResult ShowOkCancelDialog(string text, string title) { Asked++; return Answer; }
        }

        /// <summary>
        /// Records the id from the latest LoadAsync call and finishes at once.
        /// </summary>
        private class Detail : IVehiculeDetailViewModel
        {
            public int? LoadedId;
            public bool HasChanges { get; set; }
            public System.Threading.Tasks.Task LoadAsync(int? id) { LoadedId = id; return System.Threading.Tasks.Task.CompletedTask; }
        }

        [Fact]
        public void SavedEventAddsOrRenamesAndDeletedEventRemoves()
        {
            var events = new EventAggregator();
            var navigation = new NavigationViewModel(null, null, events);
            var saved = events.GetEvent<AfterDetailSavedEvent>();

            saved.Publish(new AfterDetailSavedEventArgs { Id = 5, DisplayMember = "A", ViewModelName = nameof(VehiculeDetailViewModel) });
            // The same Id with a new DisplayMember must replace the entry, so Single checks that
            // no second item was added.
            saved.Publish(new AfterDetailSavedEventArgs { Id = 5, DisplayMember = "B", ViewModelName = nameof(VehiculeDetailViewModel) });
            Assert.Equal("B", navigation.Vehicules.Single().DisplayMember);

            // Deleting Id 5 removes the only entry, leaving the list empty.
            events.GetEvent<AfterDetailDeletedEvent>().Publish(new AfterDetailDeletedEventArgs { Id = 5, ViewModelName = nameof(VehiculeDetailViewModel) });
            Assert.Empty(navigation.Vehicules);
        }

        [Fact]
        public void MainViewModelOpensDetailAndKeepsItOnCancel()
        {
            var events = new EventAggregator();
            var dialog = new Dialog { Answer = MessageDialogResult.Cancel };
            var detail = new Detail();
            // The factory always returns the same Detail instance, which lets Assert.Same check
            // what was opened.
            var main = new MainViewModel(new NavigationViewModel(null, null, events), () => detail, events, dialog);
            var open = events.GetEvent<OpenDetailViewEvent>();

            open.Publish(new OpenDetailViewEventArgs { Id = 7, ViewModelName = nameof(VehiculeDetailViewModel) });
            Assert.Same(detail, main.DetailViewModel);
            Assert.Equal(7, detail.LoadedId);

            // With unsaved changes, opening id 8 asks once, and the Cancel answer keeps id 7
            // loaded.
            detail.HasChanges = true;
            open.Publish(new OpenDetailViewEventArgs { Id = 8, ViewModelName = nameof(VehiculeDetailViewModel) });
            Assert.Equal(1, dialog.Asked);
            Assert.Equal(7, detail.LoadedId);
        }
    }
}
