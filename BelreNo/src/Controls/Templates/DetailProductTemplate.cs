/*
 * Exposes a product detail view's image model, progress styling, number, name and two integer
 * counters as bindable properties that a page binds to. Each public static BindableProperty field
 * is registered under its wrapper's name, and each instance wrapper forwards to GetValue and
 * SetValue. The constructor builds the XAML visual tree, then calls DoActionLoadComponent.
 * ProgressPathColor's default comes from the application's "Green" resource at type
 * initialization.
 */
using BelreNo.ViewModels.Account;
using Xamarin.Forms;
using FFImageLoading;
using FFImageLoading.Forms;

namespace BelreNo.Controls.Templates
{	
	public partial class DetailProductTemplate : ContentView
	{
		#region FIELDS
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Holds a reference that defaults to null. Changing fields inside the same ImageInfoModel
        /// object does not count as a property change; only assigning a different object does.
        /// </summary>
        public ImageInfoModel Image
        {
            get => (ImageInfoModel)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        /// <summary>
        /// Unless overridden per instance, this returns the single default resolved from the
        /// "Green" resource.
        /// </summary>
        public Color ProgressPathColor
        {
            get => (Color)GetValue(ProgressPathColorProperty);
            set => SetValue(ProgressPathColorProperty, value);
        }

        public int ProgressPathThickness
        {
            get => (int)GetValue(ProgressPathThicknessProperty);
            set => SetValue(ProgressPathThicknessProperty, value);
        }

        /// <summary>
        /// Number and Name default to null through default(string).
        /// </summary>
        public string Number
        {
            get => (string)GetValue(NumberProperty);
            set => SetValue(NumberProperty, value);
        }

        public string Name
        {
            get => (string)GetValue(NameProperty);
            set => SetValue(NameProperty, value);
        }

        /// <summary>
        /// BalanceUsed and Validity are ints that read 0 until assigned, and that default cannot be
        /// told apart from a real zero.
        /// </summary>
        public int BalanceUsed
        {
            get => (int)GetValue(BalanceUsedProperty);
            set => SetValue(BalanceUsedProperty, value);
        }

        public int Validity
        {
            get => (int)GetValue(ValidityProperty);
            set => SetValue(ValidityProperty, value);
        }
        #endregion

        #region PROPERTIES CONFIGURATION
        /// <summary>
        /// The propertyName string must equal the wrapper's name so bindings and styles can find
        /// the property. The callback runs only when the value actually changes.
        /// </summary>
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(
                propertyName: "Image",
                returnType: typeof(ImageInfoModel),
                defaultValue: default(ImageInfoModel),
                declaringType: typeof(DetailProductTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as DetailProductTemplate;
                    // The as-cast gives null both for a cleared value and for a bindable or value
                    // of another type.
                    var val = newValue as ImageInfoModel;
                });

        /// <summary>
        /// The resource lookup runs once, during static initialization of this type. App.Instance
        /// must exist and hold a Color under "Green" first, or creating the view fails.
        /// </summary>
        public static readonly BindableProperty ProgressPathColorProperty =
            BindableProperty.Create(
                propertyName: "ProgressPathColor",
                returnType: typeof(Color),
                defaultValue: (Color)App.Instance.Resources["Green"],
                declaringType: typeof(DetailProductTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as DetailProductTemplate;
                    // Because Color is a struct, the as-cast goes through Color? and yields null
                    // instead of throwing for a non-Color value.
                    var val = newValue as Color?;
                });

        public static readonly BindableProperty ProgressPathThicknessProperty =
            BindableProperty.Create(
                propertyName: "ProgressPathThickness",
                returnType: typeof(int),
                defaultValue: default(int),
                declaringType: typeof(DetailProductTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as DetailProductTemplate;
                    // Unboxing is sound here because Xamarin.Forms only stores values of the
                    // declared int type for this property.
                    var val = (int)newValue;
                });

        public static readonly BindableProperty NumberProperty =
            BindableProperty.Create(
                propertyName: "Number",
                returnType: typeof(string),
                defaultValue: default(string),
                declaringType: typeof(DetailProductTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as DetailProductTemplate;
                    var val = newValue as string;
                });

        public static readonly BindableProperty NameProperty =
            BindableProperty.Create(
                propertyName: "Name",
                returnType: typeof(string),
                defaultValue: default(string),
                declaringType: typeof(DetailProductTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as DetailProductTemplate;
                    var val = newValue as string;
                });

        public static readonly BindableProperty BalanceUsedProperty =
            BindableProperty.Create(
                propertyName: "BalanceUsed",
                returnType: typeof(int),
                defaultValue: default(int),
                declaringType: typeof(DetailProductTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as DetailProductTemplate;
                    var val = (int)newValue;
                });

        public static readonly BindableProperty ValidityProperty =
            BindableProperty.Create(
                propertyName: "Validity",
                returnType: typeof(int),
                defaultValue: default(int),
                declaringType: typeof(DetailProductTemplate),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as DetailProductTemplate;
                    var val = (int)newValue;
                });
		#endregion

		#region CONSTRUCTOR
		/// <summary>
		/// Kelas yang digunakan untuk inisialisasi beberapa method 
		/// yang telah didefinisikan.
		/// </summary>
		public DetailProductTemplate ()
		{
			// Builds the child views declared in the paired XAML and must come before any code
			// that uses them.
			InitializeComponent();
            // Called after the visual tree exists, so setup placed here can reach named elements.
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
