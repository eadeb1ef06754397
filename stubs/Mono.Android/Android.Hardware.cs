// Stands in for Mono.Android's Android.Hardware (the sensor service with its registered listeners; the host feeds
// readings with SensorManager.Inject) and Android.Media (audio mode, a media player playing from the assets, files or URLs, ringtones,
// the metadata an MP3's ID3v1 tag gives).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Android.Hardware
{
    public enum SensorType
    {
        Accelerometer = 1,
    }

    public enum SensorDelay
    {
        Fastest = 0,
        Game = 1,
        Ui = 2,
        Normal = 3,
    }

    public enum SensorStatus
    {
        Unreliable = 0,
        AccuracyLow = 1,
        AccuracyMedium = 2,
        AccuracyHigh = 3,
    }

    public class Sensor : Java.Lang.Object
    {
        internal Sensor(SensorType type) { Type = type; }
        public SensorType Type { get; }
    }

    public class SensorEvent : Java.Lang.Object
    {
        internal SensorEvent(Sensor sensor, IList<float> values)
        {
            Sensor = sensor;
            Values = values;
            Timestamp = DateTime.UtcNow.Ticks * 100;
        }

        public Sensor Sensor { get; }
        public IList<float> Values { get; }
        public long Timestamp { get; }
    }

    public interface ISensorEventListener : IJavaObject
    {
        void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy);
        void OnSensorChanged(SensorEvent e);
    }

    public class SensorManager : Java.Lang.Object
    {
        public const float GravityEarth = 9.80665f;

        internal static readonly SensorManager Instance = new SensorManager();
        static readonly Sensor accelerometer = new Sensor(SensorType.Accelerometer);

        public static readonly List<KeyValuePair<ISensorEventListener, Sensor>> Listeners = new List<KeyValuePair<ISensorEventListener, Sensor>>();

        // The host's feed: one reading (for the accelerometer x, y, z in m/s²) to every listener of that sensor.
        public static void Inject(SensorType type, params float[] values)
        {
            List<KeyValuePair<ISensorEventListener, Sensor>> listeners;
            lock (Listeners)
                listeners = Listeners.Where(l => l.Value.Type == type).ToList();
            foreach (var listener in listeners)
                listener.Key.OnSensorChanged(new SensorEvent(listener.Value, values));
        }

        public Sensor GetDefaultSensor(SensorType type)
        {
            return type == SensorType.Accelerometer ? accelerometer : null;
        }

        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay rateUs)
        {
            if (sensor == null)
                return false;
            lock (Listeners)
                Listeners.Add(new KeyValuePair<ISensorEventListener, Sensor>(listener, sensor));
            return true;
        }

        public void UnregisterListener(ISensorEventListener listener)
        {
            lock (Listeners)
                Listeners.RemoveAll(l => l.Key == listener);
        }
    }
}

namespace Android.Media
{
    public enum Mode
    {
        Normal = 0,
        Ringtone = 1,
        InCall = 2,
    }

    public class AudioManager : Java.Lang.Object
    {
        internal static readonly AudioManager Instance = new AudioManager();

        public Mode Mode { get; set; }
        public bool SpeakerphoneOn { get; set; }
        public bool MicrophoneMute { get; set; }
    }

    public enum MetadataKey
    {
        Artist = 2,
        Duration = 9,
    }

    // Audio is not decoded on the stand-in: the ID3v1 tag at the end of an MP3 gives the artist; the duration is unknown.
    public class MediaMetadataRetriever : Java.Lang.Object
    {
        byte[] tag;

        public void SetDataSource(string path)
        {
            using (var file = System.IO.File.OpenRead(path))
            {
                tag = null;
                if (file.Length < 128)
                    return;
                var last = new byte[128];
                file.Seek(-128, System.IO.SeekOrigin.End);
                file.Read(last, 0, 128);
                if (last[0] == 'T' && last[1] == 'A' && last[2] == 'G')
                    tag = last;
            }
        }

        public string ExtractMetadata(MetadataKey keyCode)
        {
            if (keyCode != MetadataKey.Artist || tag == null)
                return null;
            var artist = System.Text.Encoding.GetEncoding(28591).GetString(tag, 33, 30).TrimEnd('\0', ' ');
            return artist.Length == 0 ? null : artist;
        }

        public void Release()
        {
            tag = null;
        }
    }

    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2,
        Alarm = 4,
    }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            return Android.Net.Uri.Parse("content://settings/system/" + type.ToString().ToLowerInvariant() + "_sound");
        }
    }

    // Plays nothing aloud: it keeps its state (prepared, playing) and prints what it starts.
    public class MediaPlayer : Java.Lang.Object
    {
        public static readonly List<string> Played = new List<string>();

        string source;

        public event EventHandler Prepared;
        public event EventHandler Completion;

        public bool IsPlaying { get; private set; }
        public bool Looping { get; set; }

        // Unknown, as for a stream: the stand-in decodes nothing.
        public int Duration => -1;

        // Milliseconds played: where it was paused or sought, plus the time since it started again.
        public int CurrentPosition => position + (IsPlaying ? (int)(DateTime.UtcNow - started).TotalMilliseconds : 0);

        int position;
        DateTime started;

        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length)
        {
            source = fd.Path;
        }

        // A file path (or file:// URI) must name an existing file; other URLs are taken as streams.
        public void SetDataSource(string path)
        {
            if (path.StartsWith("file://"))
                path = new System.Uri(path).LocalPath;
            if (!path.Contains("://") && !System.IO.File.Exists(path))
                throw new System.IO.FileNotFoundException("setDataSource failed", path);
            source = path;
        }

        public void SetVolume(float leftVolume, float rightVolume) { }

        public void Prepare()
        {
            if (source == null)
                throw new InvalidOperationException("no data source");
            Prepared?.Invoke(this, EventArgs.Empty);
        }

        public void PrepareAsync()
        {
            Prepare();
        }

        public void Start()
        {
            if (source == null)
                throw new InvalidOperationException("not prepared");
            started = DateTime.UtcNow;
            IsPlaying = true;
            DeviceOutput.Record(Played, source, "play-audio", source + (position > 0 ? " from " + position + " ms" : ""));
        }

        public void Pause()
        {
            position = CurrentPosition;
            IsPlaying = false;
        }

        public void SeekTo(int msec)
        {
            position = msec;
            started = DateTime.UtcNow;
        }

        public void Stop()
        {
            IsPlaying = false;
        }

        public void Reset()
        {
            IsPlaying = false;
            source = null;
            position = 0;
        }

        public void Release()
        {
            Reset();
        }
    }
}
