/*
 * Shows subject names from the shared subject singleton in a data grid and keeps that grid
 * current. The constructor fills the grid once, then registers for three message types through the
 * default messenger. Whenever an add, change or delete message arrives, the grid's items source is
 * replaced with a new result of GetSubjectNames from the same singleton instance.
 */
using FillBlank.Singleton;
using FillBlank.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;

namespace FillBlank
{
    /// <summary>
    /// Логика взаимодействия для BlankView.xaml
    /// </summary>
    public partial class BlankView : UserControl
    {
        //Ссылка на синглтон предметов
        SubjectNameSingleton subjectNameSingleton;
        private void ReceiveAddSubjectName()
        {
           // Assigning ItemsSource again, rather than editing it in place, makes the grid show
           // whatever list the singleton returns now.
           Messenger.Default.Register<MessageInfrastructure.AddSubjectNameMessageCommunicator>
               (this, (message) => dgr_SubjectName.ItemsSource = subjectNameSingleton.GetSubjectNames());
        }
        private void ReceiveChangeSubjectName()
        {
            Messenger.Default.Register<MessageInfrastructure.ChangeSubjectNameMessageCommunicator>
                (this, (message) => dgr_SubjectName.ItemsSource = subjectNameSingleton.GetSubjectNames());
        }
        private void ReceiveDeleteSubjectName()
        {
            Messenger.Default.Register<MessageInfrastructure.DeleteSubjectNameMessageCommunicator>
                (this, (message) => dgr_SubjectName.ItemsSource = subjectNameSingleton.GetSubjectNames());
        }
        public BlankView()
        {
            InitializeComponent();
            subjectNameSingleton = SubjectNameSingleton.Instance();
            dgr_SubjectName.ItemsSource = subjectNameSingleton.GetSubjectNames();

            ReceiveAddSubjectName();
            ReceiveDeleteSubjectName();
            ReceiveChangeSubjectName();
        }
    }
}
