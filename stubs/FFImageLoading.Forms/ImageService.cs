// Stands in for the core of FFImageLoading (namespaces FFImageLoading, .Config, .Helpers, .Cache, .Work):
// the image service keeps the configuration and the work state the app gives it.
using System;
using FFImageLoading.Config;
using FFImageLoading.Helpers;

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public Configuration Config { get; private set; } = new Configuration();

        public void Initialize(Configuration configuration)
        {
            Config = configuration;
        }

        // No loading work is queued on the stand-in, so these only keep what the app asked for.
        public bool ExitTasksEarly { get; private set; }
        public bool PauseWork { get; private set; }

        public void SetExitTasksEarly(bool exitTasksEarly) { ExitTasksEarly = exitTasksEarly; }
        public void SetPauseWork(bool pauseWork) { PauseWork = pauseWork; }

        // Nothing is kept in memory on the stand-in.
        public void InvalidateMemoryCache() { }

        public Work.TaskParameter LoadUrl(string url) { return new Work.TaskParameter(url); }
    }
}

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public bool BitmapOptimizations { get; set; } = true;
        public int HttpHeadersTimeout { get; set; } = 15;
        public int HttpReadTimeout { get; set; } = 30;
        public bool TransformPlaceholders { get; set; } = true;
        public bool VerboseLogging { get; set; }
        public bool VerboseMemoryCacheLogging { get; set; }
        public bool VerbosePerformanceLogging { get; set; }
        public bool VerboseLoadingCancelledLogging { get; set; }
        public TimeSpan DiskCacheDuration { get; set; } = TimeSpan.FromDays(30);
        public int MaxMemoryCacheSize { get; set; }
        public int SchedulerMaxParallelTasks { get; set; } = Environment.ProcessorCount;
        public bool FadeAnimationEnabled { get; set; } = true;
        public bool FadeAnimationForCachedImages { get; set; } = true;
        public IMiniLogger Logger { get; set; }
    }
}

namespace FFImageLoading.Helpers
{
    public interface IMiniLogger
    {
        void Debug(string message);
        void Error(string errorMessage);
        void Error(string errorMessage, Exception ex);
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        Memory,
        Disk,
        All,
        None
    }
}

namespace FFImageLoading.Work
{
    public enum LoadingPriority
    {
        Lowest = -10,
        Low = -5,
        Normal = 0,
        High = 5,
        Highest = 10
    }

    public interface ITransformation
    {
    }

    public class TaskParameter
    {
        public TaskParameter(string path) { Path = path; }

        public string Path { get; }
    }
}
