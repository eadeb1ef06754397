/*
 * Holds a card view's state in bindable properties, so a page's XAML or code can bind banner,
 * usage, progress and expiry values onto it. Each property has two parts: a public static
 * BindableProperty field registered with Xamarin.Forms under the property's name, and an instance
 * wrapper that forwards to GetValue and SetValue. The constructor builds the XAML-declared visual
 * tree through InitializeComponent, then calls DoActionLoadComponent. ProgressPathColor's default
 * is read from application resources when the type is first initialized, so that resource must
 * exist by then.
 */
using BelreNo.ViewModels.Account;
using Xamarin.Forms;
using FFImageLoading;
using FFImageLoading.Forms;

namespace BelreNo.Controls.Templates
{	
	public partial class ActivePackageCardTemplate : ContentView
	{
		#region FIELDS
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Bindings write through BannerImageProperty and skip this setter, so any reaction to a
        /// new value belongs in the property's propertyChanged callback, not in the wrapper.
        /// </summary>
        public string BannerImage
        {
            get => (string)GetValue(BannerImageProperty);
            set => SetValue(BannerImageProperty, value);
        }

        /// <summary>
        /// Reads false until a value is assigned, since the registered default is default(bool).
        /// </summary>
        public bool FromUrl
        {
            get => (bool)GetValue(FromUrlProperty);
            set => SetValue(FromUrlProperty, value);
        }

        /// <summary>
        /// Kept as a double, unlike Presentage, so a value such as 42.5 survives here unrounded.
        /// </summary>
        public double LimitUsage
        {
            get => (double)GetValue(LimitUsageProperty);
            set => SetValue(LimitUsageProperty, value);
        }

        /// <summary>
        /// Returns the shared default taken from the "Green" resource unless a value has been set
        /// on this instance.
        /// </summary>
        public Color ProgressPathColor
        {
            get => (Color)GetValue(ProgressPathColorProperty);
            set => SetValue(ProgressPathColorProperty, value);
        }

        /// <summary>
        /// Defaults to 0 because the registered default is default(int).
        /// </summary>
        public int ProgressPathThickness
        {
            get => (int)GetValue(ProgressPathThicknessProperty);
            set => SetValue(ProgressPathThicknessProperty, value);
        }

        /// <summary>
        /// Number, StartPackage and EndPackage all default to null, so anything reading them must
        /// handle null until a value is bound.
        /// </summary>
        public string Number
        {
            get => (string)GetValue(NumberProperty);
            set => SetValue(NumberProperty, value);
        }

        public string StartPackage
        {
            get => (string)GetValue(StartPackageProperty);
            set => SetValue(StartPackageProperty, value);
        }

        public string EndPackage
        {
            get => (string)GetValue(EndPackageProperty);
            set => SetValue(EndPackageProperty, value);
        }

        /// <summary>
        /// The wrapper takes an int, so a caller holding a double such as 37.8 must convert first;
        /// a plain cast gives 37.
        /// </summary>
        public int Presentage
        {
            get => (int)GetValue(PresentageProperty);
            set => SetValue(PresentageProperty, value);
        }

        /// <summary>
        /// Defaults to false through default(bool).
        /// </summary>
        public bool IsExpire
        {
            get => (bool)GetValue(IsExpireProperty);
            set => SetValue(IsExpireProperty, value);
        }
        #endregion

        #region PROPERTIES CONFIGURATION
        /// <summary>
        /// The propertyName string must match the wrapper's name, because XAML bindings and styles
        /// find the property by that name. Xamarin.Forms calls the callback only when the new value
        /// differs from the old one.
        /// </summary>
        public static readonly BindableProperty BannerImageProperty =
            BindableProperty.Create(
                propertyName: "BannerImage",
                returnType: typeof(string),
                defaultValue: default(string),
                declaringType: typeof(ActivePackageCardTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    // The as-cast yields null instead of throwing if the bindable is not this
                    // control type.
                    var control = bindable as ActivePackageCardTemplate;
                    var val = newValue as string;
                });

