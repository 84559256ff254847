using System.Windows;
using System.Windows.Controls;
using iText.IO.Font;
using iText.IO.Font.Cmap;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Kernel.Pdf.Canvas.Parser;
using iText.Kernel.Pdf.Xobject;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;
using iText.Layout.Renderer;
using System.ComponentModel;

namespace FillBlank
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>

    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        private string _F0;
        private int _F1;
        private int _F2;
    
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged!= null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Initial values are set before DataContext is assigned, so the bindings read them when
        /// the context is attached. The notifications raised here have no listeners yet.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            F0 = "AAAAAAA";
            F1 = 0;
            F2 = 0;
            this.DataContext = this;
        }
        public string F0
        {
            get { return _F0; }
            set
            {
                _F0 = value;
                NotifyPropertyChanged("F0");
            }
        }
        /// <summary>
        /// This is bound to a TextBox. Text that does not convert to int leaves the previous value
        /// in place.
        /// </summary>
        public int F1
        {
            get { return _F1; }
            set
            {
                _F1 = value;
                NotifyPropertyChanged("F1");
            }
        }
        public int F2
        {
            get { return _F2; }
            set
            {
                _F2 = value;
                NotifyPropertyChanged("F2");
            }
        }

        /// <summary>
        /// Each click builds a fresh DocPDF from the current field values, so later edits never
        /// change a document already made.
        /// </summary>
        private void btn_Check_Click(object sender, RoutedEventArgs e)
        {
            DocPDF doc = new DocPDF(new Entry { F0 = this.F0, F1 = this.F1, F2 = this.F2 });
            doc.Check();

        }

        private void btn_Params_Click(object sender, RoutedEventArgs e)
        {
            ParamsDialog ParamsDlg = new ParamsDialog();
            ParamsDlg.ShowDialog();
        }

        private void btn_Print_Click(object sender, RoutedEventArgs e)
        {
            DocPDF doc = new DocPDF(new Entry { F0 = this.F0, F1 = this.F1, F2 = this.F2 });
            doc.Print();
        }
    }
}
