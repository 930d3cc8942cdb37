/*
 * Holds whichever view model the main window shows and tells bindings each time it is swapped.
 */
namespace HolterDatabase.ViewModel
{
    public class MainWindowViewModel : ViewModel
    {
        ViewModel activeViewModel;

        public MainWindowViewModel()
        {
        }

        public ViewModel ActiveViewModel
        {
            get { return activeViewModel; }
            set
            {
                // PropertyChanged is raised on every assignment, including reassigning the same
                // instance.
                activeViewModel = value;
                OnPropertyChanged("ActiveViewModel");
            }
        }
    }
}
