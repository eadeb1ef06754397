// Stands in for FFImageLoading.Forms' CachedImage, ImageSourceConverter and ICacheKeyFactory:
// an image view with its source, placeholders and loading settings.
using System;
using System.Collections.Generic;
using System.Threading;
using FFImageLoading.Cache;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public interface ICacheKeyFactory
    {
        string GetKey(ImageSource imageSource, object bindingContext);
    }

    // A URL gives an image from the web; any other text names a file or an app resource.
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            return Uri.TryCreate(value, UriKind.Absolute, out var uri) && uri.Scheme != "file"
                ? ImageSource.FromUri(uri)
                : ImageSource.FromFile(value);
        }
    }

    // A priority by name ("Highest") or by number ("2147483647").
    public class LoadingPriorityConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => Enum.Parse(typeof(LoadingPriority), value);
    }

    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage),
            propertyChanged: (bindable, old, source) => Load(source as StreamImageSource));
        public static readonly BindableProperty LoadingPlaceholderProperty = BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage));
        public static readonly BindableProperty ErrorPlaceholderProperty = BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage));
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(CachedImage), Aspect.AspectFit);
        public static readonly BindableProperty IsOpaqueProperty = BindableProperty.Create(nameof(IsOpaque), typeof(bool), typeof(CachedImage), false);
        public static readonly BindableProperty DownsampleToViewSizeProperty = BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);
        public static readonly BindableProperty DownsampleWidthProperty = BindableProperty.Create(nameof(DownsampleWidth), typeof(double), typeof(CachedImage), 0d);
        public static readonly BindableProperty DownsampleHeightProperty = BindableProperty.Create(nameof(DownsampleHeight), typeof(double), typeof(CachedImage), 0d);
        public static readonly BindableProperty RetryCountProperty = BindableProperty.Create(nameof(RetryCount), typeof(int), typeof(CachedImage), 3);
        public static readonly BindableProperty RetryDelayProperty = BindableProperty.Create(nameof(RetryDelay), typeof(int), typeof(CachedImage), 250);
        public static readonly BindableProperty CacheTypeProperty = BindableProperty.Create(nameof(CacheType), typeof(CacheType?), typeof(CachedImage));
        public static readonly BindableProperty LoadingPriorityProperty = BindableProperty.Create(nameof(LoadingPriority), typeof(LoadingPriority), typeof(CachedImage), LoadingPriority.Normal);
        public static readonly BindableProperty TransparencyEnabledProperty = BindableProperty.Create(nameof(TransparencyEnabled), typeof(bool?), typeof(CachedImage));
        public static readonly BindableProperty CacheKeyFactoryProperty = BindableProperty.Create(nameof(CacheKeyFactory), typeof(ICacheKeyFactory), typeof(CachedImage));
        public static readonly BindableProperty TransformationsProperty = BindableProperty.Create(nameof(Transformations), typeof(List<ITransformation>), typeof(CachedImage),
            defaultValueCreator: bindable => new List<ITransformation>());

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource LoadingPlaceholder { get => (ImageSource)GetValue(LoadingPlaceholderProperty); set => SetValue(LoadingPlaceholderProperty, value); }
        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource ErrorPlaceholder { get => (ImageSource)GetValue(ErrorPlaceholderProperty); set => SetValue(ErrorPlaceholderProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        public bool IsOpaque { get => (bool)GetValue(IsOpaqueProperty); set => SetValue(IsOpaqueProperty, value); }
        public bool DownsampleToViewSize { get => (bool)GetValue(DownsampleToViewSizeProperty); set => SetValue(DownsampleToViewSizeProperty, value); }
        public double DownsampleWidth { get => (double)GetValue(DownsampleWidthProperty); set => SetValue(DownsampleWidthProperty, value); }
        public double DownsampleHeight { get => (double)GetValue(DownsampleHeightProperty); set => SetValue(DownsampleHeightProperty, value); }
        public int RetryCount { get => (int)GetValue(RetryCountProperty); set => SetValue(RetryCountProperty, value); }
        public int RetryDelay { get => (int)GetValue(RetryDelayProperty); set => SetValue(RetryDelayProperty, value); }
        public CacheType? CacheType { get => (CacheType?)GetValue(CacheTypeProperty); set => SetValue(CacheTypeProperty, value); }
        [TypeConverter(typeof(LoadingPriorityConverter))]
        public LoadingPriority LoadingPriority { get => (LoadingPriority)GetValue(LoadingPriorityProperty); set => SetValue(LoadingPriorityProperty, value); }
        public bool? TransparencyEnabled { get => (bool?)GetValue(TransparencyEnabledProperty); set => SetValue(TransparencyEnabledProperty, value); }
        public ICacheKeyFactory CacheKeyFactory { get => (ICacheKeyFactory)GetValue(CacheKeyFactoryProperty); set => SetValue(CacheKeyFactoryProperty, value); }
        public List<ITransformation> Transformations { get => (List<ITransformation>)GetValue(TransformationsProperty); set => SetValue(TransformationsProperty, value); }

        // The view draws a source from a stream as soon as it is set, so it reads the stream then; a stream that fails
        // leaves the error placeholder, as the real view does.
        static async void Load(StreamImageSource source)
        {
            if (source?.Stream == null)
                return;
            try
            {
                using (await source.Stream(CancellationToken.None)) { }
            }
            catch (Exception)
            {
            }
        }
    }
}
