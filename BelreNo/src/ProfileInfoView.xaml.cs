/*
 * A reusable profile row: five bindable properties (icon, title, value, link flag, account-page
 * flag) copy each new value into a plain backing field and raise PropertyChanged for it. Because
 * the view is its own BindingContext, bindings in its markup read these CLR properties. The
 * constructor styles a separator line. OpenDropDown and CloseDropDown rotate the arrow icon on the
 * main thread to show the expanded or collapsed state.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileInfoView : StackLayout
    {
        /// <summary>
        /// The CLR setters write only these fields and never call SetValue, so assigning Icon
        /// directly leaves the value stored in IconProperty unchanged.
        /// </summary>
        string _icon;
        string _title;
        string _value;
        bool _hasLink, _isNotAccountPage;


        public string Icon
        {
            set
            {
                _icon = value;
                OnPropertyChanged("Icon");
            }
            get
            {
                return _icon;
            }
        }

        public string Title
        {
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
            get
            {
                return _title;
            }
        }

        public string Value
        {
            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
            get
            {
                return _value;
            }
        }

        public bool HasLink
        {
            set
            {
                _hasLink = value;
                OnPropertyChanged("HasLink");
            }
            get
            {
                return _hasLink;
            }
        }

        public bool IsNotAccountPage
        {
            set
            {
                _isNotAccountPage = value;
                OnPropertyChanged("IsNotAccountPage");
            }
            get
            {
                return _isNotAccountPage;
            }
        }

        /// <summary>
        /// Each propertyChanged callback below copies the new bindable value into the matching CLR
        /// property, whose setter raises PropertyChanged for the internal bindings.
        /// </summary>
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(ProfileInfoView), null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var profileInfoView = bindable as ProfileInfoView;
            var icon = newValue as string;
            profileInfoView.Icon = icon;
        });

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ProfileInfoView), null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var profileInfoView = bindable as ProfileInfoView;
            var title = newValue as string;
            profileInfoView.Title = title;
        });

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(ProfileInfoView), null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var profileInfoView = bindable as ProfileInfoView;
            profileInfoView.Value =  newValue as string;
        });

        public static readonly BindableProperty HasLinkProperty = BindableProperty.Create(nameof(HasLink), typeof(bool), typeof(ProfileInfoView), false, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var profileInfoView = bindable as ProfileInfoView;
            // A null or non-bool value becomes false through GetValueOrDefault.
            profileInfoView.HasLink = (newValue as Boolean?).GetValueOrDefault();
        });

        public static readonly BindableProperty IsNotAccountPageProperty = BindableProperty.Create(nameof(IsNotAccountPage), typeof(bool), typeof(ProfileInfoView), false, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var profileInfoView = bindable as ProfileInfoView;
            var valueForBoolean = newValue as Boolean?;
            // Unlike HasLink, a null or non-bool value falls back to true here, so a null maps to
            // IsNotAccountPage = true.
            profileInfoView.IsNotAccountPage = valueForBoolean ?? true;
        });

        public ProfileInfoView()
        {
            InitializeComponent();

            // Binding to itself makes markup bindings react to the PropertyChanged events raised
            // by the setters above.
            BindingContext = this;

            profileLineSeparator.BackgroundColor = Constant.DARK_PROFILE_LINE_COLOR;
            // The half-unit height draws the separator as a thin hairline.
            profileLineSeparator.HeightRequest = 0.5;
        }

        public void OpenDropDown()
        {
            // The rotation is posted to the main thread so callers on any thread can use this
            // method. 90 degrees marks the open state.
            Device.BeginInvokeOnMainThread(() =>
            {
                ArrowIcon.Rotation = 90.0;
            });
        }

        public void CloseDropDown()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Resetting the rotation to 0 undoes the 90 degrees set by OpenDropDown.
                ArrowIcon.Rotation = 0;

            });
        }
    }
}
