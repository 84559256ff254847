/*
 * Stores and loads attestats, their grades and subject names through one BlankContext that lives
 * as long as the service. Entities it returns stay tracked by that context, so callers edit them
 * in place and UpdateAttestat only saves the pending changes. Subject name updates and deletes go
 * through raw SQL, with extra steps to keep the tracked copies in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace FillBlank.Model
{
    public class DataService : IDataService, IDisposable
    {
        #region Datebase

        private BlankContext context;
        public DataService()
        {
            context = new BlankContext();
        }

        #endregion
 
        #region Работа с аттестатами

        public ObservableCollection<Attestat> GetAttestats()
        {
            ObservableCollection<Attestat> _attestats = new ObservableCollection<Attestat>();
            // Loading all grades first lets EF fix them up into each attestat's SubjectGrades
            // while the attestats are enumerated. Stored grades that the load no longer finds (a
            // subject name deleted through another context) are detached, so they leave those lists.
            List<SubjectGrade> storedGrades = context.SubjectGrades.ToList();
            // Grades with Id 0 have been added but not yet saved, so they are kept.
            foreach (SubjectGrade grd in context.SubjectGrades.Local.Except(storedGrades).Where(g => g.Id != 0).ToList())
                context.Entry(grd).State = EntityState.Detached;
            // Repeated calls hand back the same tracked Attestat objects in a new collection.
            foreach (Attestat att in context.Attestats)
            {
                // Reverses each attestat's grades in place: [a,b,c] becomes [c,a,b] after c moves
                // and [c,b,a] after b moves; Move keeps the same collection instance.
                List<SubjectGrade> lstGrade = new List<SubjectGrade>(att.SubjectGrades);
                lstGrade.Reverse();
                for (int ij = 0; ij < lstGrade.Count; ij++)
                {
                    att.SubjectGrades.Move(att.SubjectGrades.IndexOf(lstGrade[ij]), ij);
                }
                _attestats.Add(att);
            }
            return _attestats;
        }

        public int CreateAttestat(Attestat dpl)
        {
            // Add marks the attestat and its grades as new, and SaveChanges fills in the generated
            // Id that is returned.
            context.Attestats.Add(dpl);
            context.SaveChanges();
            return dpl.Id;
        }

        public int UpdateAttestat(Attestat dpl)
        {
            // Saves every pending change in the context, not only dpl's; dpl must be an entity
            // this context tracks.
            context.SaveChanges();
            return dpl.Id;
        }

        public int DeleteAttestat(Attestat dpl)
        {
            // Grades go first because Attestat_Id is a required foreign key; the result is always
            // 0.
            context.SubjectGrades.RemoveRange(dpl.SubjectGrades);
            context.Attestats.Remove(dpl);
            context.SaveChanges();
            return 0;
        }

        #endregion

        #region Работа с предметами

        public ObservableCollection<SubjectName> GetSubjectNames()
        {
            ObservableCollection<SubjectName> _subjects = new ObservableCollection<SubjectName>();

            foreach (SubjectName pls in context.SubjectNames)
            {
                _subjects.Add(pls);
            }
            return _subjects;
        }

        public int CreateSubjectName(SubjectName spl)
        {
            context.SubjectNames.Add(spl);
            context.SaveChanges();
            return spl.Id;
        }

        public int UpdateSubjectName(SubjectName spl)
        {
            // The name is passed as a parameter, and the Id is an int, so only digits are
            // concatenated.
            string _command = "UPDATE SubjectNames Set Name = {0} WHERE Id = " + spl.Id.ToString();
            context.Database.ExecuteSqlCommand(_command, spl.Name);
            context.SaveChanges();

            // The raw UPDATE bypasses tracking, and EF queries do not overwrite tracked values, so
            // the tracked copy with this Id gets the new name by hand.
            foreach (SubjectName sub in context.SubjectNames)
            {
                if (sub.Id == spl.Id)
                {
                    sub.Name = spl.Name;
                }
            }
            return spl.Id;
        }

        public int DeleteGrade(SubjectGrade grd)
        {
            context.SubjectGrades.Remove(grd);
            context.SaveChanges();
            return 0;
        }

        public int DeleteSubjectName(SubjectName spl)
        {
            // The subject's grades are deleted first. Nothing in the schema cascades from
            // SubjectNames. Those this context tracks go through it, so they leave their attestats.
            context.SubjectGrades.RemoveRange(context.SubjectGrades.Local.Where(g => g.NameId == spl.Id).ToList());
            context.SaveChanges();
            // Also catches this subject's grades that the context never loaded.
            string _command = "DELETE FROM SubjectGrades  WHERE NameId = " + spl.Id.ToString();
            context.Database.ExecuteSqlCommand(_command);
            context.SaveChanges();

            // A tracked SubjectName for this Id, if any, stays in the context's local cache after
            // this raw delete.
            string _command1 = "DELETE FROM SubjectNames  WHERE Id = " + spl.Id.ToString();
            context.Database.ExecuteSqlCommand(_command1);
            context.SaveChanges();
            return 0;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Disposing releases the context, after which no data method of the service can be used.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                context.Dispose();

        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
 
    }

}
