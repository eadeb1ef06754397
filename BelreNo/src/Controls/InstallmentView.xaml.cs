/*
 * Fills four fixed instalment cards from an InstallmentModel and marks the first InstallmentStatus
 * cards as paid. SetInstallment writes each card's texts, then calls
 * ChangeColorAndPriceTextByPosition for every paid card. That method sets the card's flag, hides
 * its padlock, replaces the price with the purchased label and invalidates the card's canvas. The
 * repaint runs OnCanvasViewPaintSurface, which identifies the card by its canvas ClassId and reads
 * the matching flag to choose between the three-stop gradient and flat grey. Within this class the
 * flags are only ever set to true, so a card stays marked once it has been marked.
 */
using System.Runtime.CompilerServices;
using BelreNo.Localization;
using BelreNo.Models.Products;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallmentView : BaseScrollView
    {
        /// <summary>
        /// Per-card paid flags for cards 1 to 4, written by ChangeColorAndPriceTextByPosition and
        /// read when that card's canvas repaints.
        /// </summary>
        private bool isActive1;
        private bool isActive2;
        private bool isActive3;
        private bool isActive4;
        /// <summary>
        /// Passing null positions spreads these three stops evenly from the left edge to the right
        /// edge.
        /// </summary>
        private readonly SKColor[] activeColors;
        private readonly SKColor[] deactiveColors;
        public InstallmentView()
        {
            activeColors = new[]{Color.FromHex("#FF4500").ToSKColor(), Color.FromHex("#FF053C").ToSKColor(), Color.FromHex("#FF0079").ToSKColor()};

            // A single colour, so the gradient shader gives an even grey fill.
            deactiveColors = new[]{Color.FromHex("#D1D3D4").ToSKColor()};

            // The colour arrays are built first, so they already exist whenever a canvas is
            // painted.
            InitializeComponent();
        }

        public void SetInstallment(InstallmentModel installments)
        {
            // A null model leaves every card and flag unchanged.
            if (installments == null)
                return;
            
            // Card texts are only written when data is present, but the paid status below is
            // applied either way.
            if(installments.InstallmentData != null)
            {
                var temp = installments.InstallmentData;
                // The title is the localized word followed by the card number, for example the
                // resource text plus " 1".
                this.installmentTitle1.Text = TextResources.Installment + " 1";
                this.installmentValue1.Text = temp.Rank1.Title;
                this.installmentDesc1.Text = temp.Rank1.Desc;
                // For a paid card this price is replaced with the purchased label by the loop
                // below, so the texts have to be written first.
                this.installmentPrice1.Text = temp.Rank1.Price;

                this.installmentTitle2.Text = TextResources.Installment + " 2";
                this.installmentValue2.Text = temp.Rank2.Title;
                this.installmentDesc2.Text = temp.Rank2.Desc;
                this.installmentPrice2.Text = temp.Rank2.Price;

                this.installmentTitle3.Text = TextResources.Installment + " 3";
                this.installmentValue3.Text = temp.Rank3.Title;
                this.installmentDesc3.Text = temp.Rank3.Desc;
                this.installmentPrice3.Text = temp.Rank3.Price;

                this.installmentTitle4.Text = TextResources.Installment + " 4";
                this.installmentValue4.Text = temp.Rank4.Title;
                this.installmentDesc4.Text = temp.Rank4.Desc;
                this.installmentPrice4.Text = temp.Rank4.Price;
            }

            // With InstallmentStatus 2, only i = 0 and 1 pass the test, so cards 1 and 2 are
            // marked. A status of 0 or less marks none, and 4 or more marks all four.
            for (int i = 0; i < 4; i++)
            {
                if (i < installments.InstallmentStatus)
                    ChangeColorAndPriceTextByPosition(i);
            }


        }

        /// <summary>
        /// Position is zero-based, so 0 maps to card 1 and 3 to card 4. Any other value changes
        /// nothing.
        /// </summary>
        void ChangeColorAndPriceTextByPosition(int position)
        {
            switch (position)
            {
                case 0:
                    isActive1 = true;
                    this.installmentLock1.IsVisible = false;
                    // The flag is set before invalidating because the scheduled repaint reads it
                    // to pick the gradient.
                    this.background1.InvalidateSurface();
                    this.installmentPrice1.Text = TextResources.InstallmentPurchased;
                    break;
                case 1:
                    isActive2 = true;
                    this.installmentLock2.IsVisible = false;
                    this.background2.InvalidateSurface();
                    this.installmentPrice2.Text = TextResources.InstallmentPurchased;
                    break;
                case 2:
                    isActive3 = true;
                    this.installmentLock3.IsVisible = false;
                    this.background3.InvalidateSurface();
                    this.installmentPrice3.Text = TextResources.InstallmentPurchased;
                    break;
                case 3:
                    isActive4 = true;
                    this.installmentLock4.IsVisible = false;
                    this.background4.InvalidateSurface();
                    this.installmentPrice4.Text = TextResources.InstallmentPurchased;
                    break;
            }
        }

        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            // ClassId is "1" to "4" in the markup and is the only link from a canvas to its card's
            // flag.
            string type = (sender as SKCanvasView).ClassId;


            SKImageInfo info = e.Info;
            SKSurface surface = e.Surface;
            SKCanvas canvas = surface.Canvas;
            // Clearing first stops earlier pixels from showing in the corners left outside the
            // rounded rectangle.
            canvas.Clear();

            // create the gradient paint
            SKShader shader;
            var p1 = new SKPoint(0, 0);

            var p2 = new SKPoint(info.Width, 0);
            // This grey shader is kept for any ClassId outside "1" to "4".
            shader = SKShader.CreateLinearGradient(
                p1, p2,
                deactiveColors, null,
                SKShaderTileMode.Clamp);

            switch (type)
            {
                case "1":
                    shader.Dispose();
                    p2 = new SKPoint(info.Width, 0);
                    shader = SKShader.CreateLinearGradient(
                        p1, p2,
                        isActive1 ? activeColors : deactiveColors, null,
                        SKShaderTileMode.Clamp);
                    break;
                case "2":
                    shader.Dispose();
                    p2 = new SKPoint(info.Width, 0);
                    shader = SKShader.CreateLinearGradient(
                        p1, p2,
                        isActive2 ? activeColors : deactiveColors, null,
                        SKShaderTileMode.Clamp);
                    break;
                case "3":
                    shader.Dispose();
                    p2 = new SKPoint(info.Width, 0);
                    shader = SKShader.CreateLinearGradient(
                        p1, p2,
                        isActive3 ? activeColors : deactiveColors, null,
                        SKShaderTileMode.Clamp);
                    break;
                case "4":
                    shader.Dispose();
                    p2 = new SKPoint(info.Width, 0);
                    shader = SKShader.CreateLinearGradient(
                        p1, p2,
                        isActive4 ? activeColors : deactiveColors, null,
                        SKShaderTileMode.Clamp);
                    break;
            }

            SKPaint paint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Shader = shader
            };

            // fill the rounded background
            using (var rect = new SKRoundRect(new SKRect(0, 0, info.Width, info.Height), 10, 10))
                canvas.DrawRoundRect(rect, paint);
            paint.Dispose();
            shader.Dispose();
        }
    }
}
