/*
 * Entity for one named property row, keyed jointly by Id and Property, with two text values, a
 * binary value stored as an image column, and a version number.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TPMS.Model
{
    public class DTProperty
    {
        /// <summary>
        /// The Column Order values set the composite key sequence: Id first, Property second.
        /// </summary>
        [Key]
        [System.ComponentModel.DataAnnotations.Schema.Column(Order = 0)]
        public int Id { get; set; }
        public int? ObjectId { get; set; }
        [Key]
        [System.ComponentModel.DataAnnotations.Schema.Column(Order = 1)]
        [StringLength(64)]
        public string Property { get; set; }
        [StringLength(255)]
        public string Value { get; set; }
        [StringLength(255)]
        public string Uvalue { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "image")]
        public byte[] Lvalue { get; set; }
        public int Version { get; set; }
    }
}
