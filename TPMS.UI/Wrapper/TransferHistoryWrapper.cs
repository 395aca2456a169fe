/*
 * Wraps a TransferHistory for binding.
 */
using TPMS.Model;

namespace TPMS.UI.Wrapper
{
    public class TransferHistoryWrapper : ModelWrapper<TransferHistory>
    {
        public TransferHistoryWrapper(TransferHistory model) : base(model)
        {
        }
    }
}
