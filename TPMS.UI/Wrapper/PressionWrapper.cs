/*
 * Wraps a Pression for binding.
 */
using TPMS.Model;

namespace TPMS.UI.Wrapper
{
    public class PressionWrapper : ModelWrapper<Pression>
    {
        public PressionWrapper(Pression model) : base(model)
        {
        }
    }
}
