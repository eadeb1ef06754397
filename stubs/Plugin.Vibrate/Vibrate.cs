// Stands in for Xam.Plugins.Vibrate (Plugin.Vibrate): the phone's vibration is printed and recorded (DeviceActions).
using System;
using Plugin.Vibrate.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Vibrate.Abstractions
{
    public interface IVibrate
    {
        void Vibration(TimeSpan? duration = null);
    }
}

namespace Plugin.Vibrate
{
    public static class CrossVibrate
    {
        public static IVibrate Current { get; } = new VibrateImplementation();
    }

    public class VibrateImplementation : IVibrate
    {
        // Half a second unless told otherwise.
        public void Vibration(TimeSpan? duration = null) =>
            DeviceActions.Record("vibrate", $"{(duration ?? TimeSpan.FromMilliseconds(500)).TotalMilliseconds} ms");
    }
}
