/*
 * Wraps a Vehicule for binding.
 */
using System.Collections.Generic;
using TPMS.Model;

namespace TPMS.UI.Wrapper
{
    public class VehiculeWrapper : ModelWrapper<Vehicule>
    {
        public VehiculeWrapper(Vehicule model) : base(model)
        {
        }

        /// <summary>
        /// Read straight from the model, with no setter, so it raises no PropertyChanged.
        /// </summary>
        public int Id => Model.Id;

        /// <summary>
        /// Each property below goes through GetValue and SetValue, which look up the Vehicule
        /// property of the same name, so a wrapper property without a matching model property fails
        /// at run time.
        /// </summary>
        public string CodeVehicule
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string CodeModel
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string Vin
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public short NbPneu
        {
            get { return GetValue<short>(); }
            set { SetValue(value); }
        }

        public short NbRemplacement
        {
            get { return GetValue<short>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Returns the model's own collection, so adding a valve through it changes the Vehicule
        /// without raising PropertyChanged.
        /// </summary>
        public ICollection<Valve> Valves => Model.Valves;

        public ICollection<Pression> Pressions
        {
            get { return GetValue<ICollection<Pression>>(); }
            set { SetValue(value); }
        }
    }
}
