/*
 * Builds the SMS history list's row layout in code: a DataTemplate whose factory returns
 * a disabled ViewCell holding a three-column Grid of bound labels. Items must expose
 * smsSerialText, destinationNumber and timeStampAsString, or those labels stay blank.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.VNM_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_CallandSMShistory : ContentPage
    {
        private static DataTemplate CreateSmsHistoryItemTemplate()
        {
		    // The factory runs once for each cell the list creates, so every row gets its own
		    // labels.
		    DataTemplate template = new DataTemplate(() =>
		    {
		        var cell = new ViewCell() { IsEnabled = false };
		        var cellLayout = new Grid {
					ColumnSpacing = 1, RowSpacing = 15,
					Padding = new Thickness (10),

					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				// Equal star columns share the width: a 360-wide row minus 20 padding and two
				// 1-unit spacings leaves 338, so each column is about 112.7.
				cellLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				cellLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				cellLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });



				var Sno = new Label
		        {
		            TextColor = Color.Black,
		            FontSize = Convert.ToDouble(@"12"),
					HorizontalTextAlignment = TextAlignment.Start,
		            VerticalTextAlignment = TextAlignment.Center,
		            Margin = new Thickness(0, 0, 0, 0),
		        };
		        Sno.SetBinding(Label.TextProperty, "smsSerialText");
                cellLayout.Children.Add(Sno,0,0);
                var Number = new Label
                {
                    TextColor = Color.Teal,
					FontSize = Convert.ToDouble(@"15"),
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(0, 0, 0, 0),
                };
                Number.SetBinding(Label.TextProperty, "destinationNumber");
                cellLayout.Children.Add(Number, 1, 0);
                var Date = new Label
                {
                    TextColor = new Color(111 / 255.0, 111 / 255.0, 111 / 255.0),
					FontSize = Convert.ToDouble(@"12"),
					HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                Date.SetBinding(Label.TextProperty, "timeStampAsString");
                cellLayout.Children.Add(Date, 2, 0);
                cell.View = cellLayout;
		        return cell;
		    });
			return template;
        }
    }
}
