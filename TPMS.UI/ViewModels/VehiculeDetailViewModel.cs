using Prism.Commands;
using Prism.Events;
using TPMS.Model;
using TPMS.UI.Data.Repositories;
using TPMS.UI.Events;
using TPMS.UI.Wrapper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.ComponentModel;
using TPMS.UI.Data.Lookups;
using TPMS.UI.Views.Services;
using System.Windows;
using TPMS.UI.Helper;
using System.Threading;
using System.Security.Principal;
using System.Windows.Forms;
using TPMS.UI.SapSOAP;
using System.Data;
using rp1210;
using System.Text;

namespace TPMS.UI.ViewModels
{
    /// <summary>
    /// Besides the detail-view contract, the class owns the whole device dialogue. Every request is
    /// built inline as a byte array wrapped in an ISO15765Message addressed to RequestCanId and
    /// sent without blocking, and it is answered only through the driver's shared resultLog.
    /// Long-running work runs on threads created here rather than on the dispatcher, so the bound
    /// properties below are assigned from those threads too.
    /// </summary>
    public class VehiculeDetailViewModel : ViewModelBase, IVehiculeDetailViewModel, IDetailViewModel
    {
        #region Fields
        /// <summary>
        /// Destination identifier placed in every ISO15765Message this class sends. The connection
        /// calls pass their own fixed driverData bytes separately, so changing this value alone
        /// changes where requests go but not how the adapter is opened.
        /// </summary>
        private const uint RequestCanId = 0xF933DA18;
        private IVehiculeRepository _tpmsRepository;
        private ILookupDataService _lookupDataService;
        private IEventAggregator _eventAggregator;
        private IMessageDialogService _messageDialogService;
        private VehiculeWrapper _vehicule;
        private PressionWrapper _pressionFront;
        private PressionWrapper _pressionDrive;
        private PressionWrapper _pressionTag;
        private PressionWrapper _pressionSpare;
        private bool _hasChanges;
        private bool _textEnabled;
        private bool _PushIsEnabled;
        private bool _HasSpareTire;
        /// <summary>
        /// Bound enable flag for the device buttons, stored in _PushIsEnabled. The read flow clears
        /// it while its thread runs and sets it back at the end, or at once when the adapter does
        /// not connect. InitializeVehicule clears it and then sets it again once the screen is
        /// reset.
        /// </summary>
        public bool PushIsEnabled
        {
            get { return this._PushIsEnabled; }
            set
            {
                this._PushIsEnabled = value;
                OnPropertyChanged("PushIsEnabled");
            }
        }
        /// <summary>
        /// Spare-tire checkbox state. InitializeVehicule sets it from the stored pressures, and
        /// ReadSpareTyreID may set it from the unit. AddRemoveSpareTire turns it into
        /// HaveSpareVisible, which is what UpdateSensorsIDVehicule later uses to decide
        /// NbRemplacement.
        /// </summary>
        public bool HasSpareTire
        {
            get { return this._HasSpareTire; }
            set
            {
                this._HasSpareTire = value;
                OnPropertyChanged("HasSpareTire");
            }
        }
        /// <summary>
        /// Edit lock for the ID and pressure fields. It is false after InitializeVehicule and after
        /// UpdateSensorsIDVehicule, and true only after OpenEditArea.
        /// </summary>
        public bool textEnabled
        {
            get { return this._textEnabled; }
            set
            {
                this._textEnabled = value;
                OnPropertyChanged("textEnabled");
            }
        }
        /// <summary>
        /// Selected adapter index, filled by LoadAsync from the vehicle's manufacturer id: 1 gives
        /// 0, 2 gives 1, and anything else gives null.
        /// </summary>
        private int? _AdaptorItem = null;
        private int Id_manufacturier;
        /// <summary>
        /// Polling thread handed back through the out parameter of the driver's connect call. Each
        /// connection replaces it, so it is started only after CANConnected has been checked and is
        /// aborted before CANDisconnect on the same connection.
        /// </summary>
        private Thread DataPoller;
        /// <summary>
        /// Progress value on a 0 to 100 scale. The push steps it through 10, 15, 20 and 25 in
        /// ProgramAxe, then 50, 75, 80, 85, 90 and finally 100. The ERP fetch uses 10, 50, 70 and
        /// 100. A cancelled or refused push sets it back to 0.
        /// </summary>
        private int _SendDataStatus;
        private int _Pressure1;
        private int _Pressure2;
        private int _Pressure3;
        private int _PressureSpare;
        /// <summary>
        /// Battery texts for the eight sensors, set only by the read flow. Each is the reported
        /// level times ten followed by " % ", or " ND" when that product exceeds 100.
        /// </summary>
        private string _Battery1;
        private string _Battery2;
        private string _Battery3;
        private string _Battery4;
        private string _Battery5;
        private string _Battery6;
        private string _Battery7;
        private string _Battery8;
        /// <summary>
        /// Status line shown during device work. Each message picks French when LanguageItem is 1
        /// and English otherwise, and the line is set back to an empty string when a flow ends.
        /// </summary>
        private string _WaitMessage;
        /// <summary>
        /// VIN as typed or read. The read flow fills it from the unit, and the push compares it
        /// with the unit's VIN and, on confirmation, UpdateVIN writes it. This property, not
        /// Vehicule.Vin, is the source for both. It starts empty, as the form's box does, so a push
        /// before any read or typed VIN compares an empty VIN, and UpdateVIN sends nothing.
        /// </summary>
        private string _VehiculeVin = string.Empty;
        private string _TxtSimple;
        private string _TxtSubmit;
        private string _TxtGet;
        private string _TxtSpare;
        private string _Txtpressures;
        private string _TxtSensors;
        private string _TxtSave;
        private string _TxtWithSpareTire;
        private string _TxtUpdate;
        /// <summary>
        /// 0 for English and 1 for French; it is set only by the two language commands.
        /// </summary>
        private int _LanguageItem;
        /// <summary>
        /// Visibility of the dual-tire positions and the spare panel. InitializeVehicule and
        /// OpenUpdate set the tire pair from IsSimpleTire. The read flow then overrides
        /// Tire4Visible from one unit flag and HaveSpareVisible from another.
        /// </summary>
        private Visibility _Tire4Visible;
        private Visibility _Tire5Visible;
        private Visibility _HaveSpareVisible;
        private Visibility _ProgressPush;
        private Visibility _UpdateBtnVisible;
        private string _TirePath;
        /// <summary>
        /// True for a six-tire layout (NbPneu 6). It hides the dual positions. In the push it
        /// replaces the third and sixth ID slots with 0xFFFFFFFF and writes 0 instead of 1 in the
        /// tire position setting.
        /// </summary>
        private bool _IsSimpleTire;
        /// <summary>
        /// Read-flow thread, kept in a field so the thread can abort itself at the end.
        /// GetUpdatePressuresFromSAP and PushDataToVehicule declare locals with the same name, so
        /// their threads are not stored here.
        /// </summary>
        private Thread myNewThread;
        private ICommand mUpdater;
        #endregion

        #region Properties
        public bool IsSimpleTire
        {
            get { return this._IsSimpleTire; }
            set
            {
                this._IsSimpleTire = value;
                OnPropertyChanged("IsSimpleTire");
            }
        }
        public string TirePath
        {
            get { return this._TirePath; }
            set
            {
                this._TirePath = value;
                OnPropertyChanged("TirePath");
            }
        }
        public Visibility UpdateBtnVisible
        {
            get { return this._UpdateBtnVisible; }
            set
            {
                this._UpdateBtnVisible = value;
                OnPropertyChanged("UpdateBtnVisible");
            }
        }
        public Visibility ProgressPush
        {
            get { return this._ProgressPush; }
            set
            {
                this._ProgressPush = value;
                OnPropertyChanged("ProgressPush");
            }
        }
        public Visibility Tire4Visible
        {
            get { return this._Tire4Visible; }
            set
            {
                this._Tire4Visible = value;
                OnPropertyChanged("Tire4Visible");
            }
        }
        public Visibility HaveSpareVisible
        {
            get { return this._HaveSpareVisible; }
            set
            {
                this._HaveSpareVisible = value;
                OnPropertyChanged("HaveSpareVisible");
            }
        }
        public Visibility Tire5Visible
        {
            get { return this._Tire5Visible; }
            set
            {
                this._Tire5Visible = value;
                OnPropertyChanged("Tire5Visible");
            }
        }
        /// <summary>
        /// Axle target pressures in psi, bound to the form. The read flow and the ERP fetch fill
        /// them, and UpdateSensorsIDVehicule overwrites them from the form values. When writing,
        /// ProgramInPlacardPressures converts them to counts of 2 kPa.
        /// </summary>
        public int Pressure1
        {
            get { return this._Pressure1; }
            set
            {
                this._Pressure1 = value;
                OnPropertyChanged("Pressure1");
            }
        }
        public int Pressure2
        {
            get { return this._Pressure2; }
            set
            {
                this._Pressure2 = value;
                OnPropertyChanged("Pressure2");
            }
        }
        public int Pressure3
        {
            get { return this._Pressure3; }
            set
            {
                this._Pressure3 = value;
                OnPropertyChanged("Pressure3");
            }
        }
        /// <summary>
        /// Spare pressure in psi. It is written to the unit only when Vehicule.NbRemplacement is
        /// above zero; otherwise the spare field is sent as FF FF.
        /// </summary>
        public int PressureSpare
        {
            get { return this._PressureSpare; }
            set
            {
                this._PressureSpare = value;
                OnPropertyChanged("PressureSpare");
            }
        }
        public int SendDataStatus
        {
            get { return this._SendDataStatus; }
            set
            {
                this._SendDataStatus = value;
                OnPropertyChanged("SendDataStatus");
            }
        }
        public string VehiculeVin
        {
            get { return _VehiculeVin; }
            set
            {
                _VehiculeVin = value;
                OnPropertyChanged("VehiculeVin");
            }
        }
        public int LanguageItem
        {
            get { return _LanguageItem; }
            set
            {
                _LanguageItem = value;
                OnPropertyChanged("LanguageItem");
            }
        }
        public string TxtUpdate
        {
            get { return _TxtUpdate; }
            set
            {
                _TxtUpdate = value;
                OnPropertyChanged("TxtUpdate");
            }
        }
        public string TxtWithSpareTire
        {
            get { return _TxtWithSpareTire; }
            set
            {
                _TxtWithSpareTire = value;
                OnPropertyChanged("TxtWithSpareTire");
            }
        }
        public string TxtSave
        {
            get { return _TxtSave; }
            set
            {
                _TxtSave = value;
                OnPropertyChanged("TxtSave");
            }
        }
        public string TxtSensors
        {
            get { return _TxtSensors; }
            set
            {
                _TxtSensors = value;
                OnPropertyChanged("TxtSensors");
            }
        }
        public string Txtpressures
        {
            get { return _Txtpressures; }
            set
            {
                _Txtpressures = value;
                OnPropertyChanged("Txtpressures");
            }
        }
        public string TxtSimple
        {
            get { return _TxtSimple; }
            set
            {
                _TxtSimple = value;
                OnPropertyChanged("TxtSimple");
            }
        }
        public string TxtSpare
        {
            get { return _TxtSpare; }
            set
            {
                _TxtSpare = value;
                OnPropertyChanged("TxtSpare");
            }
        }
        public string TxtSubmit
        {
            get { return _TxtSubmit; }
            set
            {
                _TxtSubmit = value;
                OnPropertyChanged("TxtSubmit");
            }
        }
        public string TxtGet
        {
            get { return _TxtGet; }
            set
            {
                _TxtGet = value;
                OnPropertyChanged("TxtGet");
            }
        }
        public string Battery1
        {
            get { return this._Battery1; }
            set
            {
                this._Battery1 = value;
                OnPropertyChanged("Battery1");
            }
        }
        public string Battery2
        {
            get { return this._Battery2; }
            set
            {
                this._Battery2 = value;
                OnPropertyChanged("Battery2");
            }
        }
        public string Battery3
        {
            get { return this._Battery3; }
            set
            {
                this._Battery3 = value;
                OnPropertyChanged("Battery3");
            }
        }
        public string Battery4
        {
            get { return this._Battery4; }
            set
            {
                this._Battery4 = value;
                OnPropertyChanged("Battery4");
            }
        }
        public string Battery5
        {
            get { return this._Battery5; }
            set
            {
                this._Battery5 = value;
                OnPropertyChanged("Battery5");
            }
        }
        public string Battery6
        {
            get { return this._Battery6; }
            set
            {
                this._Battery6 = value;
                OnPropertyChanged("Battery6");
            }
        }
        public string Battery7
        {
            get { return this._Battery7; }
            set
            {
                this._Battery7 = value;
                OnPropertyChanged("Battery7");
            }
        }
        public string Battery8
        {
            get { return this._Battery8; }
            set
            {
                this._Battery8 = value;
                OnPropertyChanged("Battery8");
            }
        }
        public string WaitMessage
        {
            get { return this._WaitMessage; }
            set
            {
                this._WaitMessage = value;
                OnPropertyChanged("WaitMessage");
            }
        }
        public int? AdaptorItem
        {
            get { return _AdaptorItem; }
            set
            {
                _AdaptorItem = value;
                OnPropertyChanged("AdaptorItem");
            }
        }
        /// <summary>
        /// Wrapper around the model vehicle. InitializeVehicule replaces it with a new wrapper, so
        /// references taken on an earlier instance keep pointing at the old one.
        /// </summary>
        public VehiculeWrapper Vehicule
        {
            get { return _vehicule; }
            set
            {
                _vehicule = value;
                OnPropertyChanged("Vehicule");
            }
        }
        public PressionWrapper PressionFront
        {
            get { return _pressionFront; }
            set
            {
                _pressionFront = value;
                OnPropertyChanged("PressionFront");
            }
        }
        public PressionWrapper PressionTag
        {
            get { return _pressionTag; }
            set
            {
                _pressionTag = value;
                OnPropertyChanged("PressionTag");
            }
        }
        public PressionWrapper PressionSpare
        {
            get { return _pressionSpare; }
            set
            {
                _pressionSpare = value;
                OnPropertyChanged("PressionSpare");
            }
        }
        public PressionWrapper PressionDrive
        {
            get { return _pressionDrive; }
            set
            {
                _pressionDrive = value;
                OnPropertyChanged("PressionDrive");
            }
        }

