/*
 * Base class that lets derived models raise INotifyPropertyChanged events by property name, so
 * bound views can refresh.
 */
using System.ComponentModel;

namespace AlteDor
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
