/*
 * Published to open the detail named by ViewModelName for the entity with this Id.
 */
using Prism.Events;

namespace TPMS.UI.Events
{
    public class OpenDetailViewEvent : PubSubEvent<OpenDetailViewEventArgs>
    {
    }

    public class OpenDetailViewEventArgs
    {
        public int Id { get; set; }
        public string ViewModelName { get; set; }
    }
}
