/*
 * Wraps one SubjectName in a settable property to pass it as one object.
 */
using FillBlank.Model;

using System.ComponentModel.DataAnnotations;

namespace FillBlank.MessageInfrastructure
{
    public class DeleteSubjectNameMessageCommunicator
    {
        public SubjectName MesComSubjectName { get; set; }
    }
}
