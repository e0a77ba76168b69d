using System.Windows;

namespace UO_Dings
{
    public partial class App : Application
    {
    }
}
