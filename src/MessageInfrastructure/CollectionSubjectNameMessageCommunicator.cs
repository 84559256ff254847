/*
 * Wraps an observable collection of SubjectName items in a settable property to pass it as one
 * object.
 */
using System.Collections.ObjectModel;
using FillBlank.Model;

namespace FillBlank.MessageInfrastructure
{
    public class CollectionSubjectNameMessageCommunicator
    {
        public ObservableCollection<SubjectName> MesComCollectionSubjectName { get; set; }

    }
}
