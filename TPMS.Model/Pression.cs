/*
 * Entity for the pressure in psi set for one axle code of a vehicle and axle type, with who last
 * changed it and when.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TPMS.Model
{
    public class Pression
    {
        [Key]
        public int Id { get; set; }

        public int VehiculeId { get; set; }
        public Vehicule Vehicule { get; set; }

        public int TypeEssieuId { get; set; }
        public TypeEssieu TypeEssieu { get; set; }

        /// <summary>
        /// Holds a CodeEssieu number as text, limited to 10 characters.
        /// </summary>
        [Required]
        [StringLength(10)]
        public string IdCodeEssieu { get; set; }
        public int PressionPsi { get; set; }

        [Required]
        [StringLength(50)]
        public string UpdatedBy { get; set; }
        public DateTime UpdatedDateTime { get; set; }

        /// <summary>
        /// Computed on each read and not stored. "2" gives "DRIVE", and text that does not parse
        /// gives "NONE".
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string EssieuDescription {
            get
            {
                return ModelHelper.EnumConvertToCodeEssieu(IdCodeEssieu).ToString();
            }
        }

    }
}
