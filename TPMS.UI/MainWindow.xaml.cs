using System.Windows;
using TPMS.UI.ViewModels;

namespace TPMS.UI
{
    /// <summary>
    /// Shows the navigation list and the selected vehicle's detail, and loads the list when shown.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly MainViewModel _viewModel;

        public MainWindow(MainViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = _viewModel;
            Loaded += MainWindow_Loaded;
        }

        private async void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            await _viewModel.LoadVehiculesAsync();
        }
    }
}
