/*
 * Sets up the campaign page by loading the localized page title and the data, voice and combo
 * label texts, then giving the product list a row template. Any exception during setup goes to the
 * shared exception handler instead of escaping the constructor.
 */
using System;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.VNM_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampaignView : ContentPage
    {
        public CampaignView()
        {
            try
            {
                // Must run first, because it creates the XAML-named labels and the list view that
                // the next lines use.
                InitializeComponent();
                this.Title = GlobalResourcesVNM.Resources.GetString("CampaignViewTitleKey");
                DataLabel.Text = GlobalResourcesVNM.Resources.GetString("DataViewKey");
                VoiceLabel.Text = GlobalResourcesVNM.Resources.GetString("VoiceViewKey");
                ComboLabel.Text = GlobalResourcesVNM.Resources.GetString("ComboViewKey");
                // The factory runs for each cell, so every row gets its own grid with two
                // auto-height rows.
                productListView.ItemTemplate = new DataTemplate(() =>
                {
                    var grid = new Grid
                    {
                        VerticalOptions = LayoutOptions.Fill,
                        RowSpacing = 3,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    return new ViewCell { View = grid };
                });
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the page is still created, possibly only
                // partly set up.
                GlobalResourcesVNM.HandlerException(ex);
            }
        }
    }
}
