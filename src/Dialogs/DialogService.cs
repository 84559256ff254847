/*
 * Shows message boxes and modal dialogs for view models. ShowDialog puts the view model into a
 * DialogView owned by the main window and blocks. A String message "SubDialogClose" sent through
 * the default Messenger closes the dialog opened last.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;


namespace FillBlank.Dialogs
{
    public class DialogService : IDialogService
    {
        private static IDialogService _instance;
        /// <summary>
        /// Created on first access; later reads return the same object.
        /// </summary>
        public static IDialogService Instance
        {
            get {
                if (_instance == null)
                {
                    _instance = new DialogService();
                }
                return _instance;
            }
        }
        public MessageBoxResult ShowMessageBox(string content, string title, MessageBoxButton buttons)
        {
            return System.Windows.MessageBox.Show(content, title, buttons);
        }

        /// <summary>
        /// Holds only the most recent dialog, which is the one a close message shuts.
        /// </summary>
        private DialogView dialog;
        private void GetOper(string oper)
        {
            // Any other string message is ignored.
            if (oper == "SubDialogClose")
            {
                dialog.Close();
            }
        }
        public void ShowDialog(ViewModelBase viewModel, String title)
        {
            // Registration has to happen before ShowDialog, which blocks until the dialog closes.
            // The earlier one is dropped first, so GetOper runs once per message.
            Messenger.Default.Unregister<String>(this, GetOper);
            Messenger.Default.Register<String>(this, GetOper);
            dialog = new DialogView() { DataContext = viewModel };
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowInTaskbar = false;
            dialog.Title = title;
            dialog.ShowDialog();
        }
    }
}
