/*
 * Lets view models ask an OK or Cancel question and get back one of two results.
 */
namespace TPMS.UI.Views.Services
{
    public interface IMessageDialogService
    {
        MessageDialogResult ShowOkCancelDialog(string text, string title);
    }

    public enum MessageDialogResult
    {
        OK,
        Cancel
    }
}
