/*
 * A reusable collapsible panel that shows a titled, iconed list of user packages, with a tappable
 * arrow that expands or collapses the panel. Icon, Title and Value are bindable properties that
 * copy incoming values into plain properties and raise change notifications. The view binds to
 * itself. Both the ExpandHideData command and setting ShowPKG to true route to ExpandPackage,
 * which flips the panel's visibility and animates it.
 */
using System.Diagnostics;
using System.Collections.Generic;
using System.Diagnostics;
using System;
using System.IO;
using System.Net.Http;
using System.Windows.Input;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
	public partial class PackageView : ContentView
	{
		/// <summary>
		/// Each bindable property's change callback copies the new value into the matching plain
		/// property, whose setter stores it and raises PropertyChanged so XAML bound to this view
		/// refreshes.
		/// </summary>
		public static readonly BindableProperty IconProperty = BindableProperty.Create(
			"Icon",
			typeof(string),
			typeof(PackageView),
			default(string), propertyChanged: (bindable, oldValue, newValue) => {
				var view = bindable as PackageView;
				var val = newValue as string;
				view.Icon = val;



			});
		private string _icon;
		public string Icon
		{
			get { return _icon; }
			set
			{
				_icon = value;

				OnPropertyChanged(nameof(Icon));




			}
		}
		public static readonly BindableProperty TitleProperty = BindableProperty.Create(
			"Title",
			typeof(string),
			typeof(PackageView),
			default(string), propertyChanged: (bindable, oldValue, newValue) => {
				var view = bindable as PackageView;
				var val = newValue as string;
				view.Title = val;



			});
		private string _title;
		public string Title
		{
			get { return _title; }
			set
			{
				_title = value;

				OnPropertyChanged(nameof(Title));




			}
		}

		public static readonly BindableProperty ValueProperty = BindableProperty.Create(
					   "Value",
					   typeof(List<UserPackage>),
					   typeof(PackageView),
					   default(List<UserPackage>), propertyChanged: (bindable, oldValue, newValue) => {
						   var view = bindable as PackageView;


						   // A value that is not a List<UserPackage> becomes null through the as
						   // cast.
						   var val = newValue as List<UserPackage>;
						   view.Value = val;



					   });
		private List<UserPackage> _value;
		public List<UserPackage> Value
		{
			get { return _value; }
			set
			{
				_value = value;

				OnPropertyChanged(nameof(Value));




			}
		}
		protected string _ExpanderButtonText = "+";
		private bool showPKG;

		public PackageView()
		{
			InitializeComponent();

			// The view is its own binding context, so XAML bindings resolve against these
			// properties rather than a context inherited from the parent.
			this.BindingContext = this;
		}


		public bool ShowPKG
		{
			get
			{
				return showPKG;
			}
			set
			{
				showPKG = value;
				// Only true calls ExpandPackage, and that call toggles rather than forces the
				// panel open; false just stores the flag.
				if (value)
				{
					ExpandPackage();

				}

				OnPropertyChanged(nameof(ShowPKG));

			}
		}
		public ICommand ExpandHideData
		{
			get
			{
				// A new Command is built on every get, and it dispatches the toggle onto the main
				// thread because it changes visual elements.
				return new Command((obj) =>
				{

					Device.BeginInvokeOnMainThread(() =>
					{
						ExpandPackage();
					});
				});


			}

		}
		public string ExpanderButtonText
		{
			get
			{
				return _ExpanderButtonText;
			}
			private set
			{
				_ExpanderButtonText = value;
				OnPropertyChanged(nameof(ExpanderButtonText));
			}
		}
		public void ExpandPackage()
		{
			try
			{

				// The panel is hidden when the button text is "-" or it is already visible, and
				// shown otherwise; with the initial "+" text, each call alternates between shown
				// and hidden.
				packageExpandView.IsVisible = ExpanderButtonText == "-" || packageExpandView.IsVisible ? false : true;

				// The arrow turns to 90 degrees while the panel is expanded and back to 0 while it
				// is collapsed.
				arrowControl.Rotation = packageExpandView.IsVisible ? 90 : 0;

				ViewHelpers.SpringAnimate(arrowControl);

				ViewHelpers.SpringAnimate(packageExpandView);




			}
			catch (Exception ex)
			{
				// Errors are logged with their stack trace and not rethrown, so a failed toggle
				// does not propagate to the caller.
				DebugHelper.WriteLine("PackageView ExpandPackage() Tapped ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}
 
	}
}
