/*
 * BaseModel carries the Status and Message of a server reply and the SubcategoryPageLayout that
 * picks a list template; subclasses raise change events through SetProperty or OnPropertyChanged.
 * BaseModel<T> adds a payload of type T.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BelreNo.Utils.Enums;

namespace BelreNo
{
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises the change only when it differs from the field.
        /// </summary>
        protected bool SetProperty<TValue>(ref TValue field, TValue value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<TValue>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public bool Status { get; set; }
        public string Message { get; set; }
        public SubcategoryPageLayout SubcategoryPageLayout { get; set; }
    }

    public class BaseModel<T> : BaseModel
    {
        public T Data { get; set; }
    }
}
