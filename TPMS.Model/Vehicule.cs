/*
 * Vehicle entity holding identifying codes with fixed maximum lengths, the TPMS option flag, tire
 * counts, client, pressure and order codes, the manufacturer number, and who last updated it. It
 * owns collections of valves, transfer histories and pressures, which the constructor creates
 * empty. Four unmapped Pression slots for the front, drive, spare and tag axles are not stored and
 * stay null until code assigns them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TPMS.Model
{
    public class Vehicule
    {
        /// <summary>
        /// The collections start empty, so child records can be added to a new vehicle before it is
        /// saved and loops need no null checks.
        /// </summary>
        public Vehicule()
        {
            Valves = new System.Collections.ObjectModel.Collection<Valve>();
            TransferHistories = new System.Collections.ObjectModel.Collection<TransferHistory>();
            Pressions = new System.Collections.ObjectModel.Collection<Pression>();
        }

        [Key]
        public int Id { get; set; }

        /// <summary>
        /// Required with a maximum of 6 characters, so this code cannot be empty or longer.
        /// </summary>
        [Required]
        [StringLength(6)]
        public string CodeVehicule { get; set; }

        [StringLength(18)]
        public string Vin { get; set; }

        [StringLength(18)]
        public string CodeModel { get; set; }

        [StringLength(11)]
        public string CodeChassis { get; set; }

        public bool OptionTPMS { get; set; }

        [StringLength(3)]
        public string PaysClient { get; set; }

        public short NbPneu { get; set; }

        public short NbRemplacement { get; set; }

        [Required]
        [StringLength(10)]
        public string CodeClient { get; set; }

        [Required]
        [StringLength(18)]
        public string CodePression { get; set; }

        [Required]
        [StringLength(12)]
        public string CodeProductionOrder { get; set; }

        [Required]
        [StringLength(10)]
        public string CodeCommandOrder { get; set; }

        [Required]
        [StringLength(50)]
        public string UpdatedBy { get; set; }

        /// <summary>
        /// An int is never null, so Required still accepts 0 here.
        /// </summary>
        [Required]
        public int Id_manufacturier { get; set; }

        public DateTime UpdatedDate { get; set; }

        public ICollection<Valve> Valves { get; set; }

        public ICollection<TransferHistory> TransferHistories { get; set; }

        public ICollection<Pression> Pressions { get; set; }


        /// <summary>
        /// Each of these four slots matches one CodeEssieu value. Nothing in this class fills them
        /// from Pressions.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Pression PressionFront { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Pression PressionDrive { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Pression PressionSpare { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Pression PressionTag { get; set; }

    }
}