        /// <summary>
        /// Raises change notification only on a real change, and then asks SaveCommand to re-query
        /// OnSaveCanExecute, which reads this flag.
        /// </summary>
        public bool HasChanges
        {
            get { return _hasChanges; }
            set
            {
                if (_hasChanges != value)
                {
                    _hasChanges = value;
                    OnPropertyChanged("HasChanges");
                    ((DelegateCommand)SaveCommand).RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// SaveCommand is enabled by OnSaveCanExecute. DeleteCommand stays disabled because
        /// OnDeleteCanExecute returns false.
        /// </summary>
        public ICommand SaveCommand { get; }
        public ICommand DeleteCommand { get; }
        /// <summary>
        /// Bound collections of wrappers over the model's transfer histories, valves and pressures.
        /// The Initialize methods below rebuild them and hook each wrapper's PropertyChanged into
        /// the change tracking.
        /// </summary>
        public ObservableCollection<TransferHistoryWrapper> TransferHistories { get; }
        public ObservableCollection<ValveWrapper> Valves { get; }
        public ObservableCollection<PressionWrapper> Pressions { get; }
        #endregion

        #region CTOR
        /// <summary>
        /// Only the last ILookupDataService parameter is kept, in _lookupDataService. The French
        /// label texts set below are replaced straight away by ChangeViewText(0), so the screen
        /// starts in English with LanguageItem left at 0.
        /// </summary>
        public VehiculeDetailViewModel(IVehiculeRepository tpmsRepository,
            ILookupDataService ILookupDataService,
            IEventAggregator eventAggregator,
            IMessageDialogService messageDialogService,
            ILookupDataService lookupDataService
            )
        {
            this._tpmsRepository = tpmsRepository;
            this._eventAggregator = eventAggregator;
            this._messageDialogService = messageDialogService;

            SaveCommand = new DelegateCommand(OnSaveExecute, OnSaveCanExecute);
            DeleteCommand = new DelegateCommand(OnDeleteExecute, OnDeleteCanExecute);

            TransferHistories = new ObservableCollection<TransferHistoryWrapper>();
            Valves = new ObservableCollection<ValveWrapper>();
            Pressions = new ObservableCollection<PressionWrapper>();

            // SetupCommand and UpdateCommand take the object array the view passes as parameter.
            // UpdateSensorsIDVehicule reads sensor IDs at indexes 0 to 8, axle pressures at 9 to
            // 11 and the spare pressure at 12. The view must therefore supply elements up to index
            // 11, plus index 12 when a spare is configured.
            SetupCommand = new DelegateCommand<object[]>(PushDataToVehicule);
            UpdateCommand = new DelegateCommand<object[]>(UpdateSensorsIDVehicule);
            TireTypeChange = new DelegateCommand(OpenUpdate);
            OpenUpdateArea = new DelegateCommand(OpenEditArea);
            ReadParametersCommand = new DelegateCommand(ReadDataFromVehicule);
            GetPresuresFromSAP = new DelegateCommand(GetUpdatePressuresFromSAP);
            AddRomoveSpareTireCm = new DelegateCommand(AddRemoveSpareTire);
            WaitMessage = "";
            _lookupDataService = lookupDataService;
            ProgressPush = Visibility.Hidden;
            SetENLanguge = new DelegateCommand(ChangeLanguageEn);
            SetFRLanguge = new DelegateCommand(ChangeLanguageFr);
            TxtSubmit = "Soumettre->ECU";
            TxtGet = "Lire les paramètres de ECU";
            TxtSpare = "Avec pneu de rechange";
            Txtpressures = "Configuration des pressions par axes";
            TxtSensors = "Capteurs";
            TxtSave = "Enregistrer";
            TxtWithSpareTire = "Avec pneu de rechange";
            TxtUpdate = "Mises à jour de donnée";
            ChangeViewText(0);
        }
        #endregion

        #region Metodes
        private void ChangeLanguageEn()
        {
            LanguageItem = 0;
            ChangeViewText(0);
        }
        private void ChangeLanguageFr()
        {
            LanguageItem = 1;
            ChangeViewText(1);
        }
        /// <summary>
        /// Sets every label for the given language: 1 yields French and any other value yields
        /// English.
        /// </summary>
        private void ChangeViewText(int language)
        {
            TxtSimple = language == 1 ? "Pneus simples" : "Single tires";
            TxtSubmit = language == 1 ? "Soumettre->ECU" : "Submit->ECU";
            TxtGet = language == 1 ? "Lire les paramètres de ECU" : "Read parameters from ECU";
            TxtSpare = language == 1 ? "Rechange" : "Spare";
            Txtpressures = language == 1 ? "Configuration des pressions par axes" : "Pressure configuration by axle";
            TxtSensors = language == 1 ? "Capteurs" : "Sensors";
            TxtSave = language == 1 ? "Enregistrer" : "Save";
            TxtWithSpareTire = language == 1 ? "Avec pneu de rechange" : "With spare tire";
            TxtUpdate = language == 1 ? "Mises à jour de donnée" : "Data updates";
        }
        #region Push buttons
        /// <summary>
        /// Runs the ERP fetch on a new foreground thread so the dispatcher stays free; the thread
        /// object is not kept anywhere.
        /// </summary>
        private void GetUpdatePressuresFromSAP()
        {
            Thread myNewThread = new Thread(ThreadGetUpdatePressuresFromSAP);
            myNewThread.Start();
        }
        /// <summary>
        /// Fetches axle pressures for Vehicule.CodeVehicule from the ERP SOAP client, saves them
        /// through the lookup service and copies them into the bound fields. The TPMSTEXT column of
        /// the first row is parsed into a collection of tables. The first cell of each table holds
        /// one pressure, in the order front, drive, tag, spare. A failure of the service or of the
        /// parsing is shown as a message box and hides the progress indicator.
        /// </summary>
        private void ThreadGetUpdatePressuresFromSAP()
        {
            try
            {
                ProgressPush = Visibility.Visible;

                SendDataStatus = 10;
                SapClient sap = new SapClient("SapTPMSSoap");
                System.Data.DataTable dt = sap.getVehicleInfosSAP(Vehicule.CodeVehicule);

                // Only the first returned row is used; an empty result table makes this indexer
                // throw into the catch below.
                DataRow dr = dt.Rows[0];
                DataTableCollection datatable_result = Tools.StringToDataTableCollection(dr["TPMSTEXT"].ToString());
                SendDataStatus = 50;
                // READ PRESSIONS FRONT,DRIVE, TAG, SPARE
                if (Vehicule != null && datatable_result != null)
                {
                    // All four tables are required, and tables 0 to 3 map to axle codes "1" to "4",
                    // the codes InitializeVehiculePressions switches on. With fewer than four tables
                    // nothing is saved or shown, and ProgressPush is left visible.
                    if (datatable_result.Count > 3)
                    {
                        // Convert.ToInt32 accepts a numeric cell or numeric text; anything else
                        // throws into the catch below. Drive gets TypeEssieuId 2, and the other
                        // three get 3.
                        Pression PressionFrontObj = new Pression { IdCodeEssieu = "1", PressionPsi = Convert.ToInt32(datatable_result[0].Rows[0][0]), UpdatedDateTime = DateTime.Now, UpdatedBy = WindowsIdentity.GetCurrent().Name, VehiculeId = Vehicule.Id, TypeEssieuId = 3 };
                        Pression PressionDriveObj = new Pression { IdCodeEssieu = "2", PressionPsi = Convert.ToInt32(datatable_result[1].Rows[0][0]), UpdatedDateTime = DateTime.Now, UpdatedBy = WindowsIdentity.GetCurrent().Name, VehiculeId = Vehicule.Id, TypeEssieuId = 2 };
                        Pression PressionTagObj = new Pression { IdCodeEssieu = "3", PressionPsi = Convert.ToInt32(datatable_result[2].Rows[0][0]), UpdatedDateTime = DateTime.Now, UpdatedBy = WindowsIdentity.GetCurrent().Name, VehiculeId = Vehicule.Id, TypeEssieuId = 3 };
                        Pression PressionSpareObj = new Pression { IdCodeEssieu = "4", PressionPsi = Convert.ToInt32(datatable_result[3].Rows[0][0]), UpdatedDateTime = DateTime.Now, UpdatedBy = WindowsIdentity.GetCurrent().Name, VehiculeId = Vehicule.Id, TypeEssieuId = 3 };
                        List<Pression> lp = new List<Pression>();
                        lp.Add(PressionFrontObj);
                        lp.Add(PressionDriveObj);
                        lp.Add(PressionTagObj);
                        lp.Add(PressionSpareObj);
                        // SAVE DATA FROM SAP TO DBB
                        SendDataStatus = 70;

                        // The pressures are persisted before the bound values change, so if
                        // SavePressures throws, the screen keeps showing the previous values.
                        _lookupDataService.SavePressures(lp);

                        // UPDATE VEHICULE WRAPPER
                        if (Vehicule != null && datatable_result != null)
                        {
                            if (datatable_result.Count > 3)
                            {
                                // The model's Pressions collection is replaced by the new list. The
                                // bound fields take entries 0 to 3, which are front, drive, tag and
                                // spare by the order the list was built above.
                                Vehicule.Pressions = lp;
                                Pressure1 = lp[0].PressionPsi;
                                Pressure2 = lp[1].PressionPsi;
                                Pressure3 = lp[2].PressionPsi;
                                PressureSpare = lp[3].PressionPsi;
                            }
                        }
                        SendDataStatus = 100;

                        ProgressPush = Visibility.Hidden;
                    }
                }
            }
            catch (Exception msgEx)
            {
                ProgressPush = Visibility.Hidden;
                System.Windows.MessageBox.Show(msgEx.Message);
            }
        }
        /// <summary>
        /// Maps the checkbox to the spare panel. HaveSpareVisible is what UpdateSensorsIDVehicule
        /// later reads to set NbRemplacement, so this command is how the checkbox affects what gets
        /// written.
        /// </summary>
        private void AddRemoveSpareTire()
        {
            if (HasSpareTire)
                HaveSpareVisible = Visibility.Visible;
            else
                HaveSpareVisible = Visibility.Hidden;
        }
        /// <summary>
        /// Unlocks the form for editing; UpdateSensorsIDVehicule relocks it and shows the update
        /// button again.
        /// </summary>
        private void OpenEditArea()
        {
            UpdateBtnVisible = Visibility.Hidden;
            textEnabled = true;
        }
        /// <summary>
        /// Applies the tire-type toggle. Single tires hide the fourth and fifth positions and use
        /// BigTire.png; dual tires show them with tire.png. InitializeVehicule makes the same
        /// choice from NbPneu.
        /// </summary>
        private void OpenUpdate()
        {
            if (IsSimpleTire)
            {
                Tire4Visible = Visibility.Hidden;
                Tire5Visible = Visibility.Hidden;
                TirePath = "BigTire.png";
            }
            else
            {
                Tire4Visible = Visibility.Visible;
                Tire5Visible = Visibility.Visible;
                TirePath = "tire.png";
            }
        }
        /// <summary>
        /// Disables the device buttons and starts the read flow on a thread stored in myNewThread,
        /// which that thread aborts when it finishes.
        /// </summary>
        private void ReadDataFromVehicule()
        {
            PushIsEnabled = false;
            myNewThread = new Thread(ThreadGetDataFromVehicule);
            myNewThread.Start();
        }
        /// <summary>
        /// Reads the unit's current setup into the form. Requests are sent one at a time, each
        /// followed by a fixed sleep, and each reply is taken from the log by
        /// GetRWU_ID_LocationFromLog or GetReturnValueFromLog. The sleeps are what keep one reply
        /// from being read in place of the next. On a failed connection the method re-enables the
        /// device buttons and returns before starting the poller.
        /// </summary>
        private void ThreadGetDataFromVehicule()
        {
            #region Open connection
            PushIsEnabled = false;
            // Connection arguments for the adapter. OpenConnection uses the same array and
            // arguments, so both paths open the adapter identically.
            byte[] driverData = new byte[] { 0x01, 0xFF, 0xFF, 0xFF, 0xFF, 0x18, 0xDA, 0xF9, 0x33 };
            rp1210driver CANDriver = new rp1210driver();
            CANDriver.CANConnectVOCOMII(3, "ISO15765:Baud=250000", "VCOMII32", 0, 0, 0, false, driverData, out DataPoller);

            if (!CANDriver.CANConnected)
            {
                System.Windows.MessageBox.Show(Properties.Resources.VOCOM_NO_CONNECTED);
                WaitMessage = "";
                ProgressPush = Visibility.Hidden;
                PushIsEnabled = true;
                return;
            }
            // The poller is marked background so it cannot keep the process alive. It is started
            // here, after the connection check and before the first request is sent.
            DataPoller.IsBackground = true;
            DataPoller.Start();

            byte[] seed;
            // Unlocks the unit before the reads; the seed it returns is not used afterwards in
            // this flow.
            UnlockUnit(CANDriver, out seed);

            PushIsEnabled = false;

            // Get VIN from Vehicule
            string rawResponseVehVIN = GetVINFromVeh(CANDriver);
            // The VIN comes back as ASCII and is trimmed before it is stored and shown.
            Vehicule.Vin = rawResponseVehVIN.Trim();
            VehiculeVin = rawResponseVehVIN.Trim();
            #endregion
            #region Copy Valves from Wrapper to Object
            // Rebuilds the screen from a plain copy of the current vehicle, copying only
            // pressures, valves, NbPneu and NbRemplacement. InitializeVehicule then replaces the
            // Vehicule wrapper and resets visibility, tire type, pressures and HasSpareTire before
            // the unit's values overwrite them below. The VIN stays visible through VehiculeVin.
            Vehicule VehiculeValvesList = new Vehicule();
            VehiculeValvesList.Pressions = Vehicule.Pressions;
            VehiculeValvesList.Valves = Vehicule.Valves;
            VehiculeValvesList.NbPneu = Vehicule.NbPneu;
            VehiculeValvesList.NbRemplacement = Vehicule.NbRemplacement;
            InitializeVehicule(VehiculeValvesList);
            #endregion

            PushIsEnabled = false;
            WaitMessage = LanguageItem == 1 ? "Chargement des données..." : "Loading data..";
            // Read VEHICULE INFORMATION
            ushort uDataLengthRWU_ID_Location = 4;
            // Request layout used by each read here: byte 0 is 3, the number of bytes that follow,
            // and bytes 1 to 3 are the low three bytes of the integer, most significant first.
            // BitConverter.GetBytes returns little-endian bytes, so indexes [2], [1], [0] produce
            // that order; for 0x00ABCDEF it gives AB CD EF.
            byte[] DataRWU_ID_Location = new byte[uDataLengthRWU_ID_Location];
            ISO15765Message msgID_RWU_ID_Location = new ISO15765Message(0x0, 0x01, RequestCanId, uDataLengthRWU_ID_Location, DataRWU_ID_Location);
            DataRWU_ID_Location[0] = BitConverter.GetBytes(3)[0];
            DataRWU_ID_Location[1] = BitConverter.GetBytes(2285063)[2];
            DataRWU_ID_Location[2] = BitConverter.GetBytes(2285063)[1];
            DataRWU_ID_Location[3] = BitConverter.GetBytes(2285063)[0];
            CANDriver.SendData(msgID_RWU_ID_Location, 0, StaticVariables.NON_BLOCKING_IO);
            // Waits one second before taking the log snapshot, so a reply arriving later than that
            // is not seen here.
            System.Threading.Thread.Sleep(1000);
            byte[][] IDtoLOC = CANDriver.resultLog;
            // The 56-byte zero buffer is the fallback. When no frame in the log carries the ID
            // table, every slot reads as 0 and each sensor gets the ID "0".
            byte[] WU_ID_Location_Current = new byte[56];
            WU_ID_Location_Current = GetRWU_ID_LocationFromLog(IDtoLOC, WU_ID_Location_Current);

            // Walks the 56-byte table four bytes per sensor, for at most eight wrappers. The slot
            // at offset 24 is skipped, so sensors 0 to 5 read offsets 0 to 20 and sensors 6 and 7
            // read offsets 28 and 32. This matches the push, which always writes 0xFFFFFFFF into
            // that slot.
            int index = 0;
            // Read Valves from vehicule. Valves is bound to the view, so it is changed on the
            // dispatcher's thread, not on this worker thread.
            System.Windows.Application.Current.Dispatcher.Invoke(() => Valves.Clear());
            foreach (Valve valve in Vehicule.Valves)
            {
                if (Valves.Count < 8)
                {
                    int ww = 0;
                    if (index == 24)
                        index = index + 4;
                    // Reverses the four bytes so that little-endian ToInt32 yields the table's
                    // big-endian value. For example, table bytes 00 00 01 02 become { 02, 01, 00,
                    // 00 }, which reads as ID 258.
                    byte[] buffer4 = new byte[] { WU_ID_Location_Current[index + 3], WU_ID_Location_Current[index + 2], WU_ID_Location_Current[index + 1], WU_ID_Location_Current[index] };
                    // Placeholder IDs from DefaultIDS and the all-ones value -1 are both shown as
                    // an empty field. This is the same state the push fills with a placeholder.
                    if (DefaultIDS.Contains(BitConverter.ToInt32(buffer4, 0).ToString()))
                        valve.NoSerie = string.Empty;
                    else
                        valve.NoSerie = BitConverter.ToInt32(buffer4, 0) != -1 ? BitConverter.ToInt32(buffer4, 0).ToString() : string.Empty;

                    ValveWrapper vw = new ValveWrapper(valve);
                    System.Windows.Application.Current.Dispatcher.Invoke(() => Valves.Add(vw));
                    // Subscribing makes later edits of this sensor feed HasChanges and the save
                    // command.
                    vw.PropertyChanged += ValveWrapper_PropertyChanged;
                    index = index + 4;
                }
            }
            // Read PR TIRE
            ushort uDataLengthRWU_PR_INFLATION_WARN = 4;
            // Two-byte reply whose second byte alone matters: 1 shows the fourth position and
            // anything else hides it. Tire5Visible keeps whatever InitializeVehicule gave it.
            byte[] DataRWU_PR_INFLATION_WARN = new byte[uDataLengthRWU_PR_INFLATION_WARN];
            ISO15765Message msgID_RWU_PR_INFLATION_WARN = new ISO15765Message(0x0, 0x01, RequestCanId, uDataLengthRWU_PR_INFLATION_WARN, DataRWU_PR_INFLATION_WARN);
            DataRWU_PR_INFLATION_WARN[0] = BitConverter.GetBytes(3)[0];
            DataRWU_PR_INFLATION_WARN[1] = BitConverter.GetBytes(2285058)[2];
            DataRWU_PR_INFLATION_WARN[2] = BitConverter.GetBytes(2285058)[1];
            DataRWU_PR_INFLATION_WARN[3] = BitConverter.GetBytes(2285058)[0];
            CANDriver.SendData(msgID_RWU_PR_INFLATION_WARN, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(1000);
            byte[][] INFLATION_WARN = CANDriver.resultLog;
            byte[] INFLATION_WARN_Current = new byte[2];
            INFLATION_WARN_Current = GetReturnValueFromLog(INFLATION_WARN, INFLATION_WARN_Current);
            Tire4Visible = INFLATION_WARN_Current[1] == 1 ? Visibility.Visible : Visibility.Hidden;
            #region Read Spare Tyre ID
            // Adds the ninth, spare wrapper when the vehicle has one, reusing the request length
            // of 4 passed in.
            ReadSpareTyreID(CANDriver, uDataLengthRWU_ID_Location);
            #endregion
            #region Read Placard Values
            // ReadPlacardvalues only sends the request and waits. The reply is pulled from the log
            // here into a 10-byte buffer that is also used further down for the spare.
            ReadPlacardvalues(CANDriver);
            byte[] placardValues;
            byte[] placardDefault = new byte[10];
            byte[][] resultLogPLAC_Front = CANDriver.resultLog;
            placardValues = GetReturnValueFromLog(resultLogPLAC_Front, placardDefault);
            // Each axle value is two reply bytes combined by Tools.CombineByte, multiplied by 2 to
            // get kPa, divided by 6.894757293168361 kPa per psi, and rounded. A raw 345 gives 690
            // kPa, about 100.07 psi, so 100. Reply bytes 6 and 7 are not used, and bytes 8 and 9
            // hold the spare.
            Pressure1 = Convert.ToInt32(Math.Round(Tools.CombineByte(placardValues[0], placardValues[1]) * 2 / 6.894757293168361));
            Pressure2 = Convert.ToInt32(Math.Round(Tools.CombineByte(placardValues[2], placardValues[3]) * 2 / 6.894757293168361));
            Pressure3 = Convert.ToInt32(Math.Round(Tools.CombineByte(placardValues[4], placardValues[5]) * 2 / 6.894757293168361));
            #endregion

            #region Read if spare tire pressure is displayed
            // Read SPARE TIRE pressure
            ushort uDataLengthRWU_PR_INFLATION_WARN_SPARE = 4;
            // Two-byte flag whose first byte decides the spare panel: 1 shows it and anything else
            // hides it.
            byte[] DataRWU_PR_INFLATION_WARN_SPARE = new byte[uDataLengthRWU_PR_INFLATION_WARN_SPARE];
            ISO15765Message msgID_RWU_PR_INFLATION_WARN_SPARE = new ISO15765Message(0x0, 0x01, RequestCanId, uDataLengthRWU_PR_INFLATION_WARN_SPARE, DataRWU_PR_INFLATION_WARN_SPARE);
            DataRWU_PR_INFLATION_WARN_SPARE[0] = BitConverter.GetBytes(3)[0];
            DataRWU_PR_INFLATION_WARN_SPARE[1] = BitConverter.GetBytes(2285065)[2];
            DataRWU_PR_INFLATION_WARN_SPARE[2] = BitConverter.GetBytes(2285065)[1];
            DataRWU_PR_INFLATION_WARN_SPARE[3] = BitConverter.GetBytes(2285065)[0];
            CANDriver.SendData(msgID_RWU_PR_INFLATION_WARN_SPARE, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(1000);
            byte[][] INFLATION_WARN_SPARE = CANDriver.resultLog;
            byte[] INFLATION_WARN_SPARE_Current = new byte[2];
            INFLATION_WARN_SPARE_Current = GetReturnValueFromLog(INFLATION_WARN_SPARE, INFLATION_WARN_SPARE_Current);
            HaveSpareVisible = INFLATION_WARN_SPARE_Current[0] == 1 ? Visibility.Visible : Visibility.Hidden;
            #endregion

            // The spare pressure comes from bytes 8 and 9 of the placard reply read earlier,
            // converted the same way as the axles. It is updated only when the spare panel is
            // shown; otherwise PressureSpare keeps its earlier value.
            if (HaveSpareVisible == Visibility.Visible)
            {
                PressureSpare = Convert.ToInt32(Math.Round(Tools.CombineByte(placardValues[8], placardValues[9]) * 2 / 6.894757293168361));
            }
            #region Read Battery Level
            // Read battery level
            WaitMessage = LanguageItem == 1 ? "Chargement des données..." : "Loading data..";
            byte[][] resultLogBA_2121 = CANDriver.resultLog;
            // The eight battery requests share one message and one payload array, and only bytes 1
            // to 3 change between sends. Each send waits 500 ms. The integers run consecutively,
            // except that one value is skipped before the seventh request.
            ushort uDataLengthRWU_battery_value = 4;
            byte[] bba_value = new byte[2];
            byte[] DataRWU_battery_value = new byte[uDataLengthRWU_battery_value];
            ISO15765Message msgID_RWU_battery_value = new ISO15765Message(0x0, 0x01, RequestCanId, uDataLengthRWU_battery_value, DataRWU_battery_value);
            DataRWU_battery_value[0] = BitConverter.GetBytes(3)[0];
            DataRWU_battery_value[1] = BitConverter.GetBytes(2270470)[2];
            DataRWU_battery_value[2] = BitConverter.GetBytes(2270470)[1];
            DataRWU_battery_value[3] = BitConverter.GetBytes(2270470)[0];
            CANDriver.SendData(msgID_RWU_battery_value, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(500);
            resultLogBA_2121 = CANDriver.resultLog;
            // If no battery frame matched, GetReturnValueFromLog hands back bba_value unchanged,
            // so this sensor repeats the previous sensor's reading. Byte 1 times 10 is the
            // percentage: 7 gives "70 % ", while 11 gives 110 and " ND".
            bba_value = GetReturnValueFromLog(resultLogBA_2121, bba_value);
            Battery1 = bba_value[1] * 10 > 100 ? " ND" : (bba_value[1] * 10).ToString() + " % ";

            WaitMessage = LanguageItem == 1 ? "Chargement des données..." : "Loading data..";
            DataRWU_battery_value[0] = BitConverter.GetBytes(3)[0];
            DataRWU_battery_value[1] = BitConverter.GetBytes(2270471)[2];
            DataRWU_battery_value[2] = BitConverter.GetBytes(2270471)[1];
            DataRWU_battery_value[3] = BitConverter.GetBytes(2270471)[0];
            CANDriver.SendData(msgID_RWU_battery_value, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(500);
            resultLogBA_2121 = CANDriver.resultLog;
            bba_value = GetReturnValueFromLog(resultLogBA_2121, bba_value);
            Battery2 = bba_value[1] * 10 > 100 ? " ND" : (bba_value[1] * 10).ToString() + " % ";

            WaitMessage = LanguageItem == 1 ? "Chargement des données..." : "Loading data..";
            DataRWU_battery_value[0] = BitConverter.GetBytes(3)[0];
            DataRWU_battery_value[1] = BitConverter.GetBytes(2270472)[2];
            DataRWU_battery_value[2] = BitConverter.GetBytes(2270472)[1];
            DataRWU_battery_value[3] = BitConverter.GetBytes(2270472)[0];
            CANDriver.SendData(msgID_RWU_battery_value, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(500);
            resultLogBA_2121 = CANDriver.resultLog;
            bba_value = GetReturnValueFromLog(resultLogBA_2121, bba_value);
            Battery3 = bba_value[1] * 10 > 100 ? " ND " : (bba_value[1] * 10).ToString() + " % ";

            WaitMessage = LanguageItem == 1 ? "Chargement des données..." : "Loading data..";
            DataRWU_battery_value[0] = BitConverter.GetBytes(3)[0];
            DataRWU_battery_value[1] = BitConverter.GetBytes(2270473)[2];
            DataRWU_battery_value[2] = BitConverter.GetBytes(2270473)[1];
            DataRWU_battery_value[3] = BitConverter.GetBytes(2270473)[0];
            CANDriver.SendData(msgID_RWU_battery_value, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(500);
            resultLogBA_2121 = CANDriver.resultLog;
            bba_value = GetReturnValueFromLog(resultLogBA_2121, bba_value);
            Battery4 = bba_value[1] * 10 > 100 ? " ND " : (bba_value[1] * 10).ToString() + " % ";

            WaitMessage = LanguageItem == 1 ? "Chargement des données..." : "Loading data..";
            DataRWU_battery_value[0] = BitConverter.GetBytes(3)[0];
            DataRWU_battery_value[1] = BitConverter.GetBytes(2270474)[2];
            DataRWU_battery_value[2] = BitConverter.GetBytes(2270474)[1];
            DataRWU_battery_value[3] = BitConverter.GetBytes(2270474)[0];
            CANDriver.SendData(msgID_RWU_battery_value, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(500);
            resultLogBA_2121 = CANDriver.resultLog;
            bba_value = GetReturnValueFromLog(resultLogBA_2121, bba_value);
            Battery5 = bba_value[1] * 10 > 100 ? " ND " : (bba_value[1] * 10).ToString() + " % ";

            WaitMessage = LanguageItem == 1 ? "Chargement des données..." : "Loading data..";
            DataRWU_battery_value[0] = BitConverter.GetBytes(3)[0];
            DataRWU_battery_value[1] = BitConverter.GetBytes(2270475)[2];
            DataRWU_battery_value[2] = BitConverter.GetBytes(2270475)[1];
            DataRWU_battery_value[3] = BitConverter.GetBytes(2270475)[0];
            CANDriver.SendData(msgID_RWU_battery_value, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(500);
            resultLogBA_2121 = CANDriver.resultLog;
            bba_value = GetReturnValueFromLog(resultLogBA_2121, bba_value);
            Battery6 = bba_value[1] * 10 > 100 ? " ND " : (bba_value[1] * 10).ToString() + " % ";

            WaitMessage = LanguageItem == 1 ? "Chargement des données..." : "Loading data..";
            DataRWU_battery_value[0] = BitConverter.GetBytes(3)[0];
            DataRWU_battery_value[1] = BitConverter.GetBytes(2270477)[2];
            DataRWU_battery_value[2] = BitConverter.GetBytes(2270477)[1];
            DataRWU_battery_value[3] = BitConverter.GetBytes(2270477)[0];
            CANDriver.SendData(msgID_RWU_battery_value, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(500);
            resultLogBA_2121 = CANDriver.resultLog;
            bba_value = GetReturnValueFromLog(resultLogBA_2121, bba_value);
            Battery7 = bba_value[1] * 10 > 100 ? " ND " : (bba_value[1] * 10).ToString() + " % ";

            WaitMessage = LanguageItem == 1 ? "Chargement des données..." : "Loading data..";
            DataRWU_battery_value[0] = BitConverter.GetBytes(3)[0];
            DataRWU_battery_value[1] = BitConverter.GetBytes(2270478)[2];
            DataRWU_battery_value[2] = BitConverter.GetBytes(2270478)[1];
            DataRWU_battery_value[3] = BitConverter.GetBytes(2270478)[0];
            CANDriver.SendData(msgID_RWU_battery_value, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(500);
            resultLogBA_2121 = CANDriver.resultLog;
            bba_value = GetReturnValueFromLog(resultLogBA_2121, bba_value);
            Battery8 = bba_value[1] * 10 > 100 ? " ND " : (bba_value[1] * 10).ToString() + " % ";
            #endregion

            // Stops the poller before disconnecting, re-enables the buttons and clears the status.
            // Aborting myNewThread, which is the current thread, raises ThreadAbortException and
            // ends the method here.
            DataPoller.Abort();
            CANDriver.CANDisconnect();
            PushIsEnabled = true;
            WaitMessage = "";
            // Destroy this thread
            myNewThread.Abort();


        }
        /// <summary>
        /// Reads the spare sensor's ID only when the wrapper holds exactly nine valves and the
        /// vehicle has a spare. It then appends the spare's wrapper to Valves after the eight added
        /// by the caller. GetReturnValueFromLog returns the four ID bytes in reverse frame order,
        /// so ToInt32 gives the ID; a placeholder becomes empty, and any other value is stored as
        /// text.
        /// </summary>
        private void ReadSpareTyreID(rp1210driver CANDriver, ushort pDataLengthReadID)
        {
            if (Vehicule.Valves.Count == 9 && Vehicule.NbRemplacement > 0)
            {
                ushort pDataLength_spare_ID_setup_status = 4;
                byte[] pData_spare_ID_setup_status = new byte[pDataLengthReadID];
                ISO15765Message pMsgRequest_spare_ID_setup_status = new ISO15765Message(0x0, 0x01, RequestCanId, pDataLength_spare_ID_setup_status, pData_spare_ID_setup_status);
                pData_spare_ID_setup_status[0] = BitConverter.GetBytes(3)[0];
                pData_spare_ID_setup_status[1] = BitConverter.GetBytes(2285066)[2];
                pData_spare_ID_setup_status[2] = BitConverter.GetBytes(2285066)[1];
                pData_spare_ID_setup_status[3] = BitConverter.GetBytes(2285066)[0];
                CANDriver.SendData(pMsgRequest_spare_ID_setup_status, 0, StaticVariables.NON_BLOCKING_IO);
                System.Threading.Thread.Sleep(1000);
                byte[][] resultLogSpareID = CANDriver.resultLog;
                byte[] spare_ID_setup_status_Current = new byte[4];
                spare_ID_setup_status_Current = GetReturnValueFromLog(resultLogSpareID, spare_ID_setup_status_Current);
                if (DefaultIDS.Contains(BitConverter.ToInt32(spare_ID_setup_status_Current, 0).ToString()))
                    Vehicule.Valves.ToList()[8].NoSerie = string.Empty;
                else
                {
                    // An all-ones reply is stored as "-1" and leaves HasSpareTire unchanged.
                    // Writing "-1" back through Convert.ToInt64 and the byte masks reproduces FF
                    // FF FF FF.
                    Vehicule.Valves.ToList()[8].NoSerie = BitConverter.ToInt32(spare_ID_setup_status_Current, 0).ToString();
                    if (BitConverter.ToUInt32(spare_ID_setup_status_Current, 0) != 0xFFFFFFFF)
                        HasSpareTire = true;
                }
                System.Windows.Application.Current.Dispatcher.Invoke(() => Valves.Add(new ValveWrapper(Vehicule.Valves.ToList()[8])));
            }
        }
        /// <summary>
        /// Extracts the 56-byte sensor table from the log. For each non-null frame whose hex text
        /// contains 62-DE-07, it copies the bytes at offsets 3 through 0x3a (58) after the
        /// signature into a new array. The last matching frame wins, and with no match the caller's
        /// buffer comes back unchanged. Each non-null frame must hold at least 19 bytes, because
        /// frameDATA indexes up to frame[18].
        /// </summary>
        private byte[] GetRWU_ID_LocationFromLog(byte[][] resultLog, byte[] WU_ID_Location_Current)
        {
            if (resultLog.Any())
            {
                foreach (byte[] frame in resultLog)
                {
                    if (frame != null)
                    {
                        byte[] frameDATA = new byte[] { frame[8], frame[9], frame[10], frame[11], frame[12], frame[13], frame[14], frame[15], frame[16], frame[17], frame[18] };
                        string frameAsString = BitConverter.ToString(frame);
                        if (frameAsString.Contains("62-DE-07"))
                        {
                            byte[] pattern = new byte[] { 0x62, 0xDE, 0x07 };
                            List<int> ls = Tools.IndexOfSequence(frame, pattern, 0);
                            int iei = 0;
                            WU_ID_Location_Current = new byte[56];
                            for (int i = 3; i <= 0x3a; i++)
                            {
                                WU_ID_Location_Current[iei] = frame[ls[0] + i];
                                iei++;
                            }
                        }
                    }
                }
            }
            return WU_ID_Location_Current;
        }
        /// <summary>
        /// Cursor into DefaultIDS, reset to 0 before the ID table is built and advanced each time
        /// an empty sensor slot takes a placeholder. SpareTyreIDconfiguration continues from the
        /// same cursor, so the spare gets the next unused placeholder. A seventh empty slot indexes
        /// past the six entries and throws.
        /// </summary>
        private int indexDefaultID;
        /// <summary>
        /// Placeholder sensor IDs, kept as decimal strings. The read path shows them as empty
        /// fields, and the push writes them, in this order, into slots left empty.
        /// </summary>
        private string[] DefaultIDS = new string[] { "1531034176", "1531033930", "1531034211", "1531033763", "1531033830", "1531033852" };
        /// <summary>
        /// Shows the progress indicator at once, then runs the whole write sequence on a new thread
        /// with the view's parameter array.
        /// </summary>
        private void PushDataToVehicule(object[] ids)
        {
            ProgressPush = Visibility.Visible;
            Thread myNewThread = new Thread(() => ThreadPushDataToVehicule(ids));
            myNewThread.Start();
        }
        /// <summary>
        /// Write sequence, in this order: copy the form values into the model, connect and unlock,
        /// compare VINs, program the axle layout, send the 60-byte sensor table, set the spare
        /// flag, send the spare ID, then the pressures. Any exception reaching the outer catch stops
        /// the poller and closes the connection if one was opened, resets the progress and is shown
        /// as a message box.
        /// </summary>
        private void ThreadPushDataToVehicule(object[] ids)
        {
            rp1210driver CANDriver = null;
            try
            {
                // Runs first, so everything written below comes from Vehicule and the Pressure
                // properties as the form holds them.
                UpdateSensorsIDVehicule(ids);
                byte[] seed;
                // OpenConnection does not start DataPoller; it is started only after the connection
                // check.
                CANDriver = OpenConnection();
                if (!CANDriver.CANConnected)
                {
                    rp1210driver.IsOn = false;
                    System.Windows.MessageBox.Show(Properties.Resources.VOCOM_NO_CONNECTED);
                    WaitMessage = "";
                    ProgressPush = Visibility.Hidden;
                    return;
                }
                DataPoller.Start();
                UnlockUnit(CANDriver, out seed);
                string rawResponseVehVIN = GetVINFromVeh(CANDriver);

                // Vehicule.Vin is overwritten with the form's VIN before the comparison, and both
                // sides are trimmed.
                Vehicule.Vin = VehiculeVin;
                if (Vehicule.Vin.Trim() != rawResponseVehVIN.Trim())
                {
                    // Because the first connection is closed before the dialog, the Yes branch
                    // opens a new connection, resets its index, starts a new poller and unlocks
                    // again before UpdateVIN.
                    DataPoller.Abort();
                    CANDriver.CANDisconnect();
                    DialogResult dialogResult = System.Windows.Forms.MessageBox.Show((LanguageItem == 1 ? Properties.Resources.VINValidationMessage : Properties.Resources.VINValidationMessageEN) + rawResponseVehVIN, Properties.Resources.Alert, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    if (dialogResult == DialogResult.Yes)
                    {
                        CANDriver = OpenConnection();
                        if (!CANDriver.CANConnected)
                        {
                            System.Windows.MessageBox.Show(Properties.Resources.VOCOM_NO_CONNECTED);
                            WaitMessage = "";
                            ProgressPush = Visibility.Hidden;

                            return;
                        }
                        CANDriver.index = 0;
                        DataPoller.IsBackground = true;
                        DataPoller.Start();

                        UnlockUnit(CANDriver, out seed);

                        UpdateVIN(CANDriver);
                    }
                    else
                    {
                        // Declining leaves the unit untouched: progress is reset and nothing below
                        // runs.
                        WaitMessage = "";
                        SendDataStatus = 0;
                        ProgressPush = Visibility.Hidden;
                        return;
                    }
                }
                // The axle layout goes first. ProgramAxe moves progress from 10 to 25 and waits a
                // second after its last write.
                ProgramAxe(CANDriver);

                SendDataStatus = 50;
                // The table payload is 0x3C = 60 bytes: byte 0 is 0x3B = 59, the count that
                // follows, and bytes 1 to 3 are the command integer, most significant first.
                // Fourteen 4-byte slots follow from offset 4. They hold sensors 0 to 5, a fixed
                // 0xFFFFFFFF, sensors 6 and 7, and then five more 0xFFFFFFFF. In single-tire mode,
                // the slots for sensors 2 and 5 are also 0xFFFFFFFF.
                uint defaultID = 0xFFFFFFFF;
                ushort pLength = 0x3C;
                byte[] DevConfig_1 = new byte[pLength];
                // Unlike the other requests, this message is built with 0x14 as its first argument
                // and sent with SendBigData.
                ISO15765Message pLCV_RC_Config = new ISO15765Message(0x14, 0x01, RequestCanId, pLength, DevConfig_1);
                DevConfig_1[0] = 0x3B;
                DevConfig_1[1] = BitConverter.GetBytes(3071495)[2];
                DevConfig_1[2] = BitConverter.GetBytes(3071495)[1];
                DevConfig_1[3] = BitConverter.GetBytes(3071495)[0];

                indexDefaultID = 0;
                try
                {
                    // Each slot is the NoSerie string parsed with Convert.ToInt64 and written as
                    // its low four bytes, most significant first; "258" becomes 00 00 01 02. An
                    // empty string takes DefaultIDS[indexDefaultID] instead and advances the
                    // cursor. Text that is not a number throws and lands in the catch below.
                    if (Vehicule.Valves.ToList()[0].NoSerie == string.Empty)
                    {
                        DevConfig_1[4] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 24) & 0xFF);
                        DevConfig_1[5] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 16) & 0xFF);
                        DevConfig_1[6] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 8) & 0xFF);
                        DevConfig_1[7] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID])) & 0xFF);
                        indexDefaultID++;
                    }
                    else
                    {
                        DevConfig_1[4] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[0].NoSerie) >> 24) & 0xFF);
                        DevConfig_1[5] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[0].NoSerie) >> 16) & 0xFF);
                        DevConfig_1[6] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[0].NoSerie) >> 8) & 0xFF);
                        DevConfig_1[7] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[0].NoSerie)) & 0xFF);
                    }
                    if (Vehicule.Valves.ToList()[1].NoSerie == string.Empty)
                    {
                        DevConfig_1[8] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 24) & 0xFF);
                        DevConfig_1[9] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 16) & 0xFF);
                        DevConfig_1[10] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 8) & 0xFF);
                        DevConfig_1[11] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID])) & 0xFF);
                        indexDefaultID++;
                    }
                    else
                    {
                        DevConfig_1[8] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[1].NoSerie) >> 24) & 0xFF);
                        DevConfig_1[9] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[1].NoSerie) >> 16) & 0xFF);
                        DevConfig_1[10] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[1].NoSerie) >> 8) & 0xFF);
                        DevConfig_1[11] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[1].NoSerie)) & 0xFF);
                    }
                    // Single tires: the third slot is forced to 0xFFFFFFFF, whatever
                    // UpdateSensorsIDVehicule stored in valve 2.
                    if (IsSimpleTire)
                    {
                        DevConfig_1[12] = (byte)((defaultID >> 24) & 0xFF);
                        DevConfig_1[13] = (byte)((defaultID >> 16) & 0xFF);
                        DevConfig_1[14] = (byte)((defaultID >> 8) & 0xFF);
                        DevConfig_1[15] = (byte)((defaultID) & 0xFF);

                    }
                    else
                    {
                        if (Vehicule.Valves.ToList()[2].NoSerie == string.Empty)
                        {
                            DevConfig_1[12] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 24) & 0xFF);
                            DevConfig_1[13] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 16) & 0xFF);
                            DevConfig_1[14] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 8) & 0xFF);
                            DevConfig_1[15] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID])) & 0xFF);
                            indexDefaultID++;
                        }
                        else
                        {
                            DevConfig_1[12] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[2].NoSerie) >> 24) & 0xFF);
                            DevConfig_1[13] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[2].NoSerie) >> 16) & 0xFF);
                            DevConfig_1[14] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[2].NoSerie) >> 8) & 0xFF);
                            DevConfig_1[15] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[2].NoSerie)) & 0xFF);

                        }
                    }
                    if (Vehicule.Valves.ToList()[3].NoSerie == string.Empty)
                    {
                        DevConfig_1[16] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 24) & 0xFF);
                        DevConfig_1[17] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 16) & 0xFF);
                        DevConfig_1[18] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 8) & 0xFF);
                        DevConfig_1[19] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID])) & 0xFF);
                        indexDefaultID++;
                    }
                    else
                    {
                        DevConfig_1[16] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[3].NoSerie) >> 24) & 0xFF);
                        DevConfig_1[17] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[3].NoSerie) >> 16) & 0xFF);
                        DevConfig_1[18] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[3].NoSerie) >> 8) & 0xFF);
                        DevConfig_1[19] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[3].NoSerie)) & 0xFF);
                    }
                    if (Vehicule.Valves.ToList()[4].NoSerie == string.Empty)
                    {
                        DevConfig_1[20] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 24) & 0xFF);
                        DevConfig_1[21] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 16) & 0xFF);
                        DevConfig_1[22] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 8) & 0xFF);
                        DevConfig_1[23] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID])) & 0xFF);
                        indexDefaultID++;
                    }
                    else
                    {
                        DevConfig_1[20] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[4].NoSerie) >> 24) & 0xFF);
                        DevConfig_1[21] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[4].NoSerie) >> 16) & 0xFF);
                        DevConfig_1[22] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[4].NoSerie) >> 8) & 0xFF);
                        DevConfig_1[23] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[4].NoSerie)) & 0xFF);
                    }
                    // The same single-tire rule applies to the sixth slot and valve 5.
                    if (IsSimpleTire)
                    {
                        DevConfig_1[24] = (byte)((defaultID >> 24) & 0xFF);
                        DevConfig_1[25] = (byte)((defaultID >> 16) & 0xFF);
                        DevConfig_1[26] = (byte)((defaultID >> 8) & 0xFF);
                        DevConfig_1[27] = (byte)((defaultID) & 0xFF);
                    }
                    else
                    {
                        if (Vehicule.Valves.ToList()[5].NoSerie == string.Empty)
                        {
                            DevConfig_1[24] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 24) & 0xFF);
                            DevConfig_1[25] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 16) & 0xFF);
                            DevConfig_1[26] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 8) & 0xFF);
                            DevConfig_1[27] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID])) & 0xFF);
                            indexDefaultID++;
                        }
                        else
                        {
                            DevConfig_1[24] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[5].NoSerie) >> 24) & 0xFF);
                            DevConfig_1[25] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[5].NoSerie) >> 16) & 0xFF);
                            DevConfig_1[26] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[5].NoSerie) >> 8) & 0xFF);
                            DevConfig_1[27] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[5].NoSerie)) & 0xFF);

                        }
                    }
                    // This slot is always 0xFFFFFFFF; the read loop skips the same offset.
                    DevConfig_1[28] = (byte)((defaultID >> 24) & 0xFF);
                    DevConfig_1[29] = (byte)((defaultID >> 16) & 0xFF);
                    DevConfig_1[30] = (byte)((defaultID >> 8) & 0xFF);
                    DevConfig_1[31] = (byte)((defaultID) & 0xFF);

                    if (Vehicule.Valves.ToList()[6].NoSerie == string.Empty)
                    {
                        DevConfig_1[32] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 24) & 0xFF);
                        DevConfig_1[33] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 16) & 0xFF);
                        DevConfig_1[34] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 8) & 0xFF);
                        DevConfig_1[35] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID])) & 0xFF);
                        indexDefaultID++;
                    }
                    else
                    {
                        DevConfig_1[32] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[6].NoSerie) >> 24) & 0xFF);
                        DevConfig_1[33] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[6].NoSerie) >> 16) & 0xFF);
                        DevConfig_1[34] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[6].NoSerie) >> 8) & 0xFF);
                        DevConfig_1[35] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[6].NoSerie)) & 0xFF);
                    }
                    if (Vehicule.Valves.ToList()[7].NoSerie == string.Empty)
                    {
                        DevConfig_1[36] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 24) & 0xFF);
                        DevConfig_1[37] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 16) & 0xFF);
                        DevConfig_1[38] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 8) & 0xFF);
                        DevConfig_1[39] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID])) & 0xFF);
                        indexDefaultID++;
                    }
                    else
                    {
                        DevConfig_1[36] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[7].NoSerie) >> 24) & 0xFF);
                        DevConfig_1[37] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[7].NoSerie) >> 16) & 0xFF);
                        DevConfig_1[38] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[7].NoSerie) >> 8) & 0xFF);
                        DevConfig_1[39] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[7].NoSerie)) & 0xFF);
                    }

                    // The last five slots are always sent as 0xFFFFFFFF.
                    DevConfig_1[40] = (byte)((defaultID >> 24) & 0xFF);
                    DevConfig_1[41] = (byte)((defaultID >> 16) & 0xFF);
                    DevConfig_1[42] = (byte)((defaultID >> 8) & 0xFF);
                    DevConfig_1[43] = (byte)((defaultID) & 0xFF);

                    DevConfig_1[44] = (byte)((defaultID >> 24) & 0xFF);
                    DevConfig_1[45] = (byte)((defaultID >> 16) & 0xFF);
                    DevConfig_1[46] = (byte)((defaultID >> 8) & 0xFF);
                    DevConfig_1[47] = (byte)((defaultID) & 0xFF);

                    DevConfig_1[48] = (byte)((defaultID >> 24) & 0xFF);
                    DevConfig_1[49] = (byte)((defaultID >> 16) & 0xFF);
                    DevConfig_1[50] = (byte)((defaultID >> 8) & 0xFF);
                    DevConfig_1[51] = (byte)((defaultID) & 0xFF);

                    DevConfig_1[52] = (byte)((defaultID >> 24) & 0xFF);
                    DevConfig_1[53] = (byte)((defaultID >> 16) & 0xFF);
                    DevConfig_1[54] = (byte)((defaultID >> 8) & 0xFF);
                    DevConfig_1[55] = (byte)((defaultID) & 0xFF);

                    DevConfig_1[56] = (byte)((defaultID >> 24) & 0xFF);
                    DevConfig_1[57] = (byte)((defaultID >> 16) & 0xFF);
                    DevConfig_1[58] = (byte)((defaultID >> 8) & 0xFF);
                    DevConfig_1[59] = (byte)((defaultID) & 0xFF);

                }
                catch (Exception)
                {
                    // Any parse or placeholder-index failure while filling the table shows this
                    // message, closes the connection and abandons the push before anything else is
                    // written.
                    System.Windows.MessageBox.Show("Données saisies invalides!");
                    WaitMessage = "";
                    SendDataStatus = 0;
                    ProgressPush = Visibility.Hidden;
                    DataPoller.Abort();
                    CANDriver.CANDisconnect();
                    return;
                }
                WaitMessage = LanguageItem == 1 ? "Configuration des axes" : "Axis configuration";
                // Waits two seconds, then expects the 01 01 01 01 marker that
                // GetReturnValueFromLog returns for a frame containing 6E-DE-07. Any other value
                // only warns the operator, and the sequence still continues with the spare
                // settings.
                CANDriver.SendBigData(pLCV_RC_Config, 0, StaticVariables.NON_BLOCKING_IO);
                System.Threading.Thread.Sleep(2000);
                byte[] configDefault = new byte[4];
                byte[] configReply = GetReturnValueFromLog(CANDriver.resultLog, configDefault);
                if (BitConverter.ToInt32(configReply, 0) != 0x01010101)
                {
                    System.Windows.MessageBox.Show("La vérification du transfert des ID a échouée. Veuillez lire les données de véhicule pour vérifier son exactitude!");
                }
                // SpareTyreconfiguration repeats UnlockUnit before writing the flag. The
                // spare ID then follows, using the same placeholder cursor.
                SpareTyreconfiguration(CANDriver, out seed, Vehicule.NbRemplacement);

                SpareTyreIDconfiguration(CANDriver, defaultID);

                WaitMessage = LanguageItem == 1 ? "Programation de pressions" : "Programming of pressures";
                // Pressures are written last, with the status text set just before.
                ProgramInPlacardPressures(CANDriver);
                Thread.Sleep(1000);
                SendDataStatus = 100;
                WaitMessage = "";
                ProgressPush = Visibility.Hidden;
                // After disconnecting, the success message stays for one second and is then
                // cleared.
                DataPoller.Abort();
                CANDriver.CANDisconnect();
                WaitMessage = LanguageItem == 1 ? "Opération terminée ✔" : "Operation completed ✔";
                Thread.Sleep(1000);
                WaitMessage = "";
            }
            catch (Exception msgEx)
            {
                if (CANDriver != null)
                {
                    DataPoller.Abort();
                    CANDriver.CANDisconnect();
                }
                WaitMessage = "";
                SendDataStatus = 0;
                ProgressPush = Visibility.Hidden;
                System.Windows.MessageBox.Show(msgEx.Message);
            }
        }


        #region REMOTE SCANER
        /// <summary>
        /// Opens the adapter with the same fixed arguments as the read flow, resets the driver's
        /// index, marks the new DataPoller as background and shows the connecting message. It
        /// neither checks CANConnected nor starts the poller; callers do both.
        /// </summary>
        private rp1210driver OpenConnection()
        {
            byte[] driverData = new byte[] { 0x01, 0xFF, 0xFF, 0xFF, 0xFF, 0x18, 0xDA, 0xF9, 0x33 };
            rp1210driver CANDriver = new rp1210driver();
            CANDriver.CANConnectVOCOMII(3, "ISO15765:Baud=250000", "VCOMII32", 0, 0, 0, false, driverData, out DataPoller);
            CANDriver.index = 0;
            DataPoller.IsBackground = true;
            WaitMessage = LanguageItem == 1 ? "Établir la communication avec ECU" : "Establish communication with ECU";

            return CANDriver;
        }
        /// <summary>
        /// Requests the VIN with the 4-byte read layout, waits one second and decodes the reply as
        /// ASCII. The 62-F1-90 branch of GetReturnValueFromLog returns 17 bytes. If no frame
        /// matched, the four zero bytes of VIN_data are decoded instead.
        /// </summary>
        private string GetVINFromVeh(rp1210driver CANDriver)
        {
            ushort pDataLength = 4;
            byte[] pData = new byte[pDataLength];
            ISO15765Message pMsgRequestVINNumber = new ISO15765Message(0x0, 0x01, RequestCanId, pDataLength, pData);
            pData[0] = BitConverter.GetBytes(3)[0];
            pData[1] = BitConverter.GetBytes(2290064)[2];
            pData[2] = BitConverter.GetBytes(2290064)[1];
            pData[3] = BitConverter.GetBytes(2290064)[0]; //read vin
            WaitMessage = LanguageItem == 1 ? "Récupération de VIN..." : "VIN recovery..";
            CANDriver.SendData(pMsgRequestVINNumber, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(1000);
            byte[] VIN_data = new byte[4];
            byte[] nVIN = GetReturnValueFromLog(CANDriver.resultLog, VIN_data);
            string text = Encoding.ASCII.GetString(nVIN);
            return text;
        }
        /// <summary>
        /// Writes a transfer history entry for the current vehicle id through the repository, with
        /// the given code and value.
        /// </summary>
        private void PushDataToHistorique(string codeTransfert, string value)
        {
            _tpmsRepository.PushDataToHistorique(Vehicule.Id, codeTransfert, value);
        }
        /// <summary>
        /// Writes VehiculeVin into the unit using a 21-byte payload. Byte 0 becomes 20, the count
        /// that follows, bytes 1 to 3 hold the command, and bytes 4 onward the ASCII VIN. A
        /// 17-character VIN fills bytes 4 to 20 exactly. Nothing is sent when the trimmed VIN is
        /// empty.
        /// </summary>
        private void UpdateVIN(rp1210driver CANDriver)
        {
            ushort pDataLengthUpdtVIN = 21;
            byte[] UpdtVIN = new byte[pDataLengthUpdtVIN];
            // The loop stops one short of the end, so bytes 0 to 19 start as FF and byte 20 keeps
            // its zero. A VIN shorter than 17 characters leaves that padding in place.
            for (int i = 0; i < UpdtVIN.Length - 1; i++)
                UpdtVIN[i] = 0xFF;
            byte[] bufVIN = Encoding.ASCII.GetBytes(VehiculeVin.Trim());
            ISO15765Message pMsgUpdtVIN = new ISO15765Message(0x0, 0x01, RequestCanId, pDataLengthUpdtVIN, UpdtVIN);
            UpdtVIN[0] = BitConverter.GetBytes(20)[0];
            UpdtVIN[1] = BitConverter.GetBytes(3076496)[2];
            UpdtVIN[2] = BitConverter.GetBytes(3076496)[1];
            UpdtVIN[3] = BitConverter.GetBytes(3076496)[0]; //Update written vehicle VIN data
            // Copies at most 17 VIN bytes, the room left after the 4-byte header; longer input is
            // cut off.
            for (int i = 0; i < bufVIN.Length; i++)
            {
                if (UpdtVIN.Length > i + 4)
                    UpdtVIN[i + 4] = bufVIN[i];
            }
            if (VehiculeVin.Trim() != string.Empty)
            {
                WaitMessage = LanguageItem == 1 ? "Envoyer le VIN..." : "Send VIN...";
                CANDriver.SendData(pMsgUpdtVIN, 0, StaticVariables.NON_BLOCKING_IO);
                System.Threading.Thread.Sleep(1000);
                byte[] VIN_data = new byte[4];
                byte[] nVIN = GetReturnValueFromLog(CANDriver.resultLog, VIN_data);
            }
        }
        /// <summary>
        /// Only sends the placard read request and waits one second; the caller takes the 10-byte
        /// reply from resultLog.
        /// </summary>
        private void ReadPlacardvalues(rp1210driver CANDriver)
        {
            ushort pDataLengthReadPlacardFront = 4;
            byte[] pDataPlacardFront = new byte[pDataLengthReadPlacardFront];
            ISO15765Message pMsgRequestPlacardFront = new ISO15765Message(0x0, 0x01, RequestCanId, pDataLengthReadPlacardFront, pDataPlacardFront);
            pDataPlacardFront[0] = BitConverter.GetBytes(3)[0];
            pDataPlacardFront[1] = BitConverter.GetBytes(2285064)[2];
            pDataPlacardFront[2] = BitConverter.GetBytes(2285064)[1];
            pDataPlacardFront[3] = BitConverter.GetBytes(2285064)[0];//Read Placard values - Front Axle (DE08) - update vehicle pressures
            CANDriver.SendData(pMsgRequestPlacardFront, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(1000);
        }
        /// <summary>
        /// Writes the three axle pressures and the spare. Each psi value times 6.894757293168361
        /// gives kPa, which is halved, rounded and sent as 16 bits, most significant first: 100 psi
        /// gives 689.48 kPa, then 344.74, rounded to 345 and sent as 01 59. Bytes 10 and 11 are FF
        /// FF, and so is the spare pair when there is no spare. Values above 32767 after conversion
        /// (about 9500 psi) make Convert.ToInt16 throw.
        /// </summary>
        private void ProgramInPlacardPressures(rp1210driver CANDriver)
        {
            // WITH ID REPLACE TIRE
            ushort puDataLengthDE05 = 0x0E;
            byte[] DataDE05 = new byte[puDataLengthDE05];
            ISO15765Message pMsgF3DE05 = new ISO15765Message(0x0, 0x01, RequestCanId, puDataLengthDE05, DataDE05);
            DataDE05[0] = BitConverter.GetBytes(13)[0];
            DataDE05[1] = BitConverter.GetBytes(3071496)[2];
            DataDE05[2] = BitConverter.GetBytes(3071496)[1];
            DataDE05[3] = BitConverter.GetBytes(3071496)[0];
            DataDE05[4] = (byte)((Convert.ToInt16(Math.Round((Pressure1 * 6.894757293168361) / 2)) >> 8) & 0xFF);
            DataDE05[5] = (byte)((Convert.ToInt16(Math.Round((Pressure1 * 6.894757293168361) / 2))) & 0xFF);
            DataDE05[6] = (byte)((Convert.ToInt16(Math.Round((Pressure2 * 6.894757293168361) / 2)) >> 8) & 0xFF);
            DataDE05[7] = (byte)((Convert.ToInt16(Math.Round((Pressure2 * 6.894757293168361) / 2))) & 0xFF);
            DataDE05[8] = (byte)((Convert.ToInt16(Math.Round((Pressure3 * 6.894757293168361) / 2)) >> 8) & 0xFF);
            DataDE05[9] = (byte)((Convert.ToInt16(Math.Round((Pressure3 * 6.894757293168361) / 2))) & 0xFF);
            DataDE05[10] = BitConverter.GetBytes(65535)[1]; //ff
            DataDE05[11] = BitConverter.GetBytes(65535)[0]; //ff
            if (Vehicule.NbRemplacement > 0)
            {
                DataDE05[12] = (byte)((Convert.ToInt16(Math.Round((PressureSpare * 6.894757293168361) / 2)) >> 8) & 0xFF);
                DataDE05[13] = (byte)((Convert.ToInt16(Math.Round((PressureSpare * 6.894757293168361) / 2))) & 0xFF);
            }
            else
            {
                DataDE05[12] = BitConverter.GetBytes(65535)[1]; //ff
                DataDE05[13] = BitConverter.GetBytes(65535)[0]; //ff
            }

            CANDriver.SendData(pMsgF3DE05, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(2000);
            byte[] pressuresDefault = new byte[4];
            byte[] pressuresReply = GetReturnValueFromLog(CANDriver.resultLog, pressuresDefault);
            // Success is the 02 02 02 02 marker that GetReturnValueFromLog returns for a 6E-DE-08
            // frame; any other value only shows a warning.
            if (BitConverter.ToInt32(pressuresReply, 0) != 0x02020202)
                System.Windows.MessageBox.Show("Valeurs de pression non acceptées!");
            SendDataStatus = 90;
        }
        /// <summary>
        /// Writes the spare sensor ID as an 8-byte payload whose byte 0 is 7, the count that
        /// follows. With a spare and a ninth valve, it sends that valve's ID or, if empty, the next
        /// placeholder; otherwise it sends 0xFFFFFFFF. The 03 03 03 03 marker for a 6E-DE-0A frame
        /// confirms it.
        /// </summary>
        private void SpareTyreIDconfiguration(rp1210driver CANDriver, uint defaultID)
        {
            SendDataStatus = 80;
            ushort pDataLengthspareIDconfiguration = 0x08;
            byte[] DataSpareIDconfiguration = new byte[pDataLengthspareIDconfiguration];
            ISO15765Message pMsgSpareIDconfiguration = new ISO15765Message(0x0, 0x01, RequestCanId, pDataLengthspareIDconfiguration, DataSpareIDconfiguration);
            DataSpareIDconfiguration[0] = BitConverter.GetBytes(7)[0];
            DataSpareIDconfiguration[1] = BitConverter.GetBytes(3071498)[2];
            DataSpareIDconfiguration[2] = BitConverter.GetBytes(3071498)[1];
            DataSpareIDconfiguration[3] = BitConverter.GetBytes(3071498)[0];
            if (Vehicule.NbRemplacement > 0 && Vehicule.Valves.Count > 8)
            {
                if (Vehicule.Valves.ToList()[8].NoSerie == string.Empty)
                {
                    DataSpareIDconfiguration[4] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 24) & 0xFF);
                    DataSpareIDconfiguration[5] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 16) & 0xFF);
                    DataSpareIDconfiguration[6] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID]) >> 8) & 0xFF);
                    DataSpareIDconfiguration[7] = (byte)((Convert.ToInt64(DefaultIDS[indexDefaultID])) & 0xFF);
                    indexDefaultID++;
                }
                else
                {
                    DataSpareIDconfiguration[4] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[8].NoSerie) >> 24) & 0xFF);
                    DataSpareIDconfiguration[5] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[8].NoSerie) >> 16) & 0xFF);
                    DataSpareIDconfiguration[6] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[8].NoSerie) >> 8) & 0xFF);
                    DataSpareIDconfiguration[7] = (byte)((Convert.ToInt64(Vehicule.Valves.ToList()[8].NoSerie)) & 0xFF);
                }
            }
            else
            {
                DataSpareIDconfiguration[4] = (byte)((defaultID >> 24) & 0xFF);
                DataSpareIDconfiguration[5] = (byte)((defaultID >> 16) & 0xFF);
                DataSpareIDconfiguration[6] = (byte)((defaultID >> 8) & 0xFF);
                DataSpareIDconfiguration[7] = (byte)((defaultID) & 0xFF);
            }
            CANDriver.SendData(pMsgSpareIDconfiguration, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(1000);
            byte[] spareIdDefault = new byte[4];
            byte[] spareIdReply = GetReturnValueFromLog(CANDriver.resultLog, spareIdDefault);
            if (BitConverter.ToInt32(spareIdReply, 0) != 0x03030303)
            {
                System.Windows.MessageBox.Show("ID du pneu de rechange non accepté!");
            }
            WaitMessage = LanguageItem == 1 ? "Configuration d'identification de roue de secours" : "Spare Tire ID Setup";
            SendDataStatus = 85;
        }
        /// <summary>
        /// Repeats UnlockUnit, then writes the spare flag as a 6-byte payload whose byte 0
        /// is 5. Its last two bytes are both 1 when spare is above zero and both 0 otherwise. It
        /// waits only 20 ms and reads no reply.
        /// </summary>
        private void SpareTyreconfiguration(rp1210driver CANDriver, out byte[] seed, int spare)
        {
            UnlockUnit(CANDriver, out seed);

            // DE09 Spare Tire
            // 1 - if yes
            // 0 - if no

            Thread.Sleep(1000);

            ushort pDataLengthSpareTire = 0x06;
            byte[] DataSpareTire = new byte[pDataLengthSpareTire];
            ISO15765Message pMsgSpareTire = new ISO15765Message(0x0, 0x01, RequestCanId, pDataLengthSpareTire, DataSpareTire);
            DataSpareTire[0] = BitConverter.GetBytes(5)[0];
            DataSpareTire[1] = BitConverter.GetBytes(3071497)[2];
            DataSpareTire[2] = BitConverter.GetBytes(3071497)[1];
            DataSpareTire[3] = BitConverter.GetBytes(3071497)[0];
            if (spare > 0)
            {
                DataSpareTire[4] = 0x01;
                DataSpareTire[5] = 0x01;
            }
            else
            {
                DataSpareTire[4] = 0x00;
                DataSpareTire[5] = 0x00;
            }
            CANDriver.SendData(pMsgSpareTire, 0, StaticVariables.NON_BLOCKING_IO);
            WaitMessage = LanguageItem == 1 ? "Configuration du pneu de secours" : "Spare tire configuration";
            Thread.Sleep(20);
            SendDataStatus = 75;
        }
        /// <summary>
        /// Sends three 4-byte read requests 20 ms apart and moves progress to 30, 35 and 40. Their
        /// replies are left in resultLog for any later lookup.
        /// </summary>
        private void ReadBackAxleConfigurationAxe(rp1210driver CANDriver)
        {
            ushort pDataLengthDA01 = 4;
            byte[] DataDA01 = new byte[pDataLengthDA01];
            ISO15765Message pMsgF3DA01 = new ISO15765Message(0x0, 0x01, RequestCanId, pDataLengthDA01, DataDA01);
            DataDA01[0] = BitConverter.GetBytes(3)[0];
            DataDA01[1] = BitConverter.GetBytes(2285057)[2];
            DataDA01[2] = BitConverter.GetBytes(2285057)[1];
            DataDA01[3] = BitConverter.GetBytes(2285057)[0];
            // $DE01
            CANDriver.SendData(pMsgF3DA01, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(20);
            SendDataStatus = 30;
            // $DE02
            ushort pDataLengthDA02 = 4;
            byte[] DataDA02 = new byte[pDataLengthDA02];
            ISO15765Message pMsgF3DA02 = new ISO15765Message(0x0, 0x01, RequestCanId, pDataLengthDA02, DataDA02);
            DataDA02[0] = BitConverter.GetBytes(3)[0];
            DataDA02[1] = BitConverter.GetBytes(2285058)[2];
            DataDA02[2] = BitConverter.GetBytes(2285058)[1];
            DataDA02[3] = BitConverter.GetBytes(2285058)[0];
            CANDriver.SendData(pMsgF3DA02, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(20);
            SendDataStatus = 35;

            // $DE03
            ushort pDataLengthDA03 = 4;
            byte[] DataDA03 = new byte[pDataLengthDA03];
            ISO15765Message pMsgF3DA03 = new ISO15765Message(0x0, 0x01, RequestCanId, pDataLengthDA03, DataDA03);
            DataDA03[0] = BitConverter.GetBytes(3)[0];
            DataDA03[1] = BitConverter.GetBytes(2285059)[2];
            DataDA03[2] = BitConverter.GetBytes(2285059)[1];
            DataDA03[3] = BitConverter.GetBytes(2285059)[0];
            CANDriver.SendData(pMsgF3DA03, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(20);
            SendDataStatus = 40;
        }
        /// <summary>
        /// Writes three 6-byte layout settings, each with byte 0 equal to 5, 20 ms apart, with a
        /// final one-second wait. The first sends two zero bytes. The second sends 0 and then 0 for
        /// single tires or 1 for dual tires. The third sends 1 and then 0.
        /// </summary>
        private void ProgramAxe(rp1210driver CANDriver)
        {
            SendDataStatus = 10;

            ushort pDataLengthF3 = 6;
            byte[] DataDA10 = new byte[pDataLengthF3];
            ISO15765Message pMsgF3DA10 = new ISO15765Message(0x0, 0x01, RequestCanId, pDataLengthF3, DataDA10);
            DataDA10[0] = BitConverter.GetBytes(5)[0];
            DataDA10[1] = BitConverter.GetBytes(3071489)[2];
            DataDA10[2] = BitConverter.GetBytes(3071489)[1];
            DataDA10[3] = BitConverter.GetBytes(3071489)[0];
            DataDA10[4] = BitConverter.GetBytes((ushort)0)[0];
            DataDA10[5] = BitConverter.GetBytes((ushort)0)[0];
            CANDriver.SendData(pMsgF3DA10, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(20);
            SendDataStatus = 15;
            // Tire Position Configuration (DE02)
            ushort pDataLengthF3DA11 = 6;
            byte[] DataDA11 = new byte[pDataLengthF3DA11];
            ISO15765Message pMsgF3DA11 = new ISO15765Message(0x0, 0x01, RequestCanId, pDataLengthF3DA11, DataDA11);
            DataDA11[0] = BitConverter.GetBytes(5)[0];
            DataDA11[1] = BitConverter.GetBytes(3071490)[2];
            DataDA11[2] = BitConverter.GetBytes(3071490)[1];
            DataDA11[3] = BitConverter.GetBytes(3071490)[0];
            DataDA11[4] = BitConverter.GetBytes((ushort)0)[0];
            if (IsSimpleTire)
            {
                DataDA11[5] = 0x00;
            }
            else
            {
                DataDA11[5] = 0x01;
            }
            CANDriver.SendData(pMsgF3DA11, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(20);
            SendDataStatus = 20;
            // Tire Location Configuration (DE03)
            ushort pDataLength_DA12 = 6;
            byte[] Data_DA12 = new byte[pDataLength_DA12];
            ISO15765Message pMsgR_DA12 = new ISO15765Message(0x0, 0x01, RequestCanId, pDataLength_DA12, Data_DA12);
            Data_DA12[0] = BitConverter.GetBytes(5)[0];
            Data_DA12[1] = BitConverter.GetBytes(3071491)[2];
            Data_DA12[2] = BitConverter.GetBytes(3071491)[1];
            Data_DA12[3] = BitConverter.GetBytes(3071491)[0];
            Data_DA12[4] = BitConverter.GetBytes((ushort)1)[0];
            Data_DA12[5] = BitConverter.GetBytes((ushort)0)[0];
            CANDriver.SendData(pMsgR_DA12, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(1000);
            SendDataStatus = 25;
        }
        /// <summary>
        /// Sends a 3-byte request (count 2, then the two low bytes of the integer, high byte first)
        /// and waits five seconds. It is static because it uses only the RequestCanId constant.
        /// </summary>
        private static void HardReset(rp1210driver CANDriver)
        {
            ushort pDataLength = 3;
            byte[] Data = new byte[pDataLength];
            ISO15765Message pMsgRequestHardReset = new ISO15765Message(0x0, 0x01, RequestCanId, pDataLength, Data);
            Data[0] = BitConverter.GetBytes(2)[0];
            Data[1] = BitConverter.GetBytes(4353)[1];
            Data[2] = BitConverter.GetBytes(4353)[0];
            CANDriver.SendData(pMsgRequestHardReset, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(5000);
        }
        /// <summary>
        /// Unlocks the unit. Three 2-byte requests go out 20 ms apart, the first being the session
        /// start noted below. The seed is then taken from the 67-03 reply and passed as a
        /// little-endian UInt32 to the key routine, and the key is sent in a 7-byte message, most
        /// significant byte first. No reply to the key is checked.
        /// </summary>
        private void UnlockUnit(rp1210driver CANDriver, out byte[] seed)
        {
            ushort pDataLength = 3;
            byte[] pData = new byte[pDataLength];
            ISO15765Message pMsgSessionAndSeed = new ISO15765Message(0x0, 0x01, RequestCanId, pDataLength, pData);
            pData[0] = BitConverter.GetBytes(2)[0];
            pData[1] = BitConverter.GetBytes(4099)[1]; //Ext Diag Session Start Request
            pData[2] = BitConverter.GetBytes(4099)[0];
            CANDriver.SendData(pMsgSessionAndSeed, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(20);
            pData[0] = BitConverter.GetBytes(2)[0];
            pData[1] = BitConverter.GetBytes(4192)[1];
            pData[2] = BitConverter.GetBytes(4192)[0];
            CANDriver.SendData(pMsgSessionAndSeed, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(20);
            pData[0] = BitConverter.GetBytes(2)[0];
            pData[1] = BitConverter.GetBytes(9987)[1];
            pData[2] = BitConverter.GetBytes(9987)[0];
            CANDriver.SendData(pMsgSessionAndSeed, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(20);
            byte[][] resultLog = CANDriver.resultLog;

            // GetReturnValueFromLog returns the four bytes after 67 03 in reverse order, so
            // ToUInt32 reads them as written in the frame: 11 22 33 44 becomes 0x11223344.
            seed = new byte[4];
            seed = GetReturnValueFromLog(resultLog, seed);
            uint key = SensataRequest.ComputeKey(BitConverter.ToUInt32(seed, 0));
            byte[] freeBytes = BitConverter.GetBytes(key);

            ushort pDataLength1 = 7;
            byte[] pData1 = new byte[pDataLength1];
            ISO15765Message pMsgSendKey = new ISO15765Message(0x0, 0x01, RequestCanId, pDataLength1, pData1);
            pData1[0] = BitConverter.GetBytes(6)[0];
            pData1[1] = BitConverter.GetBytes(9988)[1]; //27 04= Security Access send key
            pData1[2] = BitConverter.GetBytes(9988)[0];
            // GetBytes gives the key little-endian, so indexes 3 down to 0 put it on the wire most
            // significant first: 0xAABBCCDD is sent as AA BB CC DD.
            pData1[3] = freeBytes[3];
            pData1[4] = freeBytes[2];
            pData1[5] = freeBytes[1];
            pData1[6] = freeBytes[0];
            CANDriver.SendData(pMsgSendKey, 0, StaticVariables.NON_BLOCKING_IO);
            System.Threading.Thread.Sleep(20);

        }
        /// <summary>
        /// Finds the latest known reply in the log. Each non-null frame becomes hyphenated hex
        /// text, such as 62-DE-07, and is checked against every signature. A hit copies fixed
        /// offsets after the match located by Tools.IndexOfSequence; for the 6E-prefixed signatures
        /// it substitutes a marker of 01, 02, 03 or 04 repeated four times. Later frames and later
        /// branches overwrite earlier ones, so the result is the last match of any kind. With an
        /// empty log or no match, the caller's buffer comes back unchanged.
        /// </summary>
        private static byte[] GetReturnValueFromLog(byte[][] resultLog, byte[] returnValue)
        {
            if (resultLog.Any())
            {
                foreach (byte[] frame in resultLog)
                {
                    if (frame != null)
                    {
                        // Every non-null frame must be at least 19 bytes long, because these
                        // indexes are evaluated before any signature test.
                        byte[] frameDATA = new byte[] { frame[8], frame[9], frame[10], frame[11], frame[12], frame[13], frame[14], frame[15], frame[16], frame[17], frame[18] };
                        string frameAsString = BitConverter.ToString(frame);
                        // READ $DE09
                        if (frameAsString.Contains("62-DE-09"))
                        {
                            byte[] pattern = new byte[] { 0x62, 0xDE, 0x09 };
                            List<int> ls = Tools.IndexOfSequence(frame, pattern, 0);
                            returnValue = new byte[] { frame[ls[0] + 3], frame[ls[0] + 4] };
                        }
                        // READ $DE02
                        if (frameAsString.Contains("62-DE-02"))
                        {
                            byte[] pattern = new byte[] { 0x62, 0xDE, 0x02 };
                            List<int> ls = Tools.IndexOfSequence(frame, pattern, 0);
                            returnValue = new byte[] { frame[ls[0] + 3], frame[ls[0] + 4] };
                        }
                        // READ SECURITY SEED
                        if (frameAsString.Contains("67-03"))
                        {
                            byte[] pattern = new byte[] { 0x67, 0x03 };
                            List<int> ls = Tools.IndexOfSequence(frame, pattern, 0);
                            // The four seed bytes after 67 03 are returned in reverse order, ready
                            // for little-endian conversion.
                            returnValue = new byte[] { frame[ls[0] + 5], frame[ls[0] + 4], frame[ls[0] + 3], frame[ls[0] + 2] };
                        }
                        // READ $DE07
                        if (frameAsString.Contains("6E-DE-07"))
                        {
                            returnValue = new byte[] { 0x01, 0x01, 0x01, 0x01 };
                        }
                        // READ $DE08
                        if (frameAsString.Contains("6E-DE-08"))
                        {
                            returnValue = new byte[] { 0x02, 0x02, 0x02, 0x02 };
                        }
                        // READ $DE08
                        if (frameAsString.Contains("62-DE-08"))
                        {
                            byte[] pattern = new byte[] { 0x62, 0xDE, 0x08 };
                            List<int> ls = Tools.IndexOfSequence(frame, pattern, 0);
                            // Ten bytes after the signature: three axle pairs, one unused pair and
                            // the spare pair, in the order the read flow consumes them.
                            returnValue = new byte[] { frame[ls[0] + 3], frame[ls[0] + 4], frame[ls[0] + 5], frame[ls[0] + 6], frame[ls[0] + 7], frame[ls[0] + 8], frame[ls[0] + 9], frame[ls[0] + 10], frame[ls[0] + 11], frame[ls[0] + 12] };
                        }
                        // READ $DE0A
                        if (frameAsString.Contains("6E-DE-0A"))
                        {
                            returnValue = new byte[] { 0x03, 0x03, 0x03, 0x03 };
                        }
                        // READ PR_ID_NUMBERS_VERSION_CMD7
                        if (frameAsString.Contains("6E-F1-90"))
                        {
                            returnValue = new byte[] { 0x04, 0x04, 0x04, 0x04 };
                        }
                        // READ PR_ID_NUMBERS_VERSION_RSP7
                        if (frameAsString.Contains("62-F1-90"))
                        {
                            byte[] pattern = new byte[] { 0x62, 0xF1, 0x90 };
                            List<int> ls = Tools.IndexOfSequence(frame, pattern, 0);
                            // Seventeen bytes after the signature, which GetVINFromVeh decodes as
                            // the VIN.
                            returnValue = new byte[] { frame[ls[0] + 3], frame[ls[0] + 4], frame[ls[0] + 5], frame[ls[0] + 6], frame[ls[0] + 7], frame[ls[0] + 8], frame[ls[0] + 9], frame[ls[0] + 10], frame[ls[0] + 11], frame[ls[0] + 12], frame[ls[0] + 13], frame[ls[0] + 14], frame[ls[0] + 15], frame[ls[0] + 16], frame[ls[0] + 17], frame[ls[0] + 18], frame[ls[0] + 19] };
                        }
                        // PR_RSP_BA_BA_LEV
                        if (frameAsString.Contains("62-A5-06"))
                        {
                            byte[] pattern = new byte[] { 0x62, 0xA5, 0x06 };
                            List<int> ls = Tools.IndexOfSequence(frame, pattern, 0);
                            // Battery replies keep the two bytes at offsets 11 and 12 after the
                            // signature; the read flow uses the second one.
                            returnValue = new byte[] { frame[ls[0] + 11], frame[ls[0] + 12] };
                        }
                        if (frameAsString.Contains("62-A5-07"))
                        {
                            byte[] pattern = new byte[] { 0x62, 0xA5, 0x07 };
                            List<int> ls = Tools.IndexOfSequence(frame, pattern, 0);
                            returnValue = new byte[] { frame[ls[0] + 11], frame[ls[0] + 12] };
                        }
                        // PR_RSP_BA_FL_BA_LEV
                        if (frameAsString.Contains("62-A5-08"))
                        {
                            byte[] pattern = new byte[] { 0x62, 0xA5, 0x08 };
                            List<int> ls = Tools.IndexOfSequence(frame, pattern, 0);
                            returnValue = new byte[] { frame[ls[0] + 11], frame[ls[0] + 12] };
                        }
                        // PR_RSP_BA_FR_BA_LEV
                        if (frameAsString.Contains("62-A5-09"))
                        {
                            byte[] pattern = new byte[] { 0x62, 0xA5, 0x09 };
                            List<int> ls = Tools.IndexOfSequence(frame, pattern, 0);
                            returnValue = new byte[] { frame[ls[0] + 11], frame[ls[0] + 12] };
                        }
                        // PR_RSP_BA_RL_BA_LEV
                        if (frameAsString.Contains("62-A5-0A"))
                        {
                            byte[] pattern = new byte[] { 0x62, 0xA5, 0x0A };
                            List<int> ls = Tools.IndexOfSequence(frame, pattern, 0);
                            returnValue = new byte[] { frame[ls[0] + 11], frame[ls[0] + 12] };
                        }
                        // PR_RSP_BA_RR_BA_LEV
                        if (frameAsString.Contains("62-A5-0B"))
                        {
                            byte[] pattern = new byte[] { 0x62, 0xA5, 0x0B };
                            List<int> ls = Tools.IndexOfSequence(frame, pattern, 0);
                            returnValue = new byte[] { frame[ls[0] + 11], frame[ls[0] + 12] };
                        }
                        // PR_RSP_BA_L4_BA_LEV
                        if (frameAsString.Contains("62-A5-0D"))
                        {
                            byte[] pattern = new byte[] { 0x62, 0xA5, 0x0D };
                            List<int> ls = Tools.IndexOfSequence(frame, pattern, 0);
                            returnValue = new byte[] { frame[ls[0] + 11], frame[ls[0] + 12] };
                        }
                        // PR_RSP_BA_R5_BA_LEV
                        if (frameAsString.Contains("62-A5-0E"))
                        {
                            byte[] pattern = new byte[] { 0x62, 0xA5, 0x0E };
                            List<int> ls = Tools.IndexOfSequence(frame, pattern, 0);
                            returnValue = new byte[] { frame[ls[0] + 11], frame[ls[0] + 12] };
                        }

                        // READ $DE0A
                        if (frameAsString.Contains("62-DE-0A"))
                        {
                            byte[] pattern = new byte[] { 0x62, 0xDE, 0x0A };
                            List<int> ls = Tools.IndexOfSequence(frame, pattern, 0);
                            // Bytes 3 to 6 after the signature, reversed so that little-endian
                            // ToInt32 reads the spare ID as sent.
                            returnValue = new byte[] { frame[ls[0] + 6], frame[ls[0] + 5], frame[ls[0] + 4], frame[ls[0] + 3] };

                        }
                    }
                }
            }
            return returnValue;
        }
        #endregion
        #endregion

        #region Commands
        /// <summary>
        /// Bound by the view and created once in the constructor.
        /// </summary>
        public ICommand SetupCommand { get; private set; }
        public ICommand AddRomoveSpareTireCm { get; private set; }
        public ICommand SetENLanguge { get; private set; }
        public ICommand SetFRLanguge { get; private set; }
        public ICommand ReadParametersCommand { get; private set; }
        public ICommand UpdateCommand { get; private set; }
        public ICommand TireTypeChange { get; private set; }
        public ICommand OpenUpdateArea { get; private set; }
        public ICommand GetPresuresFromSAP { get; private set; }
        #endregion

        /// <summary>
        /// Builds the vehicle in memory: id 1, empty VIN, eight tires and one spare. It then fills
        /// valves and pressures and runs the Initialize methods. The method contains no await, so
        /// it completes synchronously.
        /// </summary>
        public async Task LoadAsync(int? idVehicule)
        {
            var vehicule = new Vehicule
            {
                Id = 1,
                Vin = "",
                NbRemplacement = 1,
                NbPneu = 8
            };

            // Layout table, one {axle code, sequence} pair per valve in the order valves are
            // added: two on axle 1, four on axle 2, two on axle 3, and axle 4 with sequence 90 for
            // the spare. That order is the sensor order used by the ID table and by
            // UpdateSensorsIDVehicule.
            int[][] arrnbTire8;
            if (vehicule.NbRemplacement == 1)
                arrnbTire8 = new int[9][];
            else
                arrnbTire8 = new int[8][];

            arrnbTire8[0] = new int[] { 1, 80 };
            arrnbTire8[1] = new int[] { 1, 10 };
            arrnbTire8[2] = new int[] { 2, 60 };
            arrnbTire8[3] = new int[] { 2, 70 };
            arrnbTire8[4] = new int[] { 2, 20 };
            arrnbTire8[5] = new int[] { 2, 30 };
            arrnbTire8[6] = new int[] { 3, 50 };
            arrnbTire8[7] = new int[] { 3, 40 };
            if (vehicule.NbRemplacement == 1)
                arrnbTire8[8] = new int[] { 4, 90 };

            #region Init valves (8x tires and 1x spareTire)
            // Valves are created only for eight-tire vehicles; any other NbPneu leaves the
            // collection empty.
            if (vehicule.NbPneu == 8)
            {
                for (var i = 0; i < vehicule.NbPneu; i++)
                {
                    var idCodeEssieu = arrnbTire8[i][0].ToString();
                    var sequence = arrnbTire8[i][1];

                    // Create valve model
                    var newValve = new Valve
                    {
                        NoSerie = string.Empty,
                        UpdatedBy = WindowsIdentity.GetCurrent().Name,
                        UpdatedDate = DateTime.Now,
                        Pneu = new Pneu
                        {
                            IdCodeEssieu = idCodeEssieu,
                            Sequence = Convert.ToInt16(sequence)
                        }
                    };

                    // Init valve LIST <Valve> LAYERS
                    vehicule.Valves.Add(newValve);

                    // add spare tire, initialize spare tire
                    // There is only one position for spare tire = 90 AXE#4
                    if (vehicule.NbRemplacement > 0 && i == 7)
                    {
                        // Added right after the eighth valve, so the spare sits at index 8, where
                        // ReadSpareTyreID, SpareTyreIDconfiguration and UpdateSensorsIDVehicule
                        // expect it.
                        var tireSpare = new Pneu
                        {
                            IdCodeEssieu = "4", // only one remplacement axe 4
                            Sequence = 90, // Because this is the only position available for spare tire
                            NbRemplacement = 1 //Only spare tire allowed (no doublons)
                        };
                        var newSpareValve = new Valve()
                        {
                            NoSerie = string.Empty,
                            UpdatedBy = WindowsIdentity.GetCurrent().Name,
                            UpdatedDate = DateTime.Now,
                            Pneu = tireSpare
                        };
                        // Init spare valve LIST <Valve> LAYER
                        vehicule.Valves.Add(newSpareValve);
                    }
                }
            }
            #endregion

            #region Init pression

            // Creates pressures in the order front, drive, tag and, with a spare, spare.
            // InitializeVehicule reads them by position 0 to 3, and UpdateSensorsIDVehicule writes
            // them back by the same positions.
            if (!vehicule.Pressions.Any())
            {
                var newPressionFront = new Pression
                {
                    IdCodeEssieu = "1",
                    PressionPsi = 0,
                    UpdatedDateTime = DateTime.Now,
                    UpdatedBy = WindowsIdentity.GetCurrent().Name,
                    TypeEssieuId = 3
                };
                vehicule.Pressions.Add(newPressionFront);

                var newPressionDrive = new Pression
                {
                    IdCodeEssieu = "2",
                    PressionPsi = 0,
                    UpdatedDateTime = DateTime.Now,
                    UpdatedBy = WindowsIdentity.GetCurrent().Name,
                    TypeEssieuId = 3
                };
                vehicule.Pressions.Add(newPressionDrive);

                var newPressionTag = new Pression
                {
                    IdCodeEssieu = "3",
                    PressionPsi = 0,
                    UpdatedDateTime = DateTime.Now,
                    UpdatedBy = WindowsIdentity.GetCurrent().Name,
                    TypeEssieuId = 3
                };
                vehicule.Pressions.Add(newPressionTag);

                if (vehicule.NbRemplacement != 0)
                {
                    var newPressionSpare = new Pression
                    {
                        IdCodeEssieu = "4",
                        PressionPsi = 0,
                        UpdatedDateTime = DateTime.Now,
                        UpdatedBy = WindowsIdentity.GetCurrent().Name,
                        TypeEssieuId = 3
                    };
                    vehicule.Pressions.Add(newPressionSpare);
                }
            }

            #endregion

            // InitializeVehicule runs first because it creates the Vehicule wrapper; the three
            // collection rebuilds follow.
            InitializeVehicule(vehicule);
            InitializeVehiculeTransferHistories(vehicule.TransferHistories);
            InitializeVehiculeValves(vehicule.Valves);
            InitializeVehiculePressions(vehicule.Pressions);

            // Maps the manufacturer id to the adapter selection: 1 gives item 0, 2 gives item 1,
            // and anything else clears it.
            switch (vehicule.Id_manufacturier)
            {
                case 1:
                    {
                        AdaptorItem = 0;
                        break;
                    }
                case 2:
                    {
                        AdaptorItem = 1;
                        break;
                    }
                default:
                    {
                        AdaptorItem = null;
                        break;
                    }
            }

        }

        /// <summary>
        /// Detaches handlers from the old wrappers before clearing, so re-initializing leaves no
        /// duplicate subscriptions. Each pressure is routed by its axle code to PressionFront,
        /// PressionDrive, PressionTag or PressionSpare; a code outside those four is skipped.
        /// </summary>
        private void InitializeVehiculePressions(ICollection<Pression> pressions)
        {
            foreach(var wrapper in Pressions)
            {
                wrapper.PropertyChanged -= PressionWrapper_PropertyChanged;
            }

            Pressions.Clear();
            foreach (var pression in pressions)
            {
                switch (ModelHelper.EnumConvertToCodeEssieu(pression.IdCodeEssieu))
                {
                    case StaticData.CodeEssieu.FRONT:
                        {
                            PressionFront = new PressionWrapper(pression);
                            Pressions.Add(PressionFront);
                            PressionFront.PropertyChanged += PressionWrapper_PropertyChanged;
                            break;
                        }
                    case StaticData.CodeEssieu.DRIVE:
                        {
                            PressionDrive = new PressionWrapper(pression);
                            Pressions.Add(PressionDrive);
                            PressionDrive.PropertyChanged += PressionWrapper_PropertyChanged;
                            break;
                        }
                    case StaticData.CodeEssieu.TAG:
                        {
                            PressionTag = new PressionWrapper(pression);
                            Pressions.Add(PressionTag);
                            PressionTag.PropertyChanged += PressionWrapper_PropertyChanged;
                            break;
                        }
                    case StaticData.CodeEssieu.SPARE:
                        {
                            PressionSpare = new PressionWrapper(pression);
                            Pressions.Add(PressionSpare);
                            PressionSpare.PropertyChanged += PressionWrapper_PropertyChanged;
                            break;
                        }
                }
            }
        }


        /// <summary>
        /// Queries the repository only while HasChanges is still false, so once a change is seen
        /// the flag stays set until OnSaveExecute refreshes it. A HasErrors change re-evaluates the
        /// save command.
        /// </summary>
        private void TransferHistoryWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!HasChanges)
            {
                HasChanges = _tpmsRepository.HasChanges();
            }

            if (e.PropertyName == nameof(TransferHistoryWrapper.HasErrors))
            {
                ((DelegateCommand)SaveCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Applies the same change tracking to valve edits, including those on the wrappers the
        /// read flow creates.
        /// </summary>
        private void ValveWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!HasChanges)
            {
                HasChanges = _tpmsRepository.HasChanges();
            }
            if (e.PropertyName == nameof(ValveWrapper.HasErrors))
            {
                ((DelegateCommand)SaveCommand).RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// Applies the same change tracking to pressure edits on the four named pressure wrappers.
        /// </summary>
        private void PressionWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!HasChanges)
            {
                HasChanges = _tpmsRepository.HasChanges();
            }

            if (e.PropertyName == nameof(PressionWrapper.HasErrors))
            {
                ((DelegateCommand)SaveCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Rebuilds Valves from the model after detaching the old wrappers, so each valve has
        /// exactly one change handler.
        /// </summary>
        private void InitializeVehiculeValves(ICollection<Valve> valves)
        {
            foreach (var wrapper in Valves)
            {
                wrapper.PropertyChanged -= ValveWrapper_PropertyChanged;
            }

            Valves.Clear();
            foreach (var valve in valves)
            {
                var wrapper = new ValveWrapper(valve);
                Valves.Add(wrapper);
                wrapper.PropertyChanged += ValveWrapper_PropertyChanged;
            }
        }
        /// <summary>
        /// Rebuilds TransferHistories the same way, detaching before clearing so each history has
        /// one handler.
        /// </summary>
        private void InitializeVehiculeTransferHistories(ICollection<TransferHistory> transferHistories)
        {
            foreach (var wrapper in TransferHistories)
            {
                wrapper.PropertyChanged -= TransferHistoryWrapper_PropertyChanged;
            }

            TransferHistories.Clear();
            foreach (var transferHistory in transferHistories)
            {
                var wrapper = new TransferHistoryWrapper(transferHistory);
                TransferHistories.Add(wrapper);
                wrapper.PropertyChanged += TransferHistoryWrapper_PropertyChanged;
            }
        }

        
        #region Save button
        /// <summary>
        /// Save is allowed only with a vehicle that has no validation errors and with pending
        /// repository changes.
        /// </summary>
        private bool OnSaveCanExecute()
        {
            return Vehicule != null && !Vehicule.HasErrors && HasChanges;
        }
        /// <summary>
        /// Clears only the vehicle code.
        /// </summary>
        private void Reset()
        {
            Vehicule.CodeVehicule = string.Empty;
        }
        /// <summary>
        /// Saves through the repository, refreshes HasChanges from it, then publishes the saved
        /// event with the id and a display text of code and model separated by a space. Because the
        /// method is async void, an exception from SaveAsync does not reach the command.
        /// </summary>
        private async void OnSaveExecute()
        {
            await _tpmsRepository.SaveAsync();
            HasChanges = _tpmsRepository.HasChanges();
            _eventAggregator.GetEvent<AfterDetailSavedEvent>().Publish(new AfterDetailSavedEventArgs
            {
                Id = Vehicule.Id,
                DisplayMember = Vehicule.CodeVehicule + " " + Vehicule.CodeModel,
                ViewModelName = nameof(VehiculeDetailViewModel)
            });
        }
        #endregion

        #region Delete button
        /// <summary>
        /// Always false, so the delete command never enables.
        /// </summary>
        private bool OnDeleteCanExecute()
        {
            return false;
        }
        /// <summary>
        /// Asks for confirmation, removes the model, saves, then publishes the deleted event with
        /// the id.
        /// </summary>
        private async void OnDeleteExecute()
        {
            var result = _messageDialogService.ShowOkCancelDialog($"Do you really want to delete this record {Vehicule.CodeModel}?", "Question");

            if (result == MessageDialogResult.Cancel)
                return;

            _tpmsRepository.Remove(Vehicule.Model);
            await _tpmsRepository.SaveAsync();
            _eventAggregator.GetEvent<AfterDetailDeletedEvent>()
                .Publish(new AfterDetailDeletedEventArgs
                {

                    Id = Vehicule.Id,
                    ViewModelName = nameof(VehiculeDetailViewModel)
                });
        }
        #endregion

        #region Create
        /// <summary>
        /// Creates an empty vehicle and registers it with the repository via Add before returning
        /// it.
        /// </summary>
        private Vehicule CreateNewVehicule()
        {
            var vehicule = new Vehicule();
            _tpmsRepository.Add(vehicule);
            return vehicule;
        }
        #endregion

        #region GUI Function
        /// <summary>
        /// Last plain model passed to InitializeVehicule.
        /// </summary>
        private Vehicule vehiculeObj = new Vehicule();
        /// <summary>
        /// Resets the screen for the given model and replaces the Vehicule wrapper. Six tires
        /// select single-tire mode. The spare panel shows only when NbRemplacement is exactly 1,
        /// while HasSpareTire needs NbRemplacement above zero and at least four pressures.
        /// Pressures are taken by position, so the first three must be front, drive and tag, and
        /// the fourth the spare.
        /// </summary>
        private void InitializeVehicule(Vehicule vehicule)
        {
            PushIsEnabled = false;
            vehiculeObj = vehicule;
            Vehicule = new VehiculeWrapper(vehicule);
            IsSimpleTire = Vehicule.NbPneu == 6;
            if (IsSimpleTire)
            { 
                Tire4Visible = Visibility.Hidden;
                Tire5Visible = Visibility.Hidden;           
                TirePath = "BigTire.png";
            }
            else
            {
                Tire4Visible = Visibility.Visible;
                Tire5Visible = Visibility.Visible;
                TirePath = "tire.png";
            }
            HaveSpareVisible = Vehicule.NbRemplacement == 1 ? Visibility.Visible : Visibility.Hidden;
            ProgressPush = Visibility.Hidden;
            PushIsEnabled = true;
            UpdateBtnVisible = Visibility.Visible;
            textEnabled = false;
            if (Vehicule.Pressions.Count >= 3)
            {
                Pressure1 = Vehicule.Pressions.ToList()[0].PressionPsi; 
                Pressure2 = Vehicule.Pressions.ToList()[1].PressionPsi; 
                Pressure3 = Vehicule.Pressions.ToList()[2].PressionPsi; 
            }
            if (vehicule.NbRemplacement > 0 && Vehicule.Pressions.Count > 3)
            {
                PressureSpare = Vehicule.Pressions.ToList()[3].PressionPsi; 
                HasSpareTire = true;
            }
            else
            {
                HasSpareTire = false;
            }
        }

        /// <summary>
        /// Copies the form into the model. The spare panel's visibility sets NbRemplacement to 1 or
        /// 0, and IsSimpleTire sets NbPneu to 6 or 8. Sensor IDs 0 to 7 go to valves by position,
        /// with valves 2 and 5 set to "4294967295" in single-tire mode, and the spare ID goes to
        /// index 8. Pressures go to both the bound properties and the model's first three or four
        /// pressures.
        /// </summary>
        private void UpdateSensorsIDVehicule(object[] ids)
        {
            WaitMessage = LanguageItem == 1 ? "Mettre à jour ... " : "Update ...";
            PushIsEnabled = true;
            textEnabled = false;
            UpdateBtnVisible = Visibility.Visible;
            if (HaveSpareVisible == Visibility.Visible)
                Vehicule.NbRemplacement = 1;
            else
                Vehicule.NbRemplacement = 0;
            if (IsSimpleTire)
                Vehicule.NbPneu = 6;
            else
                Vehicule.NbPneu = 8;
            // Pressures are parsed with Convert.ToInt32, so a non-numeric entry throws before any
            // ID is stored.
            Pressure1 = Convert.ToInt32(ids[9]);
            Pressure2 = Convert.ToInt32(ids[10]);
            Pressure3 = Convert.ToInt32(ids[11]);
            if (Vehicule.NbRemplacement > 0)
                PressureSpare = Convert.ToInt32(ids[12]);

            // Update Vehicule.Valves
            Vehicule.Valves.ToList()[0].NoSerie = ids[0].ToString();
            Vehicule.Valves.ToList()[1].NoSerie = ids[1].ToString();
            if (IsSimpleTire)
                Vehicule.Valves.ToList()[2].NoSerie = 0xFFFFFFFF.ToString();
            else
                Vehicule.Valves.ToList()[2].NoSerie = ids[2].ToString();
            Vehicule.Valves.ToList()[3].NoSerie = ids[3].ToString();
            Vehicule.Valves.ToList()[4].NoSerie = ids[4].ToString();
            if (IsSimpleTire)
                Vehicule.Valves.ToList()[5].NoSerie = 0xFFFFFFFF.ToString();
            else
                Vehicule.Valves.ToList()[5].NoSerie = ids[5].ToString();
            Vehicule.Valves.ToList()[6].NoSerie = ids[6].ToString();
            Vehicule.Valves.ToList()[7].NoSerie = ids[7].ToString();
            // 8 TIRE CONFIGURATION AND 1 SPARE WITHOUT AXE#4
            if (Vehicule.NbPneu == 8 && Vehicule.NbRemplacement > 0 && Vehicule.Valves.Count == 8)
            {
                // A vehicle with exactly eight valves gets a spare valve from the lookup service.
                // The next check then also matches and assigns the same ID again.
                Vehicule.Valves.Add(_lookupDataService.GetSpareValve());
                Vehicule.Valves.ToList()[8].NoSerie = ids[8].ToString();
            }
            // 8 TIRE CONFIGURATION AND 1 SPARE WITH AXE#4
            if (Vehicule.NbPneu == 8 && Vehicule.NbRemplacement > 0 && Vehicule.Valves.Count > 8)
                Vehicule.Valves.ToList()[8].NoSerie = ids[8].ToString();

            // 6 TIRE CONFIGURATION AND 1 SPARE WITH AXE#4
            if (Vehicule.NbPneu == 6 && Vehicule.NbRemplacement > 0 && Vehicule.Valves.Count > 8)
            {
                Vehicule.Valves.ToList()[8].NoSerie = ids[8].ToString();
            }
            // 6 TIRE CONFIGURATION AND 1 SPARE
            if (Vehicule.NbPneu == 6 && Vehicule.NbRemplacement > 0 && Vehicule.Valves.Count == 6)
            {
                Vehicule.Valves.ToList()[7].NoSerie = ids[8].ToString();
            }

            // Update Vehicule.pressions
            Vehicule.Pressions.ToList()[0].PressionPsi = Convert.ToInt32(ids[9]);
            Vehicule.Pressions.ToList()[1].PressionPsi = Convert.ToInt32(ids[10]);
            Vehicule.Pressions.ToList()[2].PressionPsi = Convert.ToInt32(ids[11]);
            if (Vehicule.NbRemplacement > 0)
                Vehicule.Pressions.ToList()[3].PressionPsi = Convert.ToInt32(ids[12]);
            WaitMessage = "";
        }
        #endregion

        #endregion
    }
}
