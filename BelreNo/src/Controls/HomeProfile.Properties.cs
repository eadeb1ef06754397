/*
 * Declares the state and events of a profile panel that derives from Grid, as one half of a
 * partial class. Phone number, name, classification, validity, balance and command name are plain
 * auto-properties. Usage figures and their units for internet, calls and SMS, the server time and
 * the extra-button flag are backed by BindableProperty fields, so XAML bindings and SetValue
 * updates reach them. The events carry only the plain EventHandler signature and are declared here
 * without being raised.
 */
using BelreNo.Models;
using BelreNo.ViewModels;
using Plugin.DeviceInfo;
using System;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public partial class HomeProfile : Grid
    {
        /// <summary>
        /// These are plain CLR properties, so setting them raises no change notification and they
        /// cannot be targets of a XAML binding, unlike the BindableProperty-backed values below.
        /// </summary>
        public string PhoneNumber { get; set; }
        public string Name { get; set; }
        public string CustomerClassification { get; set; }
        public string ValidUntil { get; set; }
        public string Balance { get; set; }
        public string CommandName { get; set; }


        /// <summary>
        /// Each event passes only sender and EventArgs, so handlers get no payload and must read
        /// any state they need from the control's properties.
        /// </summary>
        public event EventHandler OnRefresh;

        public event EventHandler OnNameChange;

        public event EventHandler OnBalanceSent;

        public event EventHandler OnCustomerClassificationTapped;

        public event EventHandler OnButtonClicked;

        public event EventHandler OnImageTapped;

        public event EventHandler OnExtraButtonTapped;


        /// <summary>
        /// Registered on HomeProfile with a null default. The wrapper must go only through GetValue
        /// and SetValue so that bindings, styles and code all see the same stored value.
        /// </summary>
        public static readonly BindableProperty ServerTimeProperty = BindableProperty.Create(
            nameof(ServerTime),
            typeof(string),
            typeof(HomeProfile),
            default(string));

        public string ServerTime
        {
            get { return (string)GetValue(ServerTimeProperty); }
            set { SetValue(ServerTimeProperty, value); }
        }


        /// <summary>
        /// Each value and unit pair (Internet/InternetUnit, Call/CallUnit, Sms/SmsUnit) is typed as
        /// string, so any number must already be converted to text before it is bound or set.
        /// </summary>
        public static readonly BindableProperty InternetProperty = BindableProperty.Create(
            propertyName: nameof(Internet),
            returnType: typeof(string),
            declaringType: typeof(HomeProfile),
            defaultValue: default(string));

        public string Internet
        {
            get { return (string)GetValue(InternetProperty); }
            set { SetValue(InternetProperty, value); }
        }

        public static readonly BindableProperty InternetUnitProperty = BindableProperty.Create(
            propertyName: nameof(InternetUnit),
            returnType: typeof(string),
            declaringType: typeof(HomeProfile),
            defaultValue: default(string));

        public string InternetUnit
        {
            get { return (string)GetValue(InternetUnitProperty); }
            set { SetValue(InternetUnitProperty, value); }
        }

        public static readonly BindableProperty CallProperty = BindableProperty.Create(
            propertyName: nameof(Call),
            returnType: typeof(string),
            declaringType: typeof(HomeProfile),
            defaultValue: default(string));

        public string Call
        {
            get { return (string)GetValue(CallProperty); }
            set { SetValue(CallProperty, value); }
        }

        public static readonly BindableProperty CallUnitProperty = BindableProperty.Create(
            propertyName: nameof(CallUnit),
            returnType: typeof(string),
            declaringType: typeof(HomeProfile),
            defaultValue: default(string));

        public string CallUnit
        {
            get { return (string)GetValue(CallUnitProperty); }
            set { SetValue(CallUnitProperty, value); }
        }

        public static readonly BindableProperty SmsProperty = BindableProperty.Create(
            propertyName: nameof(Sms),
            returnType: typeof(string),
            declaringType: typeof(HomeProfile),
            defaultValue: default(string));

        public string Sms
        {
            get { return (string)GetValue(SmsProperty); }
            set { SetValue(SmsProperty, value); }
        }

        /// <summary>
        /// The wrapper comes before its BindableProperty field, which is harmless because the
        /// accessor reads the static field only when called, after static initialization has run.
        /// </summary>
        public string SmsUnit
        {
            get { return (string)GetValue(SmsUnitProperty); }
            set { SetValue(SmsUnitProperty, value); }
        }

        public static readonly BindableProperty SmsUnitProperty = BindableProperty.Create(
            propertyName: nameof(SmsUnit),
            returnType: typeof(string),
            declaringType: typeof(HomeProfile),
            defaultValue: default(string));

        /// <summary>
        /// The default is false, so this value reads false until a binding or setter changes it.
        /// </summary>
        public static readonly BindableProperty ExtraButtonVisibilityProperty = BindableProperty.Create(
            propertyName: nameof(ExtraButtonVisibility),
            returnType: typeof(bool),
            declaringType: typeof(HomeProfile),
            defaultValue: default(bool));

        public bool ExtraButtonVisibility
        {
            get { return (bool)GetValue(ExtraButtonVisibilityProperty); }
            set { SetValue(ExtraButtonVisibilityProperty, value); }
        }
    }
}
