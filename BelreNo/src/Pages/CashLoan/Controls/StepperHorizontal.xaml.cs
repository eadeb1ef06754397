/*
 * Lays out a one-row grid of numbered circular step markers with titles, with gray separator lines
 * between them, and redraws it when the selected step changes. Setting Items builds the markers
 * with the current step highlighted and then sets isInit. Setting SelectedIndex clears the children
 * and rebuilds from Items with the new step highlighted, reusing the column definitions made by
 * the Items build. CurrentPosition holds the highlighted index, so selecting the same step again
 * does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.CashLoan.Controls
{
    public partial class StepperHorizontal : Grid
    {
        public event EventHandler<SelectedItemChangedEventArgs> OnSelectedItem;

        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(
            propertyName: "Items",
            returnType: typeof(List<StepperItem>),
            declaringType: typeof(StepperHorizontal),
            defaultValue: default(List<StepperItem>),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bo, oldValue, newValue) =>
            {
                try
                {
                    var stepper = bo as StepperHorizontal;

                    if (stepper != null)
                    {
                        var items = newValue as List<StepperItem>;
                        if (items != null)
                        {
                            // CurrentPosition picks the highlighted step. isInit is reset here, so
                            // this build is the one that creates the column definitions.
                            stepper.Children.Clear();
                            stepper.ColumnDefinitions.Clear();
                            stepper.isInit = false;
                            stepper.BuildStepper(items, stepper.CurrentPosition);
                            //TEMPORARY FLAG FOR DETECTING LOADED STEPPER
                            stepper.isInit = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageHelper.Console(e);
                }
            }
            );

        /// <summary>
        /// Starts at 0 to match the initial build's highlighted step. The SelectedIndex callback
        /// compares against it.
        /// </summary>
        private int CurrentPosition;
        /// <summary>
        /// While false, BuildStepper adds ColumnDefinitions. After that, rebuilds place children
        /// into the columns that already exist.
        /// </summary>
        private bool isInit = false;
        public List<StepperItem> Items
        {
            set => SetValue(ItemsProperty, value);
            get => (List<StepperItem>)GetValue(ItemsProperty);
        }

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
           propertyName: "SelectedIndex",
           returnType: typeof(int),
           declaringType: typeof(StepperHorizontal),
           defaultValue: 0,
           defaultBindingMode: BindingMode.OneWay,
           propertyChanged: (bo, oldValue, newValue) =>
           {
               try
               {
                   var stepper = bo as StepperHorizontal;
                   if (stepper != null && newValue is int)
                   {
                       int index = (int)newValue;

                       // With CurrentPosition starting at 0, setting SelectedIndex to 0 after
                       // Items leaves the first build untouched.
                       if (index == stepper.CurrentPosition)
                       {
                           return;
                       }

                       // Without clearing, the rebuilt markers would stack on top of the old ones
                       // in the same cells. Column definitions are kept.
                       stepper.Children.Clear();
                       stepper.CurrentPosition = index;
                       stepper.BuildStepper(stepper.Items, index);
                   }
               }
               catch (Exception e)
               {
                   MessageHelper.Console(e);
               }
           });

        public int SelectedIndex
        {
            set => SetValue(SelectedIndexProperty, value);
            get => (int)GetValue(SelectedIndexProperty);
        }

        /// <summary>
        /// Markers go in even columns and separators in odd ones. With 3 items the columns are 0
        /// Auto, 1 Star, 2 Auto, 3 Star, 4 Auto, so the separators share the width the markers
        /// leave over.
        /// </summary>
        private void BuildStepper(List<StepperItem> items, int index)
        {
            int col = 0;

            for (int i = 0; i < items.Count(); i++)
            {
                //Number Item                
                if (!isInit)
                    ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                // Numbers shown start at 1. If index matches no item, no marker is highlighted.
                Children.Add(CreateNumber(i + 1, items[i], i == index), col, 0);
                col++;

                // Stops before adding a separator after the final marker. Last is compared by
                // reference, so if the last instance also appears earlier in the list, the loop
                // stops there.
                if (items[i] == items.Last())
                {
                    break;
                }

                //Separator
                if (!isInit)
                    ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // The 15 top margin puts the 1.5-high line near the vertical middle of the 30-high
                // circles.
                Children.Add(new BoxView { Color = Color.Gray, HeightRequest = 1.5, VerticalOptions = LayoutOptions.Start, Margin = new Thickness(0, 15, 0, 0) }, col, 0);
                col++;
            }
        }

        public StepperHorizontal()
        {
            InitializeComponent();
            ColumnSpacing = 5;
            // Markers and separators all go in this single auto-height row 0.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
        }

        private StackLayout CreateNumber(int position, StepperItem item, bool isSelected)
        {
            var label = new Label
            {
                Text = position.ToString()
            };
            label.TextColor = Constant.COLOR_ORANGE_THEME;
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalTextAlignment = TextAlignment.Center;

            // A selected step shows a white number on an orange fill (set at 155). Other steps
            // show an orange number on white.
            if (isSelected)
            {
                label.TextColor = Color.White;
            }

            var frame = new Frame
            {
                HasShadow = false
            };
            frame.BorderColor = Constant.COLOR_ORANGE_THEME;
            frame.BackgroundColor = isSelected ? Constant.COLOR_ORANGE_THEME : Color.White;
            // Radius 15 on a 30 by 30 frame makes the marker a circle.
            frame.CornerRadius = 15;
            frame.HeightRequest = 30;
            frame.WidthRequest = 30;
            frame.VerticalOptions = LayoutOptions.Center;
            frame.HorizontalOptions = LayoutOptions.Center;
            frame.Padding = new Thickness(0, 0);
            frame.Content = label;

            // The fixed 50 width keeps each title column the same size regardless of title length.
            StackLayout stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 50,
            };

            stack.Children.Add(frame);

            // Needs a "DefaultLabel" style in the application resources.
            var titleLabel = new Label
            {
                Text = item.Title,
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)Application.Current.Resources["DefaultLabel"]
            };
            stack.Children.Add(titleLabel);

            return stack;
        }
    }

    /// <summary>
    /// Only Title is read by the stepper. It is shown under the step's number.
    /// </summary>
    public class StepperItem
    {
        public string Title;
        public ContentView View;
    }
}