        public static readonly BindableProperty FromUrlProperty =
            BindableProperty.Create(
                propertyName: "FromUrl",
                returnType: typeof(bool),
                defaultValue: default(bool),
                declaringType: typeof(ActivePackageCardTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as ActivePackageCardTemplate;
                    // The direct unboxing cast is sound because Xamarin.Forms stores only values
                    // of the declared bool return type for this property.
                    var val = (bool)newValue;
                });

        public static readonly BindableProperty LimitUsageProperty =
            BindableProperty.Create(
                propertyName: "LimitUsage",
                returnType: typeof(double),
                defaultValue: default(double),
                declaringType: typeof(ActivePackageCardTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as ActivePackageCardTemplate;
                    var val = (double)newValue;
                });

        /// <summary>
        /// The default is evaluated once, when the static fields initialize, and is shared by every
        /// instance. App.Instance must already be set, and its resources must hold a Color under
        /// "Green"; otherwise type initialization fails and no card can be created.
        /// </summary>
        public static readonly BindableProperty ProgressPathColorProperty =
            BindableProperty.Create(
                propertyName: "ProgressPathColor",
                returnType: typeof(Color),
                defaultValue: (Color)App.Instance.Resources["Green"],
                declaringType: typeof(ActivePackageCardTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as ActivePackageCardTemplate;
                    // Color is a struct, so the as-cast goes through Color? and gives null instead
                    // of throwing when the value is not a Color.
                    var val = newValue as Color?;
                });

        public static readonly BindableProperty ProgressPathThicknessProperty =
            BindableProperty.Create(
                propertyName: "ProgressPathThickness",
                returnType: typeof(int),
                defaultValue: default(int),
                declaringType: typeof(ActivePackageCardTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as ActivePackageCardTemplate;
                    var val = (int)newValue;
                });

        public static readonly BindableProperty NumberProperty =
            BindableProperty.Create(
                propertyName: "Number",
                returnType: typeof(string),
                defaultValue: default(string),
                declaringType: typeof(ActivePackageCardTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as ActivePackageCardTemplate;
                    var val = newValue as string;
                });

        public static readonly BindableProperty StartPackageProperty =
            BindableProperty.Create(
                propertyName: "StartPackage",
                returnType: typeof(string),
                defaultValue: default(string),
                declaringType: typeof(ActivePackageCardTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as ActivePackageCardTemplate;
                    var val = newValue as string;
                });

        public static readonly BindableProperty EndPackageProperty =
            BindableProperty.Create(
                propertyName: "EndPackage",
                returnType: typeof(string),
                defaultValue: default(string),
                declaringType: typeof(ActivePackageCardTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as ActivePackageCardTemplate;
                    var val = newValue as string;
                });

        public static readonly BindableProperty PresentageProperty =
            BindableProperty.Create(
                propertyName: "Presentage",
                returnType: typeof(int),
                defaultValue: default(int),
                declaringType: typeof(ActivePackageCardTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as ActivePackageCardTemplate;
                    var val = (int)newValue;
                });

        public static readonly BindableProperty IsExpireProperty =
            BindableProperty.Create(
                propertyName: "IsExpire",
                returnType: typeof(bool),
                defaultValue: default(bool),
                declaringType: typeof(ActivePackageCardTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as ActivePackageCardTemplate;
                    var val = (bool)newValue;
                });
		#endregion

		#region CONSTRUCTOR
		/// <summary>
		/// Kelas yang digunakan untuk inisialisasi beberapa method 
		/// yang telah didefinisikan.
		/// </summary>
		public ActivePackageCardTemplate ()
		{
			// InitializeComponent is generated from the paired XAML and builds the child views, so
			// it must run before anything that uses named elements.
			InitializeComponent();
			// Runs after InitializeComponent, so any setup placed in it sees the fully built tree.
			DoActionLoadComponent();
		}
		#endregion

		#region METHODS
        private void DoActionLoadComponent()
        {
        }
		#endregion
	}
}
