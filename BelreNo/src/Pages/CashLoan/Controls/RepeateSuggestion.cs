/*
 * Shows a list of strings as tappable rows inside a light-gray bordered frame and reports the
 * tapped string through ItemSelected. Assigning ItemSources runs the change callback, which builds
 * a new StackLayout with one bordered label per string and replaces the frame's Content with it.
 */
using BelreNo.Utils.Helpers;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace BelreNo.Pages.CashLoan.Controls
{
    public class RepeateSuggestion : ExtendedFrame
    {

        /// <summary>
        /// Registered under the name "ItemSources". If the new value is not an
        /// ObservableCollection&lt;string&gt;, including null, Content is left as it was. Any
        /// exception while building the rows, such as a missing "DefaultLabel" style, is passed to
        /// MessageHelper.Console.
        /// </summary>
        public static readonly BindableProperty MainViewProperty =
            BindableProperty.Create("ItemSources", typeof(ObservableCollection<string>), typeof(RepeateSuggestion), null, BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
            {
                try
                {
                    var _this = bindable as RepeateSuggestion;

                    if (_this != null)
                    {

                        if (newValue is ObservableCollection<string> value)
                        {

                        
                            StackLayout layout = new StackLayout()
                            {
                                VerticalOptions = LayoutOptions.StartAndExpand,
                            };

                            foreach (var item in value)
                            {
                                layout.Children.Add(_this.AddLabel(item));
                            }

                            _this.Content = layout;
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageHelper.Console(e, false);
                }
            });
        /// <summary>
        /// Both field names refer to the same property.
        /// </summary>
        public static readonly BindableProperty ItemSourcesProperty = MainViewProperty;
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public ObservableCollection<string> ItemSources
        {
            get => (ObservableCollection<string>)GetValue(MainViewProperty);
            set => SetValue(MainViewProperty, value);
        }

        /// <summary>
        /// The tap command captures this row's string. The event always reports index 0, so
        /// handlers must go by the item text.
        /// </summary>
        private XamEffects.BorderView AddLabel(string item)
        {
            var label = new Label()
            {
                Text = item,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = 30,
                Style = (Style)Application.Current.Resources["DefaultLabel"],
                Margin = new Thickness(10, 0),
            };
            var View = new XamEffects.BorderView();
            XamEffects.Commands.SetTap(View, new Command((obj) =>
           {
               ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, 0));
           }));
            View.Content = label;
            return View;
        }
        
        public RepeateSuggestion()
        {
            BorderColor = Color.LightGray;
            // Zero padding lets the rows reach the border.
            Padding = 0;


        }

       
    }
}
