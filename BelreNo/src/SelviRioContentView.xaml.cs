/*
 * Fills the reward grid declared in the XAML with the signed-in user's points data. When the app
 * identity is authenticated, the constructor starts a fetch, and its results overwrite the
 * placeholder count and point labels of the four named characters. A null response, a non-"0"
 * error code or an exception while filling labels pops the current page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelviRioContentView : ContentView
    {
        SelvirioResponse selvirioVal = new SelvirioResponse();
        public SelviRioContentView()
        {
            InitializeComponent();

            if (App.Identity.IsAuthenticated)
            {
                // Not awaited, so the constructor returns before data arrives and the labels show
                // their XAML defaults until then.
                InitSelviRio();
            }

            SelvirioPoinLabel.Text = "Total Poin";
        }
        private async Task InitSelviRio()
        {
            GoogleAnalyticService.TrackEvent(this, "ProductPage", "SelviRioPage", "Reload SelviRio");
            selvirioVal = await AccountService.GetPoin();
            if (selvirioVal != null)
            {
                // Only the exact string "0" counts as success.
                if (selvirioVal.SerrorCode.Equals("0"))
                {
                    try
                    {
                        foreach (SelvirioMonster monster in selvirioVal.listselvirioMonsterDto)
                        {
                            // For example, MonsterPoint 25 becomes "25 poin", the same format as
                            // the XAML placeholder.
                            string monsterPoint = monster.MonsterPoint + " poin";
                            // Matching is exact and case-sensitive. Unknown names are skipped, and
                            // a character absent from the list keeps its current text.
                            switch (monster.MonsterName)
                            {
                                case "Bray":
                                    BraySelviRioCountLabel.Text = monster.MonsterCount;
                                    BraySelviRioPoinLabel.Text = monsterPoint;
                                    break;
                                case "Odut":
                                    OdutSelviRioCountLabel.Text = monster.MonsterCount;
                                    OdutSelviRioPoinLabel.Text = monsterPoint;
                                    break;
                                case "Unyit":
                                    UnyitSelviRioCountLabel.Text = monster.MonsterCount;
                                    UnyitSelviRioPoinLabel.Text = monsterPoint;
                                    break;
                                case "Emot":
                                    EmotSelviRioCountLabel.Text = monster.MonsterCount;
                                    EmotSelviRioPoinLabel.Text = monsterPoint;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLineError("InitSelviRio", ex);
                        // Labels already set before the exception stay as they are.
                        await Navigation.PopAsync();
                    }
                }
                else
                {
                    await Navigation.PopAsync();
                }
            }
            else
            {
                await Navigation.PopAsync();
            }
        }
    }
}
