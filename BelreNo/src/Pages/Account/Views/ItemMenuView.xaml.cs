/*
 * Code-behind for a horizontal menu row. The Icon and Title bindable properties push each new
 * value into the XAML children imageIcon and labelTitle through their change callbacks. The tap
 * recognizer declared in XAML calls OnTapped, which raises Clicked with this row as the sender.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemMenuView : StackLayout
    {
        #region Properti

        public static readonly BindableProperty IconProperty =
            BindableProperty.Create(propertyName: nameof(Icon),
                                    returnType: typeof(string),
                                    declaringType: typeof(ItemMenuView),
                                    defaultValue: default(string),
                                    propertyChanged: (bindable, oldValue, newValue) =>
                                    {
                                        // The callback runs only when the value changes. A null
                                        // value fails the string pattern, so clearing Icon leaves
                                        // the previous image showing.
                                        if (bindable is ItemMenuView itemView &&
                                            newValue is string icon)
                                            itemView.imageIcon.Source = icon;
                                    });

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(propertyName: nameof(Title),
                                    returnType: typeof(string),
                                    declaringType: typeof(ItemMenuView),
                                    defaultValue: default(string),
                                    propertyChanged: (bindable, oldValue, newValue) =>
                                    {
                                        // As with Icon, a null Title skips the assignment, and the
                                        // label keeps its old text.
                                        if (bindable is ItemMenuView itemView &&
                                            newValue is string title)
                                            itemView.labelTitle.Text = title;
                                    });

        public string Icon
        {
            set => SetValue(IconProperty, value);
            get => (string)GetValue(IconProperty);
        }

        public string Title
        {
            set => SetValue(TitleProperty, value);
            get => (string)GetValue(TitleProperty);
        }

        #endregion

        #region Event

        /// <summary>
        /// Only OnTapped raises this event. Its arguments always carry ButtonsMask.Primary and a
        /// null parameter.
        /// </summary>
        public event EventHandler<ClickedEventArgs> Clicked;

        #endregion

        #region Constructor

        public ItemMenuView()
        {
            // This call creates imageIcon and labelTitle, which both property callbacks write to.
            InitializeComponent();
        }

        #endregion

        #region Function

        /// <summary>
        /// The null-conditional invoke means a tap with no subscribers does nothing.
        /// </summary>
        private void OnTapped(object sender, EventArgs e) { Clicked?.Invoke(this, new ClickedEventArgs(ButtonsMask.Primary, null));}

        #endregion
    }
}
