/*
 * Code-behind for the vehicle detail control. After the XAML components load, it fills the adaptor
 * combo box from a shared constant list. Its handlers act only on the view's own controls:
 * double-clicking a serial text box clears it, the simple-tire check box hides or shows two tire
 * controls, and one button reveals a wait text. No handler here calls a view model or a service.
 */
using System.Windows.Controls;
using System.Windows;
using TPMS.UI.Constants;
using TPMS.UI.Helper;

namespace TPMS.UI.Views
{
    /// <summary>
    /// Interaction logic for VehiculeDetailView.xaml
    /// </summary>
    public partial class VehiculeDetailView : UserControl
    {
        public VehiculeDetailView()
        {
            InitializeComponent();
            // InitializeComponent must run first, because it creates cbxAdaptor from the XAML.
            // Before that call the field is null. Assigning ItemsSource in code sets a local
            // value, which replaces any ItemsSource binding declared in XAML for this box.
            cbxAdaptor.ItemsSource = Constants.Constants.Adaptors;
        }

        private void btnUpdateSerial_Click(object sender, RoutedEventArgs e)
        {
            
        }

        #region Events
        private void btnSaveSerial_Click(object sender, RoutedEventArgs e)
        {
            
        }
        private void NoSerie6_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            
        }
        #endregion
        private void NoSerie6_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clear empties the text box. Each NoSerie handler below follows the same pattern for
            // its own box, and some boxes have more than one handler that does the same clear.
            NoSerie6.Clear();
        }
        private void NoSerie7_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NoSerie7.Clear();
        }
        private void NoSerie4_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NoSerie4.Clear();
        }
        private void NoSerie5_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NoSerie5.Clear();
        }
        private void NoSerie2_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NoSerie2.Clear();
        }
        private void NoSerie3_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NoSerie3.Clear();
        }
        private void NoSerie0_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NoSerie0.Clear();
        }
        private void NoSerie1_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NoSerie1.Clear();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

        }
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // The wait text is only made visible here. Nothing in this file hides it again.
            waitTxt.Visibility = Visibility.Visible; 
        }
        private void SimpleTire_Checked(object sender, RoutedEventArgs e)
        {
            // Hidden, unlike Collapsed, keeps the layout space of Tire3 and Tire6, so the other
            // tire controls stay in place when the simple-tire option is checked.
            Tire3.Visibility = Visibility.Hidden;
            Tire6.Visibility = Visibility.Hidden;
        }
        private void CkbSimpleTire_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking reverses the checked handler and makes both tire controls visible again.
            Tire3.Visibility = Visibility.Visible;
            Tire6.Visibility = Visibility.Visible;
        }
        private void NoSerie2_MouseDoubleClick_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NoSerie2.Clear();
        }
        private void NoSerie1_MouseDoubleClick_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NoSerie1.Clear();
        }
        private void NoSerieSpare_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The spare tire's serial box is cleared in the same way as the numbered boxes.
            NoSerieSpare.Clear();
        }
        private void NoSerie2_MouseDoubleClick_2(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NoSerie2.Clear();
        }
        private void NoSerie2_MouseDoubleClick_3(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NoSerie2.Clear();
        }
        private void NoSerie3_MouseDoubleClick_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NoSerie3.Clear();
        }

        private void NoSerie4_MouseDoubleClick_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NoSerie4.Clear();
        }

        private void NoSerie5_MouseDoubleClick_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NoSerie5.Clear();
        }


        private void CbLanguage_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
          
        }
    }
}
