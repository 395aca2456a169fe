/*
 * Records one transfer for a vehicle: when it happened, which transfer code applied, and a
 * required text value of up to 200 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TPMS.Model
{
    public class TransferHistory
    {
        [Key]
        public int Id { get; set; }

        public int VehiculeId { get; set; }

        public Vehicule Vehicule { get; set; }

        public DateTime TransferDateTime { get; set; }

        public int CodeTransfertId { get; set; }

        public CodeTransfert CodeTransfert { get; set; }

        [Required]
        [StringLength(200)]
        public string Valeur { get; set; }
    }
}
