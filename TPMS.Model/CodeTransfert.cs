/*
 * Entity keyed by Id with a Description of at most 50 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace TPMS.Model
{
    public class CodeTransfert
    {
        [Key]
        public int Id { get; set; }

        [StringLength(50)]
        public string Description { get; set; }
    }
}
