/*
 * Holds one star of a rating control: its position, the picture path it shows and an optional
 * Image. Only setSource raises PropertyChanged, so changes to the index or Image are not
 * announced.
 */
using System.ComponentModel;
using Xamarin.Forms;
using System.Runtime.CompilerServices;

namespace BelreNo.ViewModels
{
    public class StarViewModel : INotifyPropertyChanged
    {
        int _index;
        string _source;
        Image _image;

        public Image Image
        {
            get
            {
                return _image;
            }

            set
            {
                _image = value;
            }
        }

        public int getIndex()
        {
            return _index;
        }
        public void setIndex(int value)
        {
            _index = value;
        }
        public string getSource()
        {
            return _source;
        }
        public void setSource(string value)
        {
            _source = value;
            // CallerMemberName fills in the calling method, so listeners receive the name
            // "setSource".
            OnPropertyChanged();
        }

        public StarViewModel(int index)
        {
            // Every star starts with the empty picture, and the constructor raises no event.
            _source = "ic_star_empty.png";
            _index = index;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string source = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(source));
        }
    }
}
