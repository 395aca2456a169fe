/*
 * Shows a text and title in a standard WPF message box and turns the box's result into the
 * application's own dialog result for view models.
 */
using System.Windows;

namespace TPMS.UI.Views.Services
{
    public class MessageDialogService : IMessageDialogService
    {
        
        public MessageDialogResult ShowOkCancelDialog(string text, string title)
        {
            var result =
                MessageBox.Show(text, title,
                MessageBoxButton.OKCancel);
            return result == MessageBoxResult.OK ? MessageDialogResult.OK : MessageDialogResult.Cancel;
        }
    }
}
