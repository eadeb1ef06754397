/*
 * Wraps a payload of type T with a nullable Status and a SubcategoryPageLayout value; change
 * events fire only when a subclass calls OnPropertyChanged, never from these auto-properties.
 */
using System.ComponentModel;
using BelreNo.Utils.Enums;

namespace BelreNo
{
    public class BaseModel<T> : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool? Status { get; set; }
        public SubcategoryPageLayout SubcategoryPageLayout { get; set; }
        public T Data { get; set; }
    }
}
