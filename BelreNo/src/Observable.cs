/*
 * Notifies bindings of property changes; a setter that calls RaisePropertyChanged with no argument
 * gets its own name supplied by the compiler.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BelreNo
{
    public class Observable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The local copy keeps the null check and the call on one delegate.
            var listener = PropertyChanged;
            if (listener != null)
            {
                listener(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
