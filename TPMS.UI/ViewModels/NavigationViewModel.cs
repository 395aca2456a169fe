/*
 * Keeps the list of stored vehicles and imports new ones from the ERP web service. The import
 * command asks the user to confirm and queries the service with the vehicle code. It maps the
 * returned row to a Vehicule, saves it, passes it to the repository for sensor data, stores
 * per-axle pressures when at least four pressure tables come back, and appends a list entry. Save
 * and delete events on the shared aggregator keep the list in step, and selecting an entry
 * publishes an event that opens its detail.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using System.Windows;
using System.Collections.ObjectModel;
using TPMS.UI.Wrapper;
using TPMS.UI.Events;
using TPMS.UI.Data.Repositories;
using TPMS.UI.SapSOAP;
using TPMS.Model;
using System.Data;
using TPMS.UI.Helper;
using TPMS.UI.Data.Lookups;
using System.Security.Principal;
using System.Collections.Generic;
using TPMS.UI.Properties;
using TPMS.UI.Views.Services;
using System.Windows.Input;
using System.Threading;

namespace TPMS.UI.ViewModels
{
    public class NavigationViewModel : ViewModelBase, INavigationViewModel
    {
        #region private 
        /// <summary>
        /// Saves the imported vehicle and its pressures.
        /// </summary>
        private ILookupDataService _lookupDataService;
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Receives the sensor and pressure update right after the vehicle is saved.
        /// </summary>
        private IVehiculeRepository _tpmsRepository;
        /// <summary>
        /// Status text shown during an import. It is cleared when the user declines, when the
        /// service reports an error, or after the vehicle has been saved.
        /// </summary>
        private string _ConnectionState;
        private NavigationItemViewModel _selectedVehicule;
        #endregion private properties

        #region Constructors
        public NavigationViewModel(ILookupDataService lookupDataService,
                                    IVehiculeRepository tpmsRepository,
                                    IEventAggregator eventAggregator
                                   )
        {
            _lookupDataService = lookupDataService;
            _eventAggregator = eventAggregator;
            Vehicules = new ObservableCollection<NavigationItemViewModel>();

            // These two subscriptions keep Vehicules in step with saves and deletions made in the
            // detail view model.
            _eventAggregator.GetEvent<AfterDetailSavedEvent>()
            .Subscribe(AfterDetailSaved);
         
            _eventAggregator.GetEvent<AfterDetailDeletedEvent>()
            .Subscribe(AfterDetailDeleted);

            // The handler calls Work directly, so the web service call runs on the calling thread
            // until it returns.
            SAPOpenDetailViewCommand = new DelegateCommand<object>(SAPOnOpenDetailViewExecute);
          
            _tpmsRepository = tpmsRepository;
        }
        #endregion Constructors
        #region Properties
        public ICommand SAPOpenDetailViewCommand { get; }

        #region Private Members
        private void Work(object code_vehicule)
        {
            string message = "Cette opération prend quelques seconds! Voulez-vous lancer l'opération ?";
            string caption = "Récupère les données du serveur SAP";
            MessageBoxButton buttons = MessageBoxButton.YesNoCancel;
            MessageBoxImage icon = MessageBoxImage.Asterisk;
            // The status is set before the dialog appears, so it is visible for the whole
            // operation.
            ConnectionState = "Veuillez patienter svp ...";

            MessageBoxResult answer = MessageBox.Show(message, caption, buttons, icon, MessageBoxResult.Yes);
            // Yes is the default button; No and Cancel both abort and clear the status.
            if (answer != MessageBoxResult.Yes)
            {
                ConnectionState = string.Empty;
                return;
            }

            var sapClient = new SapClient("SapTPMSSoap");
            // The parameter is converted to text and upper-cased, so an input of "ab12" reaches
            // the service as "AB12".
            DataTable infos = sapClient.getVehicleInfosSAP(code_vehicule.ToString().ToUpper());
            string userName = WindowsIdentity.GetCurrent().Name;
            // Only the first row is read, so the returned table needs at least one row.
            DataRow row = infos.Rows[0];

            // A nonzero ERROR value, for example "1", stops the import before anything is saved;
            // "0" continues.
            if (Convert.ToInt32(row["ERROR"]) != 0)
            {
                MessageBox.Show(Resources.VehiculeNotExistInSAP);
                ConnectionState = string.Empty;
                return;
            }

            // Each column maps to one property. OptionTPMS is true only for the exact text "True",
            // so "true" or "1" give false. NB_PNEU and SPARE must fit a 16-bit integer. UpdatedBy
            // is the current Windows account name, and Id_manufacturier is fixed at 2.
            var vehicule = new Vehicule
            {
                CodeVehicule = row["CODE_VEHICULE"].ToString(),
                Vin = row["VIN"].ToString(),
                CodeModel = row["CODE_MODELE"].ToString(),
                PaysClient = row["PAYS_CLIENT"].ToString(),
                OptionTPMS = row["OPTION_TPMS"].ToString() == "True",
                CodeCommandOrder = row["CODE_COMMAND_ORDER"].ToString(),
                CodeProductionOrder = row["CODE_PRODUCTION_ORDER"].ToString(),
                CodeClient = row["CODE_CLIENT"].ToString(),
                NbPneu = Convert.ToInt16(row["NB_PNEU"].ToString()),
                CodePression = row["CODE_PRESSION"].ToString(),
                NbRemplacement = Convert.ToInt16(row["SPARE"]),
                UpdatedBy = userName,
                UpdatedDate = DateTime.Now,
                Id_manufacturier = 2
            };

            string tpmsText = row["TPMSTEXT"].ToString();
            // The TPMSTEXT text is turned into a set of tables, and the code below reads the first
            // cell of tables 0 to 3.
            DataTableCollection pressureTables = Tools.StringToDataTableCollection(tpmsText);

            // The stored Id used for the pressures and for the list entry comes from the returned
            // object, not from the local vehicule.
            Vehicule savedVehicule = _lookupDataService.SaveVehicule(vehicule);
            // The repository receives both the wrapped unsaved vehicle and the save result; it is
            // not called when the save returned null.
            if (savedVehicule != null)
                _tpmsRepository.UpdateSensorsIDAndPressures(new VehiculeWrapper(vehicule), savedVehicule, null, false);

            // Pressures are stored only when the vehicle was saved and more than three tables came
            // back. Tables after the fourth are ignored.
            if (savedVehicule != null && pressureTables != null && pressureTables.Count > 3)
            {
                // Axle codes 1 to 4 take the first cell of tables 0 to 3 in order. For example, a
                // cell of 35 in table 1 becomes axle 2 at 35 psi. Each cell must convert to Int32.
                var pressures = new List<Pression>
                {
                    new Pression { IdCodeEssieu = "1", PressionPsi = Convert.ToInt32(pressureTables[0].Rows[0][0]), UpdatedDateTime = DateTime.Now, UpdatedBy = WindowsIdentity.GetCurrent().Name, VehiculeId = savedVehicule.Id, TypeEssieuId = 3 },
                    new Pression { IdCodeEssieu = "2", PressionPsi = Convert.ToInt32(pressureTables[1].Rows[0][0]), UpdatedDateTime = DateTime.Now, UpdatedBy = WindowsIdentity.GetCurrent().Name, VehiculeId = savedVehicule.Id, TypeEssieuId = 2 },
                    new Pression { IdCodeEssieu = "3", PressionPsi = Convert.ToInt32(pressureTables[2].Rows[0][0]), UpdatedDateTime = DateTime.Now, UpdatedBy = WindowsIdentity.GetCurrent().Name, VehiculeId = savedVehicule.Id, TypeEssieuId = 3 },
                    new Pression { IdCodeEssieu = "4", PressionPsi = Convert.ToInt32(pressureTables[3].Rows[0][0]), UpdatedDateTime = DateTime.Now, UpdatedBy = WindowsIdentity.GetCurrent().Name, VehiculeId = savedVehicule.Id, TypeEssieuId = 3 }
                };
                _lookupDataService.SavePressures(pressures);
            }

            if (savedVehicule != null)
            {
                // The imported vehicle is added to the list; selecting it opens its detail. When
                // the save returns null, no entry is added and the status text stays.
                Vehicules.Add(new NavigationItemViewModel(savedVehicule.Id, savedVehicule.CodeVehicule + " " + savedVehicule.CodeModel
                    , nameof(VehiculeDetailViewModel), _eventAggregator));
                ConnectionState = string.Empty;
            }
        }
        #endregion Private Members

        private void SAPOnOpenDetailViewExecute(object code_vehicule)
        {
            Work(code_vehicule);
        }
        #endregion



        public async Task LoadAsync()
        {
            // Each call appends one more entry with id 1. Nothing is awaited, so the returned task
            // has already completed.
            Vehicules.Add(new NavigationItemViewModel(1, "Test","VehiculeDetailViewModel", _eventAggregator));
        }

        private void AfterDetailDeleted(AfterDetailDeletedEventArgs args)
        {
            // Only deletions from VehiculeDetailViewModel are handled; other names are ignored.
            switch (args.ViewModelName)
            {
                case nameof(VehiculeDetailViewModel):
                    // SingleOrDefault throws if two entries share an id, so ids in Vehicules must
                    // stay unique.
                    var existingItem = Vehicules.SingleOrDefault(v => v.Id == args.Id);
                    if (existingItem != null)
                        Vehicules.Remove(existingItem);
                    break;
            }
        }

        private void AfterDetailSaved(AfterDetailSavedEventArgs args)
        {
            switch (args.ViewModelName)
            {
                case nameof(VehiculeDetailViewModel):
                    var existingItem = Vehicules.SingleOrDefault(v => v.Id == args.Id);
                    // An unknown id adds a new entry; a known id only renames the existing entry.
                    if (existingItem == null)
                    {
                          Vehicules.Add(new NavigationItemViewModel(args.Id, args.DisplayMember
                            , nameof(VehiculeDetailViewModel), _eventAggregator));
                   
                    }
                    else
                    {                        
                        existingItem.DisplayMember =    args.DisplayMember;
                    }
                    break;
            }
        }

        public ObservableCollection<NavigationItemViewModel> Vehicules { get; }

        public string ConnectionState
        {
            get => _ConnectionState;
            set
            {
                _ConnectionState = value;
                OnPropertyChanged();
            }
        }

        #region Properties

        /// <summary>
        /// Setting a non-null entry publishes OpenDetailViewEvent for that vehicle, even if the
        /// same entry is set again. Setting null only raises the change notification.
        /// </summary>
        public NavigationItemViewModel SelectedVehicule
        {
            get { return _selectedVehicule; }
            set
            {
                _selectedVehicule = value;
                OnPropertyChanged();

                if (_selectedVehicule != null)
                {
                    _eventAggregator
                        .GetEvent<OpenDetailViewEvent>()
                        .Publish(new OpenDetailViewEventArgs
                        {
                            Id = _selectedVehicule.Id,
                            ViewModelName = nameof(VehiculeDetailViewModel)
                        });
                }                       
            }
        }
        #endregion Properties
    }
}
