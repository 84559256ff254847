/*
 * Exercises DataService against the SQLite database file itself. Each test creates its own
 * subjects and attestats through one DataService, then reads them back through a fresh DataService
 * or BlankContext, so the assertions see what reached the file rather than what the writing
 * context holds in memory. Test parallelization is turned off for the whole assembly, so no two
 * tests write the shared file at once. Tests that open the database are marked DatabaseFact, which
 * skips them on any process architecture other than x64.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using FillBlank.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FillBlank.Tests
{
    /// <summary>
    /// A test that opens the database, skipped where System.Data.SQLite has no native library.
    /// </summary>
    public sealed class DatabaseFactAttribute : FactAttribute
    {
        public DatabaseFactAttribute()
        {
            // A 32-bit x86 or Arm64 process gets a skip reason, and xUnit then reports the test as
            // skipped instead of running it.
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
                Skip = "System.Data.SQLite 1.0.115.5 has no native library for "
                       + RuntimeInformation.ProcessArchitecture + " here";
        }
    }

    /// <summary>
    /// DataService on the SQLite file that App.config names, as the program opens it. All tests
    /// share that file, so each one makes and checks its own rows.
    /// </summary>
    public class DataServiceTests
    {
        /// <summary>
        /// ToArray runs the Select at once, so each name is inserted exactly once; left lazy, every
        /// enumeration would insert the rows again. The ids keep the order of the names, so callers
        /// can pair them with marks by index.
        /// </summary>
        private static int[] CreateSubjects(DataService service, params string[] names) =>
            names.Select(name => service.CreateSubjectName(new SubjectName { Name = name })).ToArray();

        /// <summary>
        /// Grade i pairs nameIds[i] with markIds[i], so markIds needs at least as many entries as
        /// nameIds or the indexing throws. For example, three subjects with marks 13, 6, 11 give
        /// three grades in that order.
        /// </summary>
        private static Attestat NewAttestat(string student, int[] nameIds, params int[] markIds)
        {
            // F4 takes the first eight hex digits of a new GUID, so attestats made by different
            // tests or runs differ there.
            var attestat = new Attestat
            {
                D1 = new DateTime(2024, 6, 25),
                D2 = student,
                D3 = "2024",
                D5 = "0012345",
                D7 = "17",
                F1 = "Директор\nИванова И. И.",
                F4 = "R-" + Guid.NewGuid().ToString("N").Substring(0, 8),
                F6 = new DateTime(2024, 6, 26)
            };
            for (var i = 0; i < nameIds.Length; i++)
                attestat.SubjectGrades.Add(new SubjectGrade { NameId = nameIds[i], MarkId = markIds[i] });
            return attestat;
        }

        /// <summary>
        /// A new DataService for each call, so the result comes from the file and not from the
        /// context that wrote it. SingleOrDefault gives null for a deleted id.
        /// </summary>
        private static Attestat Load(int id)
        {
            using (var service = new DataService())
                return service.GetAttestats().SingleOrDefault(a => a.Id == id);
        }

        // Attestats with their grades

        [DatabaseFact]
        public void CreatedAttestatComesBackWithItsFieldsAndGradesInTheOrderAdded()
        {
            int id;
            int[] subjects;
            Attestat saved;
            using (var service = new DataService())
            {
                subjects = CreateSubjects(service, "Алгебра", "Геометрия", "Физика");
                saved = NewAttestat("Петров Пётр Петрович", subjects, 13, 6, 11);
                id = service.CreateAttestat(saved);
            }

            var loaded = Load(id);

            Assert.NotEqual(0, id);
            Assert.Equal(saved.D1, loaded.D1);
            Assert.Equal(saved.D2, loaded.D2);
            Assert.Equal(saved.D3, loaded.D3);
            Assert.Equal(saved.D5, loaded.D5);
            Assert.Equal(saved.D7, loaded.D7);
            Assert.Equal(saved.F1, loaded.F1);
            Assert.Equal(saved.F4, loaded.F4);
            Assert.Equal(saved.F6, loaded.F6);
            // Assert.Equal compares these as sequences, so the grades must load in the order they
            // were added, not merely as the same set.
            Assert.Equal(subjects, loaded.SubjectGrades.Select(g => g.NameId));
            Assert.Equal(new[] { 13, 6, 11 }, loaded.SubjectGrades.Select(g => g.MarkId));
        }

        [DatabaseFact]
        public void EditToALoadedAttestatIsKeptByUpdate()
        {
            int id;
            int[] subjects;
            using (var service = new DataService())
            {
                subjects = CreateSubjects(service, "История", "Химия");
                id = service.CreateAttestat(NewAttestat("Сидоров Сидор", subjects.Take(1).ToArray(), 12));
            }
            using (var service = new DataService())
            {
                var loaded = service.GetAttestats().Single(a => a.Id == id);
                loaded.D2 = "Сидоров Сидор Сидорович";
                // Editing one existing grade and adding another means UpdateAttestat has to both
                // change and insert child rows.
                loaded.SubjectGrades[0].MarkId = 13;
                loaded.SubjectGrades.Add(new SubjectGrade { NameId = subjects[1], MarkId = 5 });
                // UpdateAttestat is expected to return the attestat's own id.
                Assert.Equal(id, service.UpdateAttestat(loaded));
            }

            var reloaded = Load(id);

            Assert.Equal("Сидоров Сидор Сидорович", reloaded.D2);
            // 13 is the edited first mark and 5 the grade added afterwards.
            Assert.Equal(new[] { 13, 5 }, reloaded.SubjectGrades.Select(g => g.MarkId));
        }

        [DatabaseFact]
        public void DeleteAttestatRemovesItAndItsGrades()
        {
            int id;
            using (var service = new DataService())
                id = service.CreateAttestat(NewAttestat("Удаляемый Ученик", CreateSubjects(service, "Музыка", "Труд"), 3, 4));
            using (var service = new DataService())
                service.DeleteAttestat(service.GetAttestats().Single(a => a.Id == id));

            Assert.Null(Load(id));
            // Queried through BlankContext directly, because the deleted attestat can no longer be
            // loaded to reach its grades.
            using (var context = new BlankContext())
                Assert.Empty(context.SubjectGrades.Where(g => g.Attestat.Id == id));
        }

        [DatabaseFact]
        public void DeleteGradeRemovesThatGradeOnly()
        {
            int id;
            int[] subjects;
            using (var service = new DataService())
            {
                subjects = CreateSubjects(service, "Биология", "География", "Литература");
                id = service.CreateAttestat(NewAttestat("Кузнецов Илья", subjects, 13, 12, 11));
            }
            using (var service = new DataService())
                service.DeleteGrade(service.GetAttestats().Single(a => a.Id == id).SubjectGrades[1]);

            Assert.Equal(new[] { subjects[0], subjects[2] }, Load(id).SubjectGrades.Select(g => g.NameId));
        }

        // Subject names

        [DatabaseFact]
        public void UpdateSubjectNameRenamesInTheFileAndInTheLoadedCopy()
        {
            int id;
            using (var service = new DataService())
            {
                var loaded = new SubjectName { Name = "Информатика" };
                id = service.CreateSubjectName(loaded);
                Assert.NotEqual(0, id);

                // A separate SubjectName carrying the same id, not the loaded instance; the next
                // assert requires the loaded instance to show the new name as well.
                service.UpdateSubjectName(new SubjectName { Id = id, Name = "Информатика и ИКТ" });

                Assert.Equal("Информатика и ИКТ", loaded.Name);
            }
            using (var service = new DataService())
                Assert.Equal("Информатика и ИКТ", service.GetSubjectNames().Single(s => s.Id == id).Name);
        }

        [DatabaseFact]
        public void DeleteSubjectNameRemovesTheNameAndItsGrades()
        {
            int id;
            int[] subjects;
            // main loads the attestats before the delete, so its context already holds the grade
            // that the delete removes.
            using (var main = new DataService())
            using (var service = new DataService())
            {
                subjects = CreateSubjects(service, "Черчение", "Астрономия");
                var saved = NewAttestat("Морозова Анна", subjects, 13, 12);
                id = service.CreateAttestat(saved);
                main.GetAttestats();
                service.DeleteSubjectName(service.GetSubjectNames().Single(s => s.Id == subjects[0]));

                // The service that deleted and one that had the grades loaded keep the rest alone.
                Assert.Equal(new[] { subjects[1] }, saved.SubjectGrades.Select(g => g.NameId));
                Assert.Equal(new[] { subjects[1] }, main.GetAttestats().Single(a => a.Id == id).SubjectGrades.Select(g => g.NameId));
            }

            using (var service = new DataService())
                Assert.DoesNotContain(service.GetSubjectNames(), s => s.Id == subjects[0]);
            // Checked again through a fresh service, so the grade is gone from the file and not
            // only from the two contexts.
            Assert.Equal(new[] { subjects[1] }, Load(id).SubjectGrades.Select(g => g.NameId));
        }
    }
}
