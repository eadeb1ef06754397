/*
 * Runs file downloads one at a time through the CrossDownloadManager plugin and queues any further
 * requests. StartDownload either starts a request at once or appends it to ListQueue. Before each
 * start it awaits InitFolder, which sets the path the plugin writes to. File_PropertyChanged
 * watches the active file; on cancel, completion or failure, Reinit clears the busy state and
 * starts the head of the queue. All state is static and shared, and Init attaches the collection
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Utils.Interface;
using PCLStorage;
using Plugin.DownloadManager;
using Plugin.DownloadManager.Abstractions;
using Xamarin.Forms;

namespace BelreNo.Utils.Helpers
{
    /// <summary>
    /// Helper class for download service to keep in mind.
    /// </summary>
    public class Downloader
    {
        /// <summary>
        /// Get or set the name of the file to download
        /// </summary>
        public static string NameFile { get; set; }

        private static string FOLDER_TEMPORARY = "Temp";
        /// <summary>
        /// Last full path handed to the plugin on iOS; it is set inside the path callback.
        /// </summary>
        private static string FileTemp;
        private static string FOLDER_MUSIKKU = "Musikku";
        /// <summary>
        /// Plugin handle for the active download, read by the abort and progress-logging code.
        /// </summary>
        public static IDownloadFile File;
        /// <summary>
        /// True from the start of a download until Reinit runs; while it is set, new requests go to
        /// the queue.
        /// </summary>
        private static bool DownloadInProgress;
        /// <summary>
        /// Pending requests in arrival order; Reinit takes from index 0.
        /// </summary>
        public static List<FileDownloadModel> ListQueue = new List<FileDownloadModel>();
        /// <summary>
        /// The request now downloading, or null when idle; a request with the same file name is
        /// rejected.
        /// </summary>
        public static FileDownloadModel CurrentFileDownloaded;

        public static void Init()
        {
            CrossDownloadManager.Current.CollectionChanged += Current_CollectionChanged;
        }

        /// <summary>
        /// Initilize folder to download the file in
        /// </summary>
        private static async Task InitFolder(string name, FileExtension fileExtension, bool inApp)
        {
            // Mp3, and MP3, which has the same value, give ".mp3"; any other value leaves the name
            // without an extension.
            string extension = "";
            if (fileExtension == FileExtension.Mp3)
                extension = ".mp3";

            IFolder folder = null;
            // On iOS the file goes into a Musikku subfolder, created if absent; elsewhere it goes
            // straight into the base path.
            if (Device.RuntimePlatform == Device.iOS)
            {
                folder = await FileSystem.Current.GetFolderFromPathAsync(DependencyService.Get<IFileService>().GetCurrentPath(inApp));
                folder = await folder.CreateFolderAsync(FOLDER_MUSIKKU, CreationCollisionOption.OpenIfExists);
            }
            else
            {
                folder = await FileSystem.Current.GetFolderFromPathAsync(DependencyService.Get<IFileService>().GetCurrentPath(inApp));
                //Just for android otherwise the default name would be "Download"
                CrossDownloadManager.Current.PathNameForDownloadedFile = file => folder.Path + "/" + name + extension;
            }

            // Replaces any callback set above, so on every platform the final path is the folder
            // path joined with name and extension, for example base/Musikku/song.mp3 on iOS. The
            // lambda captures this call's folder, name and extension.
            CrossDownloadManager.Current.PathNameForDownloadedFile = (file) =>
            {
                try
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        FileTemp = System.IO.Path.Combine(folder.Path, name + extension);
                        return FileTemp;
                    }
                    return System.IO.Path.Combine(folder.Path, name + extension);
                }
                catch (Exception)
                {
                    // A path error hands null to the plugin instead of throwing.
                    return null;
                }
            };
        }

        /// <summary>
        /// Start to download action
        /// </summary>
        internal static async void StartDownload(string filename, FileExtension fileExtension, string link, bool inApp, bool isFromQueue = false)
        {
            // Bundles the request so it can be queued and replayed unchanged.
            FileDownloadModel file = new FileDownloadModel
            {
                LinkDownload = link,
                IsDownloadToApplication = inApp,
                FileExtension = fileExtension,
                FileName = filename
            };

            // Rejects a file name that is already queued or downloading, unless the call is a
            // queue replay.
            if ((!ListQueue.Where(x => x.FileName == filename).Any() && filename != CurrentFileDownloaded?.FileName) || isFromQueue)
            {
                if (!DownloadInProgress)
                {
                    // Set before the await, so a call that arrives during folder setup is queued
                    // instead of starting a second download.
                    DownloadInProgress = true;
                    await InitFolder(file.FileName, file.FileExtension, file.IsDownloadToApplication);
                    File = CrossDownloadManager.Current.CreateDownloadFile(file.LinkDownload);
                    // Reinit detaches this handler, so the handler stays attached to a file object
                    // only while that file is active.
                    File.PropertyChanged += File_PropertyChanged;
                    CrossDownloadManager.Current.Start(File, true);

                    CurrentFileDownloaded = file;
                }
                else
                {
                    // Busy: the request waits here until Reinit runs for the current file.
                    ListQueue.Add(file);
                }
            }
            else
            {
                ToastHelper.SendToast("File is in the process of downloading...");
            }
        }

        /// <summary>
        /// Abort the download file from the downloading list in singleton service
        /// </summary>
        internal static void AbortDowndload()
        {
            // Aborts the most recent File; if the plugin then reports CANCELED, Reinit starts the
            // next queued file.
            CrossDownloadManager.Current.Abort(File);
        }

        /// <summary>
        /// This method will stop/abort the download. All files in the queue will not be downloaded.
        /// </summary>
        internal static void AbortAllDowndload()
        {
            // The queue is cleared first, so a Reinit triggered by the cancellations finds nothing
            // to start.
            ListQueue.Clear();
            CrossDownloadManager.Current.AbortAll();
        }

        /// <summary>
        /// Attached by Init but performs no action.
        /// </summary>
        private static void Current_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {

        }

        private static void File_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TotalBytesWritten")
            {
                // Logs progress in megabytes of 1,000,000 bytes: 2,500,000 of 5,000,000 prints
                // "2.50/5.00 MB". It reads the static File, not the sender.
                MessageHelper.ShowConsole(((File.TotalBytesWritten / 1000000F).ToString("0.00") + "/" + (File.TotalBytesExpected / 1000000F).ToString("0.00") + " MB"));
            }
            if (e.PropertyName == "Status")
            {
                // Only CANCELED, COMPLETED and FAILED end the download and call Reinit; the other
                // statuses just log.
                switch (((IDownloadFile)sender).Status)
                {
                    case DownloadFileStatus.INITIALIZED:
                        MessageHelper.ShowConsole("Donwload INITIALIZED");
                        break;
                    case DownloadFileStatus.PENDING:
                        MessageHelper.ShowConsole("Donwload PENDING");
                        break;
                    case DownloadFileStatus.RUNNING:
                        MessageHelper.ShowConsole("Donwload RUNNING");
                        ToastHelper.SendToast("Downloading your file...");
                        break;
                    case DownloadFileStatus.PAUSED:
                        MessageHelper.ShowConsole("Donwload PAUSED");
                        break;
                    case DownloadFileStatus.CANCELED:
                        Reinit();
                        MessageHelper.ShowConsole("Donwload CANCELED");
                        break;
                    case DownloadFileStatus.COMPLETED:
                        Reinit();
                        ToastHelper.SendToast("Download completed");
                        MessageHelper.ShowConsole("Donwload Completed");
                        break;
                    case DownloadFileStatus.FAILED:
                        Reinit();
                        ToastHelper.SendToast("Download failed");
                        MessageHelper.ShowConsole("Donwload failed");
                        break;
                    default:
                        break;
                }
            }
        }

        private static void Reinit()
        {
            // Clears the busy flag first so that the StartDownload below takes the start branch
            // instead of queuing again.
            DownloadInProgress = false;
            File.PropertyChanged -= File_PropertyChanged;
            CurrentFileDownloaded = null;
            if (ListQueue.Any())
            {
                // Replays the oldest request with isFromQueue set. The entry still sits in the
                // queue during the call and would otherwise be rejected as a duplicate, so it is
                // removed only afterwards.
                StartDownload(ListQueue[0].FileName, ListQueue[0].FileExtension, ListQueue[0].LinkDownload, ListQueue[0].IsDownloadToApplication, true);
                ListQueue.Remove(ListQueue[0]);
            }
        }
    }
}
