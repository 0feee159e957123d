/*
 * Base class for bindable models that raises PropertyChanged by property name.
 */
namespace ThisApp
{
    using System.ComponentModel;

    public class ViewModelBase : INotifyPropertyChanged
    {
        // Events
        public event PropertyChangedEventHandler PropertyChanged;

        public void InvokePropertyChanged(string propertyName)
        {
            // The local copy stops an unsubscribe after the null check from causing a null call.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
