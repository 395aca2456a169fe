/*
 * Flat row that joins a tire position's sequence, description, image and axle code with a vehicle
 * id and a pressure in psi.
 */
namespace TPMS.Model
{
    public class VehiculePneuData
    {
        public int Id { get; set; }
        public short Sequence { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public string IdCodeEssieu { get; set; }
        public int VehiculeId { get; set; }
        public int PressionPsi { get; set; }
    }
}
