/*
 * Connects the accelerometer to a ShakeDetector and calls App.Root.Shaked when the detector
 * reports a shake count of 3. The constructor resolves the sensor and subscribes to the detector.
 * StartShakeDetector registers the listener and ClearShakeDetector unregisters it; the inited flag
 * turns repeated calls to either into no-ops.
 */
using Android.App;
using Android.Content;
using Android.Hardware;
using Xamarin.Forms;

[assembly: Dependency(typeof(BelreNo.Droid.Shaker))]
namespace BelreNo.Droid
{
    public class Shaker : IShake
    {
        /// <summary>
        /// Captured at construction; the sensor manager is fetched through it on each access.
        /// </summary>
        Activity activity = Forms.Context as Activity;

        SensorManager sensorManager => activity.ApplicationContext.GetSystemService(Context.SensorService) as SensorManager;

        Sensor sensor;
        ShakeDetector shakeDetector;

        bool inited;

        public Shaker()
        {
            sensor = sensorManager.GetDefaultSensor(SensorType.Accelerometer);

            shakeDetector = new ShakeDetector();
            shakeDetector.Shaked += ShakeDetector_Shaked;
        }

        public void StartShakeDetector()
        {
            if (!inited)
            {
                // Sensor events arrive at the UI rate while registered.
                sensorManager.RegisterListener(shakeDetector, sensor, SensorDelay.Ui);
            }
            inited = true;
        }

        public void ClearShakeDetector()
        {
            if (inited)
            {
                sensorManager.UnregisterListener(shakeDetector);
            }
            inited = false;
        }

        void ShakeDetector_Shaked(object sender, int shakeCount)
        {
            // Only a count of exactly 3 triggers the action; any other count is ignored.
            if (shakeCount == 3)
            {
                App.Root?.Shaked();
            }
        }
    }
}
