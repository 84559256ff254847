/*
 * Data access contract for attestats and subject names, plus grade deletion. In DataService,
 * Create returns the new Id, Update returns the entity's Id and Delete returns 0.
 */
using System.Collections.ObjectModel;

namespace FillBlank.Model
{
    public interface IDataService
    {
        #region Работа с аттестатами
        ObservableCollection<Attestat> GetAttestats();
        int CreateAttestat(Attestat dpl);
        int UpdateAttestat(Attestat dpl);
        int DeleteAttestat(Attestat dpl);
        #endregion
        #region Работа с предметом
        ObservableCollection<SubjectName> GetSubjectNames();
        int CreateSubjectName(SubjectName spl);
        int UpdateSubjectName(SubjectName spl);
        int DeleteSubjectName(SubjectName spl);
        int DeleteGrade(SubjectGrade grd);
        #endregion
    }
}
