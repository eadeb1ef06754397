// Stands in for Plugin.DownloadManager: the phone's download service fetches the file over HTTP to the path that
// PathNameForDownloadedFile gives, reporting Status and bytes through PropertyChanged; the start is printed and recorded.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Plugin.DownloadManager.Abstractions;
using Xamarin.Essentials;

namespace Plugin.DownloadManager.Abstractions
{
    public enum DownloadFileStatus
    {
        INITIALIZED,
        PENDING,
        RUNNING,
        PAUSED,
        COMPLETED,
        CANCELED,
        FAILED
    }

    public interface IDownloadFile : INotifyPropertyChanged
    {
        string Url { get; }
        DownloadFileStatus Status { get; }
        float TotalBytesExpected { get; }
        float TotalBytesWritten { get; }
    }

    public interface IDownloadManager
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
        Func<IDownloadFile, string> PathNameForDownloadedFile { get; set; }
        IDownloadFile CreateDownloadFile(string url);
        void Start(IDownloadFile file, bool mobileNetworkAllowed);
        void Abort(IDownloadFile file);
        void AbortAll();
    }
}

namespace Plugin.DownloadManager
{
    public static class CrossDownloadManager
    {
        public static IDownloadManager Current { get; } = new DownloadManagerImplementation();
    }

    public class DownloadFile : IDownloadFile
    {
        internal readonly CancellationTokenSource Cancel = new CancellationTokenSource();
        DownloadFileStatus status;
        float totalBytesWritten;

        public DownloadFile(string url) => Url = url;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Url { get; }
        public float TotalBytesExpected { get; private set; }

        public DownloadFileStatus Status
        {
            get => status;
            private set { status = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status))); }
        }

        public float TotalBytesWritten
        {
            get => totalBytesWritten;
            private set { totalBytesWritten = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TotalBytesWritten))); }
        }

        internal async Task Run(HttpClient client, string path)
        {
            Status = DownloadFileStatus.PENDING;
            try
            {
                using (var response = await client.GetAsync(Url, HttpCompletionOption.ResponseHeadersRead, Cancel.Token))
                {
                    response.EnsureSuccessStatusCode();
                    TotalBytesExpected = response.Content.Headers.ContentLength ?? 0;
                    Status = DownloadFileStatus.RUNNING;
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    using (var source = await response.Content.ReadAsStreamAsync())
                    using (var target = File.Create(path))
                    {
                        var buffer = new byte[81920];
                        int read;
                        while ((read = await source.ReadAsync(buffer, 0, buffer.Length, Cancel.Token)) > 0)
                        {
                            await target.WriteAsync(buffer, 0, read, Cancel.Token);
                            TotalBytesWritten += read;
                        }
                    }
                }
                Status = DownloadFileStatus.COMPLETED;
            }
            catch (Exception)
            {
                // No half file stays behind.
                if (File.Exists(path))
                    File.Delete(path);
                Status = Cancel.IsCancellationRequested ? DownloadFileStatus.CANCELED : DownloadFileStatus.FAILED;
            }
        }
    }

    public class DownloadManagerImplementation : IDownloadManager
    {
        static readonly HttpClient client = new HttpClient();
        readonly List<DownloadFile> queue = new List<DownloadFile>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public Func<IDownloadFile, string> PathNameForDownloadedFile { get; set; }

        public IDownloadFile CreateDownloadFile(string url) => new DownloadFile(url);

        // The app always allows mobile data, so the flag changes nothing here.
        public async void Start(IDownloadFile file, bool mobileNetworkAllowed)
        {
            var download = (DownloadFile)file;
            var path = PathNameForDownloadedFile?.Invoke(file)
                ?? Path.Combine(FileSystem.AppDataDirectory, "Download", Path.GetFileName(new Uri(file.Url).LocalPath));
            lock (queue)
                queue.Add(download);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, file));
            DeviceActions.Record("download", $"{file.Url} {path}");
            await Task.Run(() => download.Run(client, path));
            lock (queue)
                queue.Remove(download);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, file));
        }

        public void Abort(IDownloadFile file) => ((DownloadFile)file).Cancel.Cancel();

        public void AbortAll()
        {
            lock (queue)
                queue.ForEach(download => download.Cancel.Cancel());
        }
    }
}
