/*
 * Runs one profile row whose XAML bindings point at the view itself, because the constructor makes
 * the view its own BindingContext. A value set from outside through a bindable property runs that
 * property's change callback. The callback copies the value into the plain property of the same
 * name, and that setter raises PropertyChanged so the bound icon, label, button or image updates.
 * The OnPropertyChanged override sees every such change and clears the value button's margin when
 * the arrow, info icon or action button is turned off. OpenDropDown and CloseDropDown turn the
 * arrow on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BelreNo.Controls;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class CardInfoView : Grid
    {
        /// <summary>
        /// The plain properties below read and write these backing fields, and the XAML binds to
        /// those properties. The fields are kept apart from the values the bindable properties
        /// store, so setting a plain property directly does not change what GetValue returns for
        /// its bindable property.
        /// </summary>
        string _actionText;
        public Command _actionButtonCommand;
        public ICommand _tapCommand;

        public Color _actionButtonTextColor;
        public Color _actionButtonBackground;

        string _icon, _title, _value;
        bool _hasLink, _hasInfo, _isHaveActionButton;
        public Color _actionButtonBorder = Color.Orange;

        public string ActionText
        {
            get { return _actionText; }
            set
            {
                _actionText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Typed as Command, not ICommand, so only a Command instance can be assigned. The action
        /// button binds its Command to it and is shown only while IsHaveActionButton is true.
        /// </summary>
        public Command ActionButtonCommand
        {
            get { return _actionButtonCommand; }
            set
            {
                _actionButtonCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs when the info icon is tapped, through the tap recognizer bound in the XAML. It can
        /// only fire while HasInfo keeps the icon visible.
        /// </summary>
        public ICommand TapCommand
        {
            get { return _tapCommand; }
            set
            {
                _tapCommand = value;
                OnPropertyChanged();
            }
        }

        public Color ActionButtonBorder
        {
            get { return _actionButtonBorder; }
            set
            {
                _actionButtonBorder = value;
                OnPropertyChanged();
            }
        }

        public Color ActionButtonTextColor
        {
            get { return _actionButtonTextColor; }
            set
            {
                _actionButtonTextColor = value;
                OnPropertyChanged();
            }
        }

        public Color ActionButtonBackground
        {
            get { return _actionButtonBackground; }
            set
            {
                _actionButtonBackground = value;
                // Only DeepPink touches the button directly, forcing white text on the action
                // button. Any other background leaves the text color as it was.
                if (value == Color.DeepPink)
                {
                    actionButton.TextColor = Color.White;
                }
                OnPropertyChanged();
            }
        }

        public string Icon
        {
            get { return _icon; }
            set
            {
                this._icon = value;
                OnPropertyChanged();
            }
        }
        public string Title
        {
            get { return _title; }
            set
            {
                this._title = value;
                OnPropertyChanged();
            }
        }
        public string Value
        {
            get { return _value; }
            set
            {
                this._value = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Shows the arrow image that OpenDropDown and CloseDropDown rotate.
        /// </summary>
        public bool HasLink
        {
            get { return _hasLink; }
            set
            {
                this._hasLink = value;
                OnPropertyChanged();
            }
        }

        public bool HasInfo
        {
            get { return _hasInfo; }
            set
            {
                this._hasInfo = value;
                OnPropertyChanged();
            }
        }
        public bool IsHaveActionButton
        {
            get { return _isHaveActionButton; }
            set
            {
                this._isHaveActionButton = value;
                OnPropertyChanged();
            }
        }

        public CardInfoView()
        {
            InitializeComponent();
            // Making the view its own context is what lets the XAML bind to Icon, Title, Value and
            // the other properties here. Setting BindingContext on this view elsewhere would point
            // those bindings at another object.
            this.BindingContext = this;

            profileLineSeparator.BackgroundColor = Constant.DARK_PROFILE_LINE_COLOR;
            profileLineSeparator.HeightRequest = 1;

            ValueLabel.Margin = new Thickness(0, 0, 0, 0);
        }

        public void OpenDropDown()
        {
            // Posts the change to the main thread, so callers on any thread can use it. The arrow
            // turns a quarter turn clockwise after the call returns, not during it.
            Device.BeginInvokeOnMainThread(() =>
            {
                ArrowIcon.Rotation = 90;
            });
        }

        /// <summary>
        /// Runs for every property change on this view, including those raised by Grid and its base
        /// classes, so each branch first matches the name. All three branches set the same zero
        /// margin when a trailing element is turned off, and turning one on leaves the margin as it
        /// is. The base call raises PropertyChanged, which the XAML bindings listen to; without it
        /// no bound element would update.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (propertyName.Equals("HasLink") && HasLink == false)
            {
                ValueLabel.Margin = new Thickness(0, 0, 0, 0);
            }

            if (propertyName.Equals("HasInfo") && HasInfo == false)
            {
                ValueLabel.Margin = new Thickness(0, 0, 0, 0);
            }

            if (propertyName.Equals("IsHaveActionButton") && IsHaveActionButton == false)
            {
                ValueLabel.Margin = new Thickness(0, 0, 0, 0);
            }

            base.OnPropertyChanged(propertyName);
        }

        public void CloseDropDown()
        {
            // Posts a reset to zero degrees on the main thread, undoing the turn made by
            // OpenDropDown.
            Device.BeginInvokeOnMainThread(() =>
            {
                ArrowIcon.Rotation = 0;
            });
        }

        /// <summary>
        /// The callback copies the new value into the plain ActionText property, which raises the
        /// notification that the action button's Text binding listens to. A value that is not a
        /// string becomes null through the as cast.
        /// </summary>
        public static readonly BindableProperty ActionTextProperty = BindableProperty.Create("ActionText", typeof(string), typeof(CardInfoView), null, BindingMode.Default, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var view = bindable as CardInfoView;
            view.ActionText = newValue as string;
        });

        public static readonly BindableProperty IconProperty = BindableProperty.Create("Icon", typeof(string), typeof(CardInfoView), null, BindingMode.Default, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var view = bindable as CardInfoView;
            view.Icon = newValue as string;
        });

        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(CardInfoView), null, BindingMode.Default, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var view = bindable as CardInfoView;
            view.Title = newValue as string;
        });

        /// <summary>
        /// Unlike the other string properties, its default is "0" rather than null.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(string), typeof(CardInfoView), "0", BindingMode.Default, propertyChanged: (bindable, oldValue, newValue) =>
        {
            (bindable as CardInfoView).Value = newValue as string;
        });

        /// <summary>
        /// A value that is not a bool reaches GetValueOrDefault as null and becomes false, so the
        /// arrow hides.
        /// </summary>
        public static readonly BindableProperty HasLinkProperty = BindableProperty.Create("HasLink", typeof(bool), typeof(CardInfoView), false, BindingMode.Default, propertyChanged: (bindable, oldValue, newValue) =>
        {
            (bindable as CardInfoView).HasLink = (newValue as bool?).GetValueOrDefault();
        });

        public static readonly BindableProperty HasInfoProperty = BindableProperty.Create("HasInfo", typeof(bool), typeof(CardInfoView), false, BindingMode.Default, propertyChanged: (bindable, oldValue, newValue) =>
        {
            (bindable as CardInfoView).HasInfo = (newValue as bool?).GetValueOrDefault();
        });

        public static readonly BindableProperty IsHaveActionButtonProperty = BindableProperty.Create("IsHaveActionButton", typeof(bool), typeof(CardInfoView), false, BindingMode.Default, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var view = bindable as CardInfoView;
            // Unlike HasLink and HasInfo, a null or non-bool value falls back to true. For
            // example, a null newValue gives (null as bool?) ?? true, which is true, so the action
            // button shows.
            view.IsHaveActionButton = (newValue as bool?) ?? true;
        });
    }
}
