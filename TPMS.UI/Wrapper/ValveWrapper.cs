/*
 * Wraps a Valve for binding.
 */
using TPMS.Model;

namespace TPMS.UI.Wrapper
{
    public class ValveWrapper : ModelWrapper<Valve>
    {
        public ValveWrapper(Valve model) : base(model)
        {
        }

        /// <summary>
        /// Reads and writes Valve.NoSerie by reflection on this property's name, raising
        /// PropertyChanged and checking the model's annotations.
        /// </summary>
        public string NoSerie
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
    }
}
