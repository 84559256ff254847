using System.Windows;
using System.Windows.Controls;

namespace FillBlank
{
    /// <summary>
    /// Логика взаимодействия для ChangeNameView.xaml
    /// </summary>
    public partial class ChangeNameView : UserControl
    {
        /// <summary>
        /// Code-behind only builds the XAML.
        /// </summary>
        public ChangeNameView()
        {
            InitializeComponent();
        }
    }
}
