/*
 * Wraps one SubjectGrade in a settable property to pass it as one object.
 */
using FillBlank.Model;

namespace FillBlank.MessageInfrastructure
{
    public class GradeMessageCommunicator
    {
        public SubjectGrade MesComSubjectGrad { get; set; }
    }
}
