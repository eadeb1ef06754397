// Stands in for Xamarin.Essentials Launcher, Browser, Clipboard, Share and MainThread: what the phone would open, copy or
// share is printed and recorded (DeviceActions); main-thread work goes to Xamarin.Forms' dispatcher.
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task<bool> TryOpenAsync(string uri)
        {
            DeviceActions.Record("open", uri);
            return Task.FromResult(true);
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred
    }

    public enum BrowserTitleMode
    {
        Show
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }
        public BrowserTitleMode TitleMode { get; set; }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchOptions options)
        {
            DeviceActions.Record("browser", uri);
            return Task.CompletedTask;
        }
    }

    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            DeviceActions.Record("clipboard", text);
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            DeviceActions.Record("share", string.Join(" | ", new[] { request.Title, request.Text, request.Uri }.Where(part => !string.IsNullOrEmpty(part))));
            return Task.CompletedTask;
        }
    }

    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
    }
}
