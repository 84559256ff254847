using System.Windows;

namespace FillBlank
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>

    public partial class MainWindow : Window
    {
        /// <summary>
        /// The window is the shell of the MainViewModel form: its DataContext comes from the
        /// Locator resource, and its three buttons are bound to that view model's commands.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
