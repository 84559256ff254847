/*
 * Wraps one SubjectName in a settable property to pass it as one object.
 */
using FillBlank.Model;

namespace FillBlank.MessageInfrastructure
{
    public class ChangeSubjectNameMessageCommunicator
    {
        public SubjectName MesComSubjectName { get; set; }
    }
}
