/*
 * Holds a new name entered by the user and an OK command. Setting NewName raises a change
 * notification so bound views update. Running OK sends the string SubDialogClose through the
 * default messenger to every string recipient.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Input;

namespace FillBlank.ViewModel
{
    public class ChangeNameViewModel : ViewModelBase
    {

        private string _name;

        public string NewName
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("NewName"); }
        }


        public ChangeNameViewModel()
        {
            _name = "";
            this.SetName("Корректировка имени");
            OK = new RelayCommand(() => OkExecute(), () => CanOkExecute());
        }
        public ICommand OK { get; private set; }
        private void OkExecute()
        {
            Messenger.Default.Send<string>("SubDialogClose");
        }

        /// <summary>
        /// Always returns true, so OK stays enabled whatever NewName holds, even when it is empty.
        /// </summary>
        private bool CanOkExecute()
        {
            return true;
        }
    }
}
