/*
 * Plain pair of an integer Id and its display text.
 */
using System.ComponentModel.DataAnnotations;

namespace TPMS.Model
{
    public class LookupVehiculeItem
    {
        public int Id { get; set; }
        public string DisplayMember { get; set; }
    }
}
