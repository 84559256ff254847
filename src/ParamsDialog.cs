/*
 * A dialog for choosing the text font, font size and two offsets, which binds to itself and passes
 * every value through a settings model obtained from SettingsModelBuilder. Each property setter
 * writes to that model and raises PropertyChanged only when the value actually changes. The
 * settings are saved only when Ok is clicked, which also returns true from ShowDialog.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.ComponentModel;
using FillBlank.Model;

namespace FillBlank
{
    /// <summary>
    /// Логика взаимодействия для ParamsDialog.xaml
    /// </summary>
    public partial class ParamsDialog : Window, INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        private List<FontFamily> _TTFnames;

        /// <summary>
        /// A field initializer runs before the constructor body, so the settings exist before
        /// InitializeComponent and the bindings first read them.
        /// </summary>
        private readonly ISettingsModel _settings = SettingsModelBuilder.GetNewSettings();


        public ParamsDialog()
        {
            InitializeComponent();
            // TTFnames raises no change notification, so the list is filled before the DataContext
            // is assigned and the bindings see all three fonts on their first read.
            TTFnames = new List<FontFamily>();
            TTFnames.Add(new FontFamily("Times New Roman"));
            TTFnames.Add(new FontFamily("Arial"));
            TTFnames.Add(new FontFamily("Courier New"));
            this.DataContext = this;
        }
        public int DTop
        {
            get { return _settings.DTop; }
            set
            {
                // The equality check stops a binding from echoing the same value back and raising
                // the event again.
                if (_settings.DTop == value)
                    return;

                _settings.DTop = value;
                OnPropertyChanged("DTop");
            }
        }
        public int DLeft
        {
            get { return _settings.DLeft; }
            set
            {
                if (_settings.DLeft == value)
                    return;

                _settings.DLeft = value;
                OnPropertyChanged("DLeft");
            }
        }
        public double FntTextSize
        {
            get { return _settings.FntTextSize; }
            set
            {
                if (_settings.FntTextSize == value)
                    return;

                _settings.FntTextSize = value;
                OnPropertyChanged("FntTextSize");
            }
        }

        public FontFamily FntText
        {
            get { return _settings.FntText; }
            set
            {
                if (_settings.FntText == value)
                    return;

                _settings.FntText = value;
                OnPropertyChanged("FntText");
            }
        }

        public List<FontFamily> TTFnames
        {
            get { return _TTFnames; }
            set { _TTFnames = value; }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Save runs only on this path, and setting DialogResult to true tells the caller of
            // ShowDialog that the values were accepted.
            _settings.Save();
            DialogResult = true;
            this.Close();
        }
    }
}
