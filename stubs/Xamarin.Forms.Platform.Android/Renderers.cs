// Stands in for the renderer side of Xamarin.Forms' Android platform assembly: the renderer base classes the Android project derives
// from, the renderer attached to each element, and the colour/view/resource helpers. Drawing is the phone's: the bases
// hold the element and the native control and call the virtuals in their order. A renderer that the app exports for a
// page is made when the page comes on the screen (FormsAppCompatActivity); other elements get none.
using System;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Internals;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement) { }
    }

    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        VisualElement Element { get; }
        ViewGroup ViewGroup { get; }
        AView View { get; }
        void SetElement(VisualElement element);
        void UpdateLayout();
    }

    public abstract class VisualElementRenderer<TElement> : ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer() : this(Forms.Context) { }
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }
        public ViewGroup ViewGroup => this;
        AView IVisualElementRenderer.View => this;
        protected bool AutoPackage { get; set; } = true;
        protected bool AutoTrack { get; set; } = true;

        VisualElement IVisualElementRenderer.Element => Element;

        public void SetElement(TElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null)
                element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        void IVisualElementRenderer.SetElement(VisualElement element)
        {
            SetElement((TElement)element);
        }

        public void UpdateLayout() { }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer() { }
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
                RemoveView(Control);
            Control = control;
            AddView(control);
        }
    }

    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        public LabelRenderer() { }
        public LabelRenderer(Context context) : base(context) { }
    }

    public class EntryRenderer : ViewRenderer<Entry, EditText>
    {
        public EntryRenderer() { }
        public EntryRenderer(Context context) : base(context) { }
    }

    public class EditorRenderer : ViewRenderer<Editor, EditText>
    {
        public EditorRenderer() { }
        public EditorRenderer(Context context) : base(context) { }
    }

    public class PickerRenderer : ViewRenderer<Picker, EditText>
    {
        public PickerRenderer() { }
        public PickerRenderer(Context context) : base(context) { }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer() { }
        public ButtonRenderer(Context context) : base(context) { }
    }

    public class SliderRenderer : ViewRenderer<Slider, SeekBar>
    {
        public SliderRenderer() { }
        public SliderRenderer(Context context) : base(context) { }
    }

    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
    {
        public ListViewRenderer() { }
        public ListViewRenderer(Context context) : base(context) { }
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, SearchView>
    {
        public SearchBarRenderer() { }
        public SearchBarRenderer(Context context) : base(context) { }
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer() { }
        public WebViewRenderer(Context context) : base(context) { }
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer() { }
        public PageRenderer(Context context) : base(context) { }
    }

    public class ScrollViewRenderer : global::Android.Support.V4.Widget.NestedScrollView, IVisualElementRenderer
    {
        public ScrollViewRenderer(Context context) : base(context) { }

        public VisualElement Element { get; private set; }
        public ViewGroup ViewGroup => this;
        AView IVisualElementRenderer.View => this;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = element;
            OnElementChanged(new VisualElementChangedEventArgs(oldElement, element));
        }

        public void UpdateLayout() { }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e) { }
    }

    public class CellRenderer : IRegisterable
    {
        protected virtual AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            return null;
        }
    }

    public class ViewCellRenderer : CellRenderer { }

    public class FormsWebViewClient : global::Android.Webkit.WebViewClient
    {
        public FormsWebViewClient(WebViewRenderer renderer) { }
    }

    public static class Platform
    {
        static readonly BindableProperty RendererProperty =
            BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        public static IVisualElementRenderer GetRenderer(VisualElement bindable)
        {
            return (IVisualElementRenderer)bindable.GetValue(RendererProperty);
        }

        public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value)
        {
            bindable.SetValue(RendererProperty, value);
        }

        // The renderer that the app exports for the element's type or the nearest base type (ExportRenderer); a page
        // without one gets the platform's plain page renderer. It is given the element.
        public static IVisualElementRenderer CreateRenderer(VisualElement element)
        {
            var handler = Exported(element.GetType());
            var renderer = handler != null
                ? (IVisualElementRenderer)(handler.GetConstructor(new[] { typeof(Context) }) != null ? Activator.CreateInstance(handler, Forms.Context) : Activator.CreateInstance(handler))
                : element is Page ? new PageRenderer(Forms.Context) : null;
            renderer?.SetElement(element);
            return renderer;
        }

        static System.Collections.Generic.List<ExportRendererAttribute> exports;

        internal static Type Exported(Type type)
        {
            exports = exports ?? Device.GetAssemblies().SelectMany(a => a.GetCustomAttributes(typeof(ExportRendererAttribute), false))
                .Cast<ExportRendererAttribute>().ToList();
            for (; type != null; type = type.BaseType)
            {
                var export = exports.FirstOrDefault(e => e.Element == type);
                if (export != null)
                    return export.Renderer;
            }
            return null;
        }
    }

    public static class VisualElementExtensions
    {
        public static IVisualElementRenderer GetRenderer(this VisualElement self)
        {
            return Platform.GetRenderer(self);
        }
    }

    public static class ViewExtensions
    {
        public static void RemoveFromParent(this AView view)
        {
            (view?.Parent as ViewGroup)?.RemoveView(view);
        }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self)
        {
            return AColor.Argb((int)(self.A * 255), (int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255));
        }
    }

    public static class ResourceManager
    {
        // The drawable of that name among the app's resources ("icon.png" is drawable "icon").
        public static Drawable GetDrawable(this Resources resource, string name)
        {
            var id = resource.GetIdentifier(System.IO.Path.GetFileNameWithoutExtension(name ?? ""), "drawable", null);
            return id == 0 ? null : Forms.Context.GetDrawable(id);
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class PickerRenderer : ViewRenderer<Picker, EditText>
    {
        public PickerRenderer(Context context) : base(context) { }
    }
}
