/*
 * Manufacturer entity with its own key Id, a separate manufacturer number, and a name stored in
 * the Marque column.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TPMS.Model
{
    public class Manufacturier
    {
        [Key]
        public int Id { get; set; }
        public int Id_manufacturier { get; set; }
        [Column("Marque")]
        [StringLength(50)]
        public string Name { get; set; }
    }
}
