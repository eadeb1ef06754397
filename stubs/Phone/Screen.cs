// Stands in for the phone around the app ("screen and touch"). The activity lives on one UI loop (UiLoop.cs), where all
// app and Forms work runs. The page on top (an open dialog, else the top popup, else the top modal page, else the main
// page down through navigation pages and master/detail) is read as a numbered list of what a person sees (Reading.cs);
// taps, typing, the back button and the phone's events (a link opened, a push message, the home-screen widget, a shake,
// the network) drive the same code the phone would. The launcher hands it stdin; the tests call its methods.
// Every public method may be called from any thread but the UI loop: it runs its work there and waits for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Hardware;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Activity = Android.App.Activity;
using Application = Xamarin.Forms.Application;

namespace Phone
{
    public sealed partial class Screen : IDisposable
    {
        readonly UiLoop loop = new UiLoop();
        readonly Instrumentation instrumentation = new Instrumentation();
        readonly CancellationTokenSource off = new CancellationTokenSource();
        List<Item> shown = new List<Item>();
        Func<Activity> createActivity;
        bool destroyed;

        Screen() { }

        public Activity Activity { get; private set; }

        // Exceptions the app left unhandled on the UI loop.
        public IReadOnlyList<Exception> Errors
        {
            get { lock (loop.Errors) return loop.Errors.ToArray(); }
        }

        // Starts the app as the phone does: the activity is made on a new UI loop and sent OnCreate, OnStart,
        // OnPostCreate and OnResume. An activity it starts for a result comes back at once with Result.Ok.
        public static Screen Start(Func<Activity> createActivity)
        {
            var screen = new Screen { createActivity = createActivity };
            int answered;
            lock (Activity.StartedForResult)
                answered = Activity.StartedForResult.Count;
            screen.Run(screen.Create);
            Task.Run(async () =>
            {
                while (!screen.off.IsCancellationRequested)
                {
                    answered = screen.AnswerStartedForResult(answered);
                    await Task.Delay(100);
                }
            });
            return screen;
        }

        public void Run(Action action) => loop.Send(_ => action(), null);

        void Create()
        {
            Activity = createActivity();
            instrumentation.CallActivityOnCreate(Activity, null);
            instrumentation.CallActivityOnStart(Activity);
            instrumentation.CallActivityOnPostCreate(Activity, null);
            instrumentation.CallActivityOnResume(Activity);
        }

        // The app's icon tapped: a running activity stays as it is; after it finished, the process lives on, and with it
        // the app's static state; the finished activity is stopped and destroyed and a new one starts as at the start.
        public void Launch()
        {
            Run(() =>
            {
                if (!Activity.IsFinishing)
                    return;
                instrumentation.CallActivityOnPause(Activity);
                instrumentation.CallActivityOnStop(Activity);
                instrumentation.CallActivityOnDestroy(Activity);
                Create();
            });
        }

        public T Run<T>(Func<T> func)
        {
            T result = default(T);
            loop.Send(_ => result = func(), null);
            return result;
        }

        // The screen now: a header line "== Page: Title ==" and the numbered lines "N. [kind] text".
        public IReadOnlyList<string> Show()
        {
            return Run(() =>
            {
                var top = Top();
                shown = Read(top);
                var lines = new List<string> { "== " + (top == null ? "(nothing)" : top.GetType().Name + (string.IsNullOrEmpty(top.Title) ? "" : ": " + top.Title)) + " ==" };
                lines.AddRange(shown.Select((item, i) => (i + 1) + ". " + item.Text));
                return lines;
            });
        }

        // Taps line N of the screen last shown.
        public void Tap(int number)
        {
            Run(() =>
            {
                var tap = Line(number).Tap;
                if (tap == null)
                    throw new InvalidOperationException("nothing to tap on line " + number);
                tap();
            });
        }

        // Taps the line whose text is this (else the first that holds it) on the screen as it is now.
        public void Tap(string text)
        {
            var lines = Show().Skip(1).Select(l => l.Substring(l.IndexOf("] ") + 2)).ToList();
            var index = lines.IndexOf(text);
            if (index < 0)
                index = lines.FindIndex(l => l.Contains(text));
            if (index < 0)
                throw new InvalidOperationException("\"" + text + "\" is not on the screen");
            Tap(index + 1);
        }

