/*
 * Valve entity linking a vehicle to a tire position, with a serial number and its last update. Two
 * read-only properties build display text from the linked Pneu.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TPMS.Model
{
    public class Valve
    {
        [Key]
        public int Id { get; set; }

        public int VehiculeId { get; set; }

        public Vehicule Vehicule { get; set; }

        public int PneuId { get; set; }

        public Pneu Pneu { get; set; }
               
        [StringLength(10)]
        public string NoSerie { get; set; }

        [Required]
        [StringLength(50)]
        public string UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; }

        /// <summary>
        /// Reads Pneu.IdCodeEssieu, so Pneu must be loaded first or this throws. A value of "4"
        /// gives "SPARE".
        /// </summary>
        public String CodeEssieu { 
            get {
                return ModelHelper.EnumConvertToCodeEssieu(Pneu.IdCodeEssieu).ToString();
            } 
        }
        [System.ComponentModel.DataAnnotations.Schema.NotMapped()]
        public string TireInfos {
            get
            {
                // UpdatedDate is formatted with the current culture's default date and time
                // format.
                return "Code: [" + CodeEssieu + "-" + Pneu.Description + "] Upadted (Modifié le): [" +  UpdatedDate.ToString() + "]  By (Par): [" + UpdatedBy + "]";
            }
            
        }
    }
}
