/*
 * Serves as a base for objects that tell bound views about changes: SetProperty stores a new value
 * and raises PropertyChanged only when it differs from the stored one.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BelreNo.CustomTabView
{
    public class ObservableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // Equals(object, object) copes with nulls and uses the type's own equality, so
            // assigning an equal value returns false and raises nothing.
            if (Equals(storage, value))
                return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name when none is passed.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
