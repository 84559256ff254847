/*
 * Wraps an IDataService in a settable property to pass it as one object.
 */
using FillBlank.Model;

namespace FillBlank.MessageInfrastructure
{
    public class DialogMessageCommunicator
    {
        public IDataService MesComIDataService { get; set; }
    }
}
