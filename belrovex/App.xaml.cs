using System.Windows;

namespace belrovex
{
    public partial class App : Application
    {
    }
}
