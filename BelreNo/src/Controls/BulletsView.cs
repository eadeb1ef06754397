/*
 * Shows a bound list of strings as bullet rows in a two-column grid. Each time Texts is set to a
 * list, the existing labels and rows are cleared, and AddText adds one row per string. The Line
 * counter holds the next free row, so it must be reset together with the rows.
 */
using BelreNo.Utils.Helpers;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class BulletsView : Grid
    {
        #region properties

        public static readonly BindableProperty TextsProperty = BindableProperty.Create(nameof(Texts), typeof(List<string>), typeof(BulletsView), null, BindingMode.OneWay, propertyChanged: OnTextsChanged);
        public List<string> Texts
        {
            get { return (List<string>)GetValue(TextsProperty); }
            set { SetValue(TextsProperty, value); }
        }

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(BulletsView), null, BindingMode.OneWay);
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }
        public string FontFamily { get; set; }

        #endregion

        /// <summary>
        /// This is the row index for the next AddText call. It only grows, so calling AddText
        /// directly appends below the rows that came from the binding.
        /// </summary>
        private int Line;
        public BulletsView()
        {
            RowSpacing = 2;

            // The resource must exist and must hold an OnPlatform<string>, or the constructor
            // throws.
            FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["FontFamilyRegular"];
            // Column 0 takes the remaining width and holds the bullet, while column 1 sizes itself
            // to fit its text.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

        }


        public void AddText(string text)
        {

            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            Children.Add(new Label { Text = "•", FontSize = FontSize }, 0, Line);
            // Line++ runs only after the text label is placed, so both labels share one row; for
            // example, the third string lands in row 2. FontSize is copied when the label is
            // created, so a later change to it does not update existing labels.
            Children.Add(new Label { Text = text, FontSize = FontSize, FontFamily = FontFamily, VerticalTextAlignment = TextAlignment.Center }, 1, Line++);

        }

        private static void OnTextsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var view = bindable as BulletsView;
                if (view != null)
                {

                    // A null value fails this check, so setting Texts to null leaves the old
                    // bullets on screen.
                    if (newValue is List<string> list)
                    {
                        view?.Children?.Clear();
                        view.RowDefinitions.Clear();
                        view.Line = 0;
                        foreach (var text in list)
                        {
                            view.AddText(text);
                        }


                    }
                }
            }
            catch (Exception ex)
            {
                // Errors during the rebuild are logged and swallowed, so a partly built list can
                // remain visible.
                MessageHelper.Console(ex);
            }
        }
    }
}
