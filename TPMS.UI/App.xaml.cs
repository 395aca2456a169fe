using System.Windows;
using Autofac;
using TPMS.UI.Startup;

namespace TPMS.UI
{
    /// <summary>
    /// Builds the container and shows the main window.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var container = new Bootstrapper().Bootstrap();
            container.Resolve<MainWindow>().Show();
        }
    }
}
