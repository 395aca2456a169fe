/*
 * Tire position entity with counts, a sequence, a description and an image. It also holds the axle
 * code and axle type code as strings, the transfer code it belongs to, and its valves.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TPMS.Model
{
    public class Pneu
    {
        public Pneu()
        {
            // Valves starts as an empty collection, so valves can be added before anything is
            // loaded.
            Valves = new System.Collections.ObjectModel.Collection<Valve>();
        }

        [Key]
        public int Id { get; set; }

        public short NbPneu { get; set; }

        public short NbRemplacement { get; set; }

        public short Sequence { get; set; }

        [StringLength(50)]
        public string Description { get; set; }

        [StringLength(150)]
        public string Image { get; set; }

        /// <summary>
        /// Holds a CodeEssieu number as text, such as "1". ModelHelper turns it back into the enum
        /// name for display.
        /// </summary>
        [Required]
        [StringLength(10)]
        public string IdCodeEssieu { get; set; }

        [Required]
        [StringLength(10)]
        public string IdCodeTypeEssieu { get; set; }

        public int CodeTransfertId { get; set; }

        public CodeTransfert CodeTransfert { get; set; }

        public ICollection<Valve> Valves { get; set; }

        
    }
}
