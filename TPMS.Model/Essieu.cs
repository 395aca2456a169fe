/*
 * Entity whose only property is its integer key, Id.
 */
using System.ComponentModel.DataAnnotations;

namespace TPMS.Model
{
    public class Essieu
    {
        [Key]
        public int Id { get; set; }
    }
}
