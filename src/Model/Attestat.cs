/*
 * Stored certificate record with its subject grades; the required fields and length limits mirror
 * the Attestats table columns that BlankContext creates.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace FillBlank.Model
{
    public class Attestat
    {
        /// <summary>
        /// Grades start as an empty collection, so a new record can take grades before it is saved.
        /// </summary>
        public Attestat()
        {
            SubjectGrades = new ObservableCollection<SubjectGrade>();
        }

        [Key]
        public int Id { get; set; }

        [Required]
        public DateTime D1 { get; set; }// Дата выдачи аттестата 

        [Required]
        [MaxLength(80)]
        public string D2 { get; set; }// Ученик

        [MaxLength(4)]
        public string D3 { get; set; }// Серия аттестата

        [MaxLength(40)]
        public string D5 { get; set; }// Номер аттестата

        [MaxLength(40)]
        public string D7 { get; set; }// рег. номер
        
        [MaxLength(640)]
        public string F1 { get; set; }// Представитель 

        [MaxLength(20)]
        public string F4 { get; set; }// Регистрационный номер

        public DateTime F6 { get; set; } // Дата выдачи аттестата

        /// <summary>
        /// EF maps this through SubjectGrade.Attestat to the Attestat_Id column.
        /// </summary>
        public ObservableCollection<SubjectGrade> SubjectGrades { get; set; }

    }
}
