/*
 * Registers the program's services, repositories, view models and main window in Autofac.
 */
using Autofac;
using Prism.Events;
using TPMS.DataAccess;
using TPMS.UI.Data.Lookups;
using TPMS.UI.Data.Repositories;
using TPMS.UI.ViewModels;
using TPMS.UI.Views.Services;

namespace TPMS.UI.Startup
{
    public class Bootstrapper
    {
        public IContainer Bootstrap()
        {
            var builder = new ContainerBuilder();

            // A single EventAggregator for the whole container, so every publisher and subscriber
            // gets the same instance; Autofac's default gives the other types a new instance on
            // each resolve.
            builder.RegisterType<EventAggregator>().As<IEventAggregator>().SingleInstance();
            // Each object that asks for a context gets its own TPMSDbContext.
            builder.RegisterType<TPMSDbContext>().AsSelf();
            builder.RegisterType<LookupDataService>().AsImplementedInterfaces();
            builder.RegisterType<VehiculeRepository>().As<IVehiculeRepository>();
            builder.RegisterType<MessageDialogService>().As<IMessageDialogService>();

            builder.RegisterType<NavigationViewModel>().As<INavigationViewModel>();
            builder.RegisterType<VehiculeDetailViewModel>().As<IVehiculeDetailViewModel>();
            builder.RegisterType<MainViewModel>().AsSelf();
            builder.RegisterType<LoginViewModel>().As<ILoginViewModel>();
            // App resolves MainWindow at startup, and its constructor pulls in MainViewModel.
            builder.RegisterType<MainWindow>().AsSelf();

            return builder.Build();
        }
    }
}
