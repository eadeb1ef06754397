/*
 * Builds a grid of category buttons from the bindable Items list, each cell an icon above its
 * name. Setting Items clears the grid and lays the entries out four per row through GenerateView.
 * Tapping the entry whose Id is -99 pushes a CategoryMenuPopup. Tapping another entry with a
 * non-empty Url closes any open CategoryMenuPopup, opens the link and logs analytics, while an
 * entry with an empty Url does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Controls.Bases;
using BelreNo.Pages.Product.Popups;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo.Pages.Product.Views
{
    public partial class CategoriesView : Grid
    {
        /// <summary>
        /// The changed callback rebuilds the grid only when the new value is a list, so setting
        /// null leaves the existing children in place.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(nameof(Items), typeof(List<Models.Product.Category>), typeof(CategoriesView), null, BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
        {
            if(bindable is CategoriesView self)
            {
                if(newValue is List<Models.Product.Category> value)
                {
                    // Clearing first keeps cells from an earlier list out of the new layout.
                    self.Children.Clear();

                    var row = 0;
                    var column = 0;
                    // column counts the items already placed in the current row, so each item goes
                    // at column - 1. With six items, items 1–4 fill row 0 at columns 0–3. column
                    // then reaches 4, resets to 0 and row becomes 1, so items 5–6 fill row 1 at
                    // columns 0–1.
                    for (int i = 1; i <= value.Count; i++)
                    {
                        column++;
                        self.Children.Add(self.GenerateView(value[i - 1]),column - 1,row);
                        if(column % 4 == 0)
                        {
                            column = 0;
                            row++;
                        }
                    }
                }
            }
        });
        public List<Models.Product.Category> Items
        {
            get { return (List<Models.Product.Category>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public CategoriesView()
        {
            InitializeComponent();
        }

        StackLayout GenerateView(Models.Product.Category item) 
        {
            StackLayout stackLayout = new StackLayout();

            stackLayout.Children.Add(new BaseImage 
            {
                Source = item.Icon,
                IconColor = StringHelper.IsEmpty(item.Color) ? Color.Default : Color.FromHex(item.Color),
                BackgroundColor = Color.White,
                CornerRadius = 10,
                WidthRequest = 50,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = 10,
                CommandParameter = item,
                Command = new Command(obj => 
                {
                    // The command parameter is always the Category set as CommandParameter on this
                    // button.
                    var data = obj as Models.Product.Category;
                    if(data.Id == -99)
                    {
                        Utils.NavigationService.PushPopup(new CategoryMenuPopup());
                    }
                    else
                    {
                        if(!StringHelper.IsEmpty(data.Url))
                        {
                            // The null-conditional access gives null when there is no popup stack,
                            // and then nothing is removed.
                            var popup = Rg.Plugins.Popup.Services.PopupNavigation.Instance?.PopupStack?.FirstOrDefault(x => x is CategoryMenuPopup);
                            if(popup != null)
                            {
                                Utils.NavigationService.RemovePopup(popup);
                            }
                            Utils.NavigationService.ExecuteDeeplink(new Uri(data.Url));
                            // Two events are logged: one with category, action and label strings,
                            // and one named category that carries the entry's name and Url.
                            AnaltyticsService.LogEvent("Category", "Clicked", data.Name);
                            AnaltyticsService.LogEvent("category", new Dictionary<string, string>()
                            {
                                {"menu", data.Name },
                                {"url", data.Url },
                            });
                        }
                    }
                }),
            });
            // The label sits under the button, and its font is read from the FontMedium
            // application resource.
            stackLayout.Children.Add(new BaseLabel 
            {
                Text = item.Name,
                FontSize = 12,
                FontFamily = (string)Application.Current.Resources["FontMedium"],
                HorizontalTextAlignment = TextAlignment.Center
            });

            return stackLayout;
        }
    }
}
