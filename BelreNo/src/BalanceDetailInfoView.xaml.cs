/*
 * Redraws mainLayout whenever a new dictionary is bound to BalanceDetail. The property's change
 * callback clears the stack and asks GenerateDetailLayout for one grid per non-null entry. An
 * entry with Detail also gets an arrow button and a collapsed shaded grid built by
 * GenerateBodyLayout, and a tap on the button toggles that grid. The labels read the
 * "FontFamilyBold" and "DefaultLabel" entries from the application resources, so those must exist
 * before any data is bound.
 */
using System;
using System.Collections.Generic;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BalanceDetailInfoView : ContentView
    {
        /// <summary>
        /// The callback runs only when a different dictionary instance is set, so adding entries to
        /// the same dictionary does not redraw the rows.
        /// </summary>
        public static readonly BindableProperty BalanceDetailProperty = BindableProperty.Create(
          propertyName: "MainView",
          returnType: typeof(Dictionary<string, BalanceDetail>),
          declaringType: typeof(BalanceDetailInfoView),
          propertyChanged: (bindable, oldValue, newValue) =>
          {
              try
              {
                  if (bindable is BalanceDetailInfoView b)
                  {
                      // A null or non-dictionary value skips this block, so the rows already shown
                      // stay in place.
                      if (newValue is Dictionary<string, BalanceDetail> ls)
                      {
                          try
                          {
                              // Clearing first makes a new dictionary replace the rows instead of
                              // appending to them; if clearing fails, the error is logged and the
                              // rows are still added.
                              b.mainLayout.Children.Clear();
                          }
                          catch (Exception ex)
                          {
                              MessageHelper.Console(ex);
                          }
                          // Keys are ignored, and rows appear in the dictionary's enumeration
                          // order.
                          foreach (var item in ls)
                          {
                              if (item.Value != null)
                                  b.mainLayout.Children.Add(b.GenerateDetailLayout(item.Value));
                          }
                      }
                  }
              }
              catch (Exception e)
              {
                  // Any exception, including a missing resource key, is logged and swallowed, so a
                  // failure partway through leaves only the rows built before it.
                  MessageHelper.Console(e);
              }
          },
          defaultBindingMode: BindingMode.OneWay
          );

        public Dictionary<string, BalanceDetail> BalanceDetail
        {
            get { return (Dictionary<string, BalanceDetail>)GetValue(BalanceDetailProperty); }
            set { SetValue(BalanceDetailProperty, value); }
        }

        public BalanceDetailInfoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds three sample entries keyed "1" to "3", each with two detail rows.
        /// </summary>
        Dictionary<string, BalanceDetail> LoadDummyData()
        {
            return new Dictionary<string, BalanceDetail>
            {
                { "1", new BalanceDetail
                {
                    Title = "Title 1",
                    Value = "Value 1",
                    Detail = new Dictionary<string, string>
                    {
                        {"Detail Title 1", "Detail Value 1" },
                        {"Detail Title 2", "Detail Value 2" },
                    }
                } },
                { "2", new BalanceDetail
                {
                    Title = "Title 2",
                    Value = "Value 2",
                    Detail = new Dictionary<string, string>
                    {
                        {"Detail Title 1", "Detail Value 1" },
                        {"Detail Title 2", "Detail Value 2" },
                    }
                } },
                { "3", new BalanceDetail
                {
                    Title = "Title 3",
                    Value = "Value 4",
                    Detail = new Dictionary<string, string>
                    {
                        {"Detail Title 1", "Detail Value 1" },
                        {"Detail Title 2", "Detail Value 2" },
                    }
                } },
            };
        }

        /// <summary>
        /// Builds a two-row grid: row 0 holds the title, the value and an optional arrow, and row 1
        /// holds the detail body. The 5* and 5* columns split whatever the fixed 20-unit arrow
        /// column leaves; at a width of 340 this gives 20 for the arrow and 160 for each label.
        /// </summary>
        private Grid GenerateDetailLayout(BalanceDetail detailBalance)
        {
            var layout = new Grid();
            layout.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(5, GridUnitType.Star),
            });
            layout.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(5, GridUnitType.Star),
            });
            layout.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(20),
            });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var lblTitle = new Label
            {
                Text = detailBalance.Title,
                Margin = new Thickness(0, 5),
                FontFamily = (OnPlatform<string>)Application.Current.Resources["FontFamilyBold"],
                Style = (Style)Application.Current.Resources["DefaultLabel"],
            };
            layout.Children.Add(lblTitle, 0, 0);

            var lblValue = new Label
            {
                Text = detailBalance.Value,
                Margin = new Thickness(0, 5),
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)Application.Current.Resources["DefaultLabel"],
            };
            layout.Children.Add(lblValue, 1, 0);

            // With no Detail, row 1 stays empty and its Auto height collapses to nothing. An empty
            // but non-null dictionary still gets an arrow and an empty padded body.
            if (detailBalance.Detail != null)
            {
                var arrowButton = new Controls.ImageButton
                {
                    Source = "ic_arrow_right_notail",
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 15,
                };
                layout.Children.Add(arrowButton, 2, 0);

                var detailBodyLayout = GenerateBodyLayout(detailBalance.Detail);
                // Entries start collapsed.
                detailBodyLayout.IsVisible = false;
                layout.Children.Add(detailBodyLayout, 0, 1);
                // Spanning all three columns lets the body run under the arrow column as well.
                Grid.SetColumnSpan(detailBodyLayout, 3);

                // The handler captures this entry's body and button, so each arrow toggles only
                // its own panel. The body's visibility is the only state kept. RotateTo is not
                // awaited: the panel switches at once while the arrow turns to 90 degrees or back
                // to 0.
                arrowButton.Clicked += (object sender, EventArgs e) =>
                {
                    if (detailBodyLayout.IsVisible)
                    {
                        detailBodyLayout.IsVisible = false;
                        arrowButton.RotateTo(0);
                    }
                    else
                    {
                        detailBodyLayout.IsVisible = true;
                        arrowButton.RotateTo(90);
                    }
                };
            }
            return layout;
        }

        /// <summary>
        /// Adds one Auto-height row per entry, with the key on the left and the value
        /// right-aligned. Two entries produce rows 0 and 1.
        /// </summary>
        private Grid GenerateBodyLayout(Dictionary<string, string> detail)
        {
            var layout = new Grid
            {
                Padding = new Thickness(5),
                BackgroundColor = Color.FromHex("#eeeeee")
            };
            layout.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(5, GridUnitType.Star),
            });
            layout.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(5, GridUnitType.Star),
            });

            // index always equals the number of rows added so far, so each pair of labels lands in
            // the row added in the same pass.
            var index = 0;
            foreach (var txt in detail)
            {
                layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblTitle = new Label
                {
                    Text = txt.Key,
                    Margin = new Thickness(0, 10),
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontFamilyBold"],
                    Style = (Style)Application.Current.Resources["DefaultLabel"],
                };
                layout.Children.Add(lblTitle, 0, index);

                var lblValue = new Label
                {
                    Text = txt.Value,
                    Margin = new Thickness(0, 10),
                    HorizontalTextAlignment = TextAlignment.End,
                    Style = (Style)Application.Current.Resources["DefaultLabel"],
                };
                layout.Children.Add(lblValue, 1, index);
                index++;
            }
            return layout;
        }
    }
}
