/*
 * WPF application class; it adds nothing to the base Application.
 */
using System.Windows;

namespace HolterDatabase.Model
{
    public partial class App : Application
    {
        public App()
        {
        }
    }
}
