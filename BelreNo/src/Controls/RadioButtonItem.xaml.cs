/*
 * Tappable row pairing a round marker with a label, whose selection state is a two-way bindable
 * property. Changing that property repaints the marker fill through ColorRadioButton, which the
 * XAML binds to. A tap flips the state and then raises RadioItemTapped with the new state and the
 * label.
 */
using BelreNo.EventArguments;
using System;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public partial class RadioButtonItem : StackLayout
    {
        public static readonly BindableProperty IsSelectedRadioButtonProperty =
            BindableProperty.Create("IsSelectedRadioButton", typeof(bool), typeof(RadioButtonItem), defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay, propertyChanged: SelectedRadioButtonPropertyChanged);

        public static readonly BindableProperty TextRadioButtonProperty =
            BindableProperty.Create("TextRadioButton", typeof(string), typeof(RadioButtonItem), defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay, propertyChanged: TextRadioButtonPropertyChanged);

        private Color _colorRadioButton = Color.Transparent;
        private Color _selectedRadioButtonColor = Color.Red;
        private Color _borderRadioButton = Color.Red;

        public event EventHandler<RadioItemChangedEventArgs> RadioItemTapped;

        public bool IsSelectedRadioButton
        {
            get { return (bool)GetValue(IsSelectedRadioButtonProperty); }
            set { SetValue(IsSelectedRadioButtonProperty, value); }
        }

        public string TextRadioButton
        {
            get { return (string)GetValue(TextRadioButtonProperty); }
            set { SetValue(TextRadioButtonProperty, value); }
        }

        public Color ColorRadioButton
        {
            get { return _colorRadioButton; }
            set { _colorRadioButton = value; OnPropertyChanged("ColorRadioButton"); }
        }

        public Color SelectedRadioButtonColor
        {
            get { return _selectedRadioButtonColor; }
            set { _selectedRadioButtonColor = value; OnPropertyChanged("SelectedRadioButtonColor"); }
        }

        public Color BorderRadioButton
        {
            get { return _borderRadioButton; }
            set { _borderRadioButton = value; OnPropertyChanged("BorderRadioButton"); }
        }
        public RadioButtonItem()
        {
            InitializeComponent();

            // Points the XAML bindings at this control's own properties. It also replaces any
            // inherited context, so bindings a parent sets on this item resolve against the item
            // unless they name a Source.
            this.BindingContext = this;
        }

        /// <summary>
        /// Runs only when the value actually changes. The fill becomes SelectedRadioButtonColor
        /// when true and transparent when false, and a later change to SelectedRadioButtonColor
        /// shows only after the next toggle.
        /// </summary>
        private static void SelectedRadioButtonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var radioItem = (RadioButtonItem)bindable;
            radioItem.ColorRadioButton = (bool)newValue == true ? radioItem.SelectedRadioButtonColor : Color.Transparent;
        }

        private static void TextRadioButtonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        private void RadioButton_Tapped(object sender, EventArgs e)
        {
            // Setting the property first runs the repaint callback, so the event below already
            // reports the toggled value; for example, an unselected item reports IsSelected true.
            this.IsSelectedRadioButton = !this.IsSelectedRadioButton;

            RadioItemTapped?.Invoke(this, new RadioItemChangedEventArgs()
            {
                IsSelected = this.IsSelectedRadioButton,
                TextItem = this.TextRadioButton
            });
        }
    }
}
