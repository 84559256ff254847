/*
 * Subject name row, whose Name is required and at most 160 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace FillBlank.Model
{
    public class SubjectName
    {
        [Key]
        public int Id { get; set; }
        [Required, MaxLength(160)]
        public string Name { get; set; }
    }
}
