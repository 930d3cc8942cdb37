/*
 * Base class for view models that raises PropertyChanged for a named property and carries an
 * IsDirty flag it never sets itself.
 */
using System.ComponentModel;

namespace HolterDatabase.ViewModel
{
    public class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsDirty { get; set; }

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps an unsubscribe between the check and the call
            // from leaving it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
