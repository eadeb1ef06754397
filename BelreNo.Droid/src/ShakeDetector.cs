/*
 * Counts shakes from the accelerometer readings that Shaker registers it for. A reading counts as a
 * shake when its force is above 2.7 g; readings within 500 ms of the last shake belong to it, and a
 * pause of more than 3 s starts the count again. Every shake raises Shaked with the count so far.
 */
using System;
using Android.Hardware;
using Android.Runtime;

namespace BelreNo.Droid
{
    public class ShakeDetector : Java.Lang.Object, ISensorEventListener
    {
        const float ShakeThresholdGravity = 2.7f;
        const long ShakeSlopTimeMs = 500;
        const long ShakeCountResetTimeMs = 3000;

        long shakeTimestamp;
        int shakeCount;

        public event EventHandler<int> Shaked;

        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {
        }

        public void OnSensorChanged(SensorEvent e)
        {
            var gX = e.Values[0] / SensorManager.GravityEarth;
            var gY = e.Values[1] / SensorManager.GravityEarth;
            var gZ = e.Values[2] / SensorManager.GravityEarth;
            var gForce = Math.Sqrt(gX * gX + gY * gY + gZ * gZ);
            if (gForce <= ShakeThresholdGravity)
                return;

            var now = e.Timestamp / 1000000;
            if (shakeTimestamp + ShakeSlopTimeMs > now)
                return;
            if (shakeTimestamp + ShakeCountResetTimeMs < now)
                shakeCount = 0;

            shakeTimestamp = now;
            shakeCount++;
            Shaked?.Invoke(this, shakeCount);
        }
    }
}
