/*
 * Lets screen models store a value in a backing field through SetValue, which raises
 * PropertyChanged under the caller's property name only when the value changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BelreNo.ViewModels
{
    public class BaseVModel : INotifyPropertyChanged
    {
		public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void SetValue<T>(ref T backingField, T value,
            [CallerMemberName] string propertyName = null)
        {
            // Setting 5 over a stored 5 returns here with no event, and null over null also counts
            // as equal.
            if (EqualityComparer<T>.Default.Equals(backingField, value))
            {
                return;
            }
            backingField = value;
            OnPropertyChanged(propertyName);
        }
    }
}
