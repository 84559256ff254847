/*
 * One subject mark on an attestat; NameId and MarkId are plain integers.
 */
using System.ComponentModel.DataAnnotations;

namespace FillBlank.Model
{
    public class SubjectGrade
    {
        [Key]
        public int Id { get; set; }
        public int NameId { get; set; }
        public int MarkId { get; set; }
        public Attestat Attestat { get; set; }
    }
}
