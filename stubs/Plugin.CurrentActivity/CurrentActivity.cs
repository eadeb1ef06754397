// Stands in for Plugin.CurrentActivity: holds the Android activity that the app sets. It is typed dynamic so that this
// stand-in needs no Android assembly; callers use it as the activity they stored.
namespace Plugin.CurrentActivity
{
    public static class CrossCurrentActivity
    {
        public static CurrentActivityImplementation Current { get; } = new CurrentActivityImplementation();
    }

    public class CurrentActivityImplementation
    {
        public dynamic Activity { get; set; }
    }
}
