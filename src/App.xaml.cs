using System.Windows;

namespace FillBlank
{
    public partial class App : Application
    {
    }
}
