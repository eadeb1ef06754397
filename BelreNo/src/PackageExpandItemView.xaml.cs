/*
 * Renders one package as a tappable row with a detail section that expands and collapses. Init
 * fills the title and value labels and builds up to two detail rows from the first Detail entry on
 * the main thread, then attaches a tap recognizer to the whole view. Each tap flips the detail
 * section's visibility, turns the arrow to match and runs the spring animation on both.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PackageExpandItemView : ContentView
    {
        public PackageExpandItemView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null package leaves the labels empty and attaches no tap handler.
        /// </summary>
        public void Init(UserPackage data)
        {
            if (data != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try {
                        TitleControl.Text = data.Name;
                        if (data.Value != null)
                        {
                            // Every hyphen is stripped, so "-" shows as an empty label and "1-2"
                            // shows as "12".
                            InfoControl.Text = data.Value.Replace("-", "");
                        }

                        arrowControl.IsVisible = data.IsMore;
                        // Details always start collapsed, and only a tap opens them.
                        DetailContent.IsVisible = false;
                        DetailContent.Spacing = 0;


                        if (data.Detail != null)
                        {

                            var detail = data.Detail.FirstOrDefault();
                            if (detail != null)
                            {
                                // Only the first Detail entry is used, and a field equal to "-"
                                // gets no detail row.
                                if (detail.remainingAmount != "-")
                                {
                                    var remainingQuotaRow = new PackageExpandItemDetailView();
                                    DetailContent.Children.Add(remainingQuotaRow);
                                    remainingQuotaRow.ShowLine = true;
                                    remainingQuotaRow.Init("Remaining Quota", detail.remainingAmount);
                                }

                                if (detail.expOn != "-")
                                {
                                    var validityRow = new PackageExpandItemDetailView();
                                    DetailContent.Children.Add(validityRow);
                                    validityRow.Init("Validity", detail.expOn);
                                }
                            }

                        }

                    } 
                    catch (Exception ex) {
                        DebugHelper.WriteLine("PackageExpandItemView Init() MainThread ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                });

                // The recognizer is attached right away, while the label and detail setup above
                // runs later, when the main thread picks it up.
                OuterContent.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command((obj) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try {
                                // A package whose Value is exactly "-" never opens; for any other
                                // package, each tap toggles the current state.
                                DetailContent.IsVisible = !(data.Value == "-") && !DetailContent.IsVisible;
                                // The arrow turns to 90 degrees while details are shown and back
                                // to 0 when they are hidden.
                                arrowControl.Rotation = DetailContent.IsVisible ? 90 : 0;
                                ViewHelpers.SpringAnimate(arrowControl);
                                ViewHelpers.SpringAnimate(DetailContent);
                            }
                            catch (Exception ex) {
                                DebugHelper.WriteLine("PackageExpandItemView Init() Tapped ===> " + ex.Message + "\n" + ex.StackTrace, true);
                            }
                        });
                       
                    })
                });

            }
        }
    }
}
