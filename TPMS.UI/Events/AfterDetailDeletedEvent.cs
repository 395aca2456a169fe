/*
 * Published after a detail is deleted.
 */
using Prism.Events;

namespace TPMS.UI.Events
{
    public class AfterDetailDeletedEvent : PubSubEvent<AfterDetailDeletedEventArgs>
    {
    }

    /// <summary>
    /// Payload: the Id of the deleted entity and the name of the view model whose detail it was.
    /// </summary>
    public class AfterDetailDeletedEventArgs
    {
        public int Id { get; set; }
        public string ViewModelName { get; set; }
    }
}
