/*
 * Wraps one Attestat in a settable property to pass it as one object.
 */
using FillBlank.Model;

namespace FillBlank.MessageInfrastructure
{
    public class AttestatMessageCommunicator
    {
        public Attestat MesComAttestat { get; set; }
    }
}
