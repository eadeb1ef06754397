// Stands in for the Android platform assembly of Xamarin.Forms: Forms (Init, Context, SetFlags), ExportRenderer and
// FormsAppCompatActivity, the activity that hosts the Forms app. Built on the real Xamarin.Forms core: Forms.Init
// installs headless platform services (PlatformServices.cs); the activity loads the application, sends it the
// lifecycle, brings back presses to Forms, and sends Appearing/Disappearing to the pages as they come on the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static bool resourcesRegistered;

        public static Context Context { get; private set; }
        public static bool IsInitialized { get; private set; }

        // Runs on the UI loop: main-thread work of Forms goes to the SynchronizationContext current here.
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices(SynchronizationContext.Current);
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Ticker.SetDefault(null);
            if (!resourcesRegistered)
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            resourcesRegistered = true;
            Dialogs.Subscribe();
            IsInitialized = true;
        }

        public static void SetFlags(params string[] flags)
        {
            Device.SetFlags(flags);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        // As in Forms, the first type is the element's, the second its renderer's.
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
            Element = handler;
            Renderer = target;
        }

        public Type Element { get; }
        public Type Renderer { get; }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
    {
        enum LifecycleState { None, Created, Started, Resumed, Paused, Stopped, Destroyed }

        Application application;
        LifecycleState previousState, currentState;
        List<Page> shownPages = new List<Page>();
        bool pageUpdatePosted;

        protected FormsAppCompatActivity() { }

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            application.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(Application.MainPage)) PostPageUpdate(); };
            application.DescendantAdded += (sender, e) => PostPageUpdate();
            application.DescendantRemoved += (sender, e) => PostPageUpdate();
            application.ModalPushed += (sender, e) => PostPageUpdate();
            application.ModalPopped += (sender, e) => PostPageUpdate();
            PostPageUpdate();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetState(LifecycleState.Created);
        }

        protected override void OnStart()
        {
            base.OnStart();
            SetState(LifecycleState.Started);
        }

        protected override void OnResume()
        {
            base.OnResume();
            SetState(LifecycleState.Resumed);
        }

        protected override void OnPause()
        {
            base.OnPause();
            SetState(LifecycleState.Paused);
        }

        protected override void OnStop()
        {
            base.OnStop();
            SetState(LifecycleState.Stopped);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SetState(LifecycleState.Destroyed);
        }

        // As Forms does: start after the first OnStart, sleep when stopped, resume when started again.
        void SetState(LifecycleState state)
        {
            previousState = currentState;
            currentState = state;
            if (application == null)
                return;
            if (previousState == LifecycleState.Created && currentState == LifecycleState.Started)
                application.SendStart();
            else if (previousState == LifecycleState.Stopped && currentState == LifecycleState.Started)
                application.SendResume();
            else if (previousState == LifecycleState.Paused && currentState == LifecycleState.Stopped)
                application.SendSleep();
        }

        // The back button goes to Forms first: the top modal page, else the main page; what they leave closes the activity.
        public override void OnBackPressed()
        {
            var mainPage = application?.MainPage;
            var modal = mainPage?.Navigation.ModalStack.LastOrDefault();
            if (modal != null || mainPage != null)
            {
                if ((modal ?? mainPage).SendBackButtonPressed())
                    return;
            }
            base.OnBackPressed();
        }

        void PostPageUpdate()
        {
            if (pageUpdatePosted)
                return;
            pageUpdatePosted = true;
            Device.BeginInvokeOnMainThread(UpdateShownPages);
        }

        // What the renderers do on the phone: a page that comes on the screen appears, one that leaves it disappears.
        void UpdateShownPages()
        {
            pageUpdatePosted = false;
            var now = new List<Page>();
            var mainPage = application.MainPage;
            var page = mainPage?.Navigation.ModalStack.LastOrDefault() ?? mainPage;
            while (page != null)
            {
                now.Add(page);
                if (page is FlyoutPage flyout)
                {
                    if (flyout.Flyout != null)
                        now.Add(flyout.Flyout);
                    page = flyout.Detail;
                }
                else
                    page = (page as IPageContainer<Page>)?.CurrentPage;
            }
            foreach (var gone in shownPages.Where(p => !now.Contains(p)).Reverse())
                gone.SendDisappearing();
            shownPages = now;
            foreach (var shown in now)
            {
                // A page on the screen has its renderer: what it held back for one (an alert) goes on now. A renderer
                // that the app exports for the page's type is made for it, as the phone does.
                if (Platform.GetRenderer(shown) == null && Platform.Exported(shown.GetType()) != null)
                    Platform.SetRenderer(shown, Platform.CreateRenderer(shown));
                shown.IsPlatformEnabled = true;
                shown.SendAppearing();
            }
        }
    }
}
