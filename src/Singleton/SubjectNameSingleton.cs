/*
 * Process-wide holder of a DataService, created on the first call to Instance and reused
 * afterwards. Because it owns its own DataService, its entities are tracked by a context separate
 * from any other DataService. GetSubjectNames returns a fresh collection on each call.
 */
using System;
using FillBlank.Model;
using System.Collections.ObjectModel;

namespace FillBlank.Singleton
{
    internal class SubjectNameSingleton :  IDisposable
    {
        static SubjectNameSingleton uniqueInstance;
        private DataService _Proxy;
        protected SubjectNameSingleton()
        {
            _Proxy = new DataService();
        }

        /// <summary>
        /// Exposes that same DataService for operations beyond listing subject names.
        /// </summary>
        public DataService GetProxy
        {
            get { return _Proxy; }
        }
        private ObservableCollection<SubjectName> InitSubjectNames()
        {
            ObservableCollection<SubjectName> _subjectNames = new ObservableCollection<SubjectName>();

            foreach (SubjectName pls in _Proxy.GetSubjectNames())
            {
                _subjectNames.Add(pls);
            }
            return _subjectNames;
        }

        public ObservableCollection<SubjectName> GetSubjectNames()
        {
            return InitSubjectNames();
        }
        public static SubjectNameSingleton Instance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new SubjectNameSingleton();
            }
            return uniqueInstance;
        }
        /// <summary>
        /// Disposing releases the DataService and its context.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                _Proxy.Dispose();

        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

   }
}
