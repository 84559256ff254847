/*
 * A window that closes itself when the string MainDialogClose is sent through the default
 * messenger; it ignores every other string message.
 */
using GalaSoft.MvvmLight.Messaging;
using System.Windows;

namespace FillBlank
{
    /// <summary>
    /// Логика взаимодействия для DialogView.xaml
    /// </summary>
    public partial class DialogView : Window
    {
        private void GetOper(string oper)
        {
            if (oper == "MainDialogClose")
            {
                Close();
            }
        }

        public DialogView()
        {
            InitializeComponent();
            Messenger.Default.Register<string>(this, GetOper);
        }
    }
}
