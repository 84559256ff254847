/*
 * Code-behind for a user control that only loads its markup in the constructor and holds no logic
 * of its own.
 */
using FillBlank.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;

namespace FillBlank
{
    /// <summary>
    /// Логика взаимодействия для ParamsView.xaml
    /// </summary>
    public partial class ParamsView : UserControl
    {
        public ParamsView()
        {
            InitializeComponent();
        }
    }
}
