using System.Collections.Generic;

namespace BelreNo
{
    // The range collection the app's own files name: the toolkit's, under the app's namespace.
    public class ObservableRangeCollection<T> : Xamarin.CommunityToolkit.ObjectModel.ObservableRangeCollection<T>
    {
        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }
    }
}