        // Types into line N of the screen last shown (an entry or editor, a picker's item, a stepper's value).
        public void Type(int number, string text)
        {
            Run(() => Enter(Line(number).Element, text));
        }

        // The phone's back button: an open dialog takes it, else the activity.
        public void Back()
        {
            Run(() =>
            {
                var dialog = Dialogs.Open.LastOrDefault();
                if (dialog != null)
                    dialog.SendBackButtonPressed();
                else
                    Activity.OnBackPressed();
            });
        }

        // Polls the screen until a line holds the text; returns that screen.
        public IReadOnlyList<string> WaitFor(string text, TimeSpan timeout)
        {
            var until = DateTime.UtcNow + timeout;
            while (true)
            {
                var lines = Show();
                if (lines.Any(l => l.Contains(text)))
                    return lines;
                if (DateTime.UtcNow > until)
                    throw new TimeoutException("\"" + text + "\" did not appear; the screen shows:\n" + string.Join("\n", lines));
                Thread.Sleep(100);
            }
        }

        // One input line; returns what it shows (the screen for "show", the widget for "widget").
        public IReadOnlyList<string> Command(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            var rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "show":
                    return Show();
                case "tap":
                    if (int.TryParse(rest, out var number))
                        Tap(number);
                    else
                        Tap(rest);
                    break;
                case "type":
                    var typed = rest.Split(new[] { ' ' }, 2);
                    Type(int.Parse(typed[0]), typed.Length > 1 ? typed[1] : "");
                    break;
                case "back":
                    Back();
                    break;
                case "open":
                    Open(rest);
                    break;
                case "push":
                    var data = JObject.Parse(rest).Properties().ToDictionary(p => p.Name, p => p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Newtonsoft.Json.Formatting.None));
                    // Firebase hands the message to the app's messaging service on a worker thread.
                    Task.Run(() => Firebase.Messaging.FirebaseMessagingService.Deliver(data)).GetAwaiter().GetResult();
                    break;
                case "notification":
                    OpenNotification();
                    break;
                case "widget":
                    return Widget();
                case "shake":
                    Shake();
                    break;
                case "launch":
                    Launch();
                    break;
                case "network":
                    Run(() => Xamarin.Essentials.Connectivity.SetNetworkAccess(rest == "on"));
                    break;
                default:
                    throw new ArgumentException("unknown command: " + line + " (tap N, type N TEXT, back, show, open URL, push JSON, notification, widget, shake, network on|off, launch, quit)");
            }
            return new string[0];
        }

        // The launcher's loop: reads commands until "quit" or the end of input, or until a command other than "launch"
        // comes after the app finished; prints the screen whenever another page comes on top.
        public void Run(TextReader input, TextWriter output)
        {
            object lastTop = null;
            var print = new object();
            Action<IEnumerable<string>> write = lines => { lock (print) foreach (var l in lines) output.WriteLine(l); };
            Task.Run(async () =>
            {
                while (!off.IsCancellationRequested)
                {
                    try
                    {
                        var top = Run(() => (object)Top());
                        if (top != lastTop)
                        {
                            lastTop = top;
                            write(Show());
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                    await Task.Delay(250);
                }
            });
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length == 0)
                    continue;
                if (Run(() => Activity.IsFinishing) && line.Trim() != "launch")
                    break;
                try
                {
                    write(Command(line));
                }
                catch (Exception e)
                {
                    write(new[] { "! " + e.Message });
                }
            }
        }

        // The app leaves the screen: paused, stopped and destroyed; the UI loop ends.
        public void Dispose()
        {
            off.Cancel();
            if (!destroyed && !loop.IsStopped)
            {
                destroyed = true;
                Run(() =>
                {
                    instrumentation.CallActivityOnPause(Activity);
                    instrumentation.CallActivityOnStop(Activity);
                    instrumentation.CallActivityOnDestroy(Activity);
                });
            }
            loop.Stop();
        }

        Item Line(int number)
        {
            if (shown.Count == 0)
                shown = Read(Top());
            if (number < 1 || number > shown.Count)
                throw new ArgumentOutOfRangeException(nameof(number), "the screen has lines 1 to " + shown.Count);
            return shown[number - 1];
        }

        static Page Top()
        {
            var page = Dialogs.Open.LastOrDefault() ?? Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (page != null)
                return page;
            var mainPage = Application.Current?.MainPage;
            page = mainPage?.Navigation.ModalStack.LastOrDefault() ?? mainPage;
            while (true)
            {
                if (page is FlyoutPage flyout)
                    page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                else if (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                else
                    return page;
            }
        }

        // A link opened on the phone: Android hands the VIEW intent to the running SingleTask activity.
        void Open(string url)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            intent.AddCategory(Intent.CategoryBrowsable);
            Deliver(intent);
        }

        // The user taps the newest notification in the shade: the phone starts the intent it holds (the running
        // SingleTask activity gets it) and, where it auto-cancels, removes it.
        void OpenNotification()
        {
            Notification notification;
            lock (NotificationManager.Posted)
            {
                notification = NotificationManager.Posted.LastOrDefault().Value ?? throw new InvalidOperationException("no notification is shown");
                if (notification.AutoCancel)
                    NotificationManager.Posted.RemoveAll(n => n.Value == notification);
            }
            Deliver(notification.ContentIntent.Intent);
        }

        void Deliver(Intent intent)
        {
            Run(() =>
            {
                instrumentation.CallActivityOnPause(Activity);
                instrumentation.CallActivityOnNewIntent(Activity, intent);
                instrumentation.CallActivityOnResume(Activity);
            });
        }

        // The home screen asks every widget provider of the app for an update and shows what they sent.
        IReadOnlyList<string> Widget()
        {
            var providers = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(AppWidgetProvider).Assembly.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .Where(t => typeof(AppWidgetProvider).IsAssignableFrom(t) && !t.IsAbstract).ToList();
            Run(() =>
            {
                foreach (var provider in providers)
                    ((AppWidgetProvider)Activator.CreateInstance(provider)).OnReceive(Android.App.Application.Context, new Intent("android.appwidget.action.APPWIDGET_UPDATE"));
            });
            var lines = new List<string>();
            lock (AppWidgetManager.Updates)
            {
                foreach (var update in AppWidgetManager.Updates.GroupBy(u => u.Key.ToString()).Select(g => g.Last()))
                {
                    lines.Add("== widget " + update.Key + " ==");
                    lines.AddRange(update.Value.Texts.Select(t => "[widget] " + ViewName(t.Key) + ": " + t.Value));
                }
            }
            return lines;
        }

        static string ViewName(int id)
        {
            try
            {
                return Android.App.Application.Context.Resources.GetResourceEntryName(id);
            }
            catch (Android.Content.Res.Resources.NotFoundException)
            {
                return "0x" + id.ToString("x");
            }
        }

        // A person shaking the phone: strong readings to and fro on x, ten a second for almost two seconds.
        void Shake()
        {
            for (int i = 0; i < 18; i++)
            {
                var x = i % 2 == 0 ? 30f : -30f;
                Run(() => SensorManager.Inject(SensorType.Accelerometer, x, 0f, 9.81f));
                Thread.Sleep(100);
            }
        }

        // An activity the app started for a result (a sign-in, a picker) finishes with Result.Ok; our activity is
        // paused meanwhile and gets the result before it resumes.
        int AnswerStartedForResult(int answered)
        {
            KeyValuePair<int, Intent>[] started;
            lock (Activity.StartedForResult)
                started = Activity.StartedForResult.Skip(answered).ToArray();
            foreach (var request in started)
            {
                try
                {
                    Run(() =>
                    {
                        instrumentation.CallActivityOnPause(Activity);
                        instrumentation.CallActivityOnActivityResult(Activity, request.Key, Result.Ok, new Intent());
                        instrumentation.CallActivityOnResume(Activity);
                    });
                }
                catch (ObjectDisposedException)
                {
                }
            }
            return answered + started.Length;
        }
    }
}
