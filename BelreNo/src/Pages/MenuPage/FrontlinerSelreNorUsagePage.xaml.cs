/*
 * Draws an animated usage chart on a SkiaSharp canvas from the view model's ListUsage entries. A
 * loop started in the constructor invalidates the canvas about every 10 ms until OnDisappearing
 * stops the stopwatch. Each paint draws one vertical guide line and month label per entry and
 * records each point's starting position on the baseline. On each later frame every point moves up
 * by a fixed step until it reaches the height for its Pulsa value, and the labelled circles are
 * drawn where the points are.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Pages.MenuPage.Frontliners.Models;
using BelreNo.Pages.MenuPage.Frontliners.ViewModels;
using BelreNo.Helpers;
using BelreNo.Localization;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.MenuPage {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrontlinerSelreNorUsagePage : ContentPage {

        FrontlinerSelreNorUsagePageViewModel viewModel => BindingContext as FrontlinerSelreNorUsagePageViewModel;

        /// <summary>
        /// Pixels a point moves up per frame, so at a 10 ms frame delay a point rises about 1000 px
        /// per second.
        /// </summary>
        float calculationGraph = 10f;

        /// <summary>
        /// Used only as a running flag: AnimationLoop keeps going while it runs, and OnDisappearing
        /// ends the loop by stopping it.
        /// </summary>
        Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Current on-screen position of each entry's point, in ListUsage order. It is filled once
        /// on the first painted frames and then changed in place as the points rise.
        /// </summary>
        List<CordinateGrap> listDrawPoint = new List<CordinateGrap>();

        public FrontlinerSelreNorUsagePage (string lastUpdatedRank) {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new FrontlinerSelreNorUsagePageViewModel();
            viewModel.Month = lastUpdatedRank;
            // The canvas height is set to the screen width, which makes the chart area roughly
            // square.
            canvasView.HeightRequest = App.NativeHelper.GetDisplayScreenWidth;
            // Not awaited; the loop runs in the background while the page is shown.
            AnimationLoop();
		}

        void OnCanvasViewPaintSurface (object sender, SKPaintSurfaceEventArgs args) {
            SKImageInfo info = args.Info;
            SKCanvas canvas = args.Surface.Canvas;

            canvas.Clear();

            if (viewModel.ListUsage == null || !viewModel.ListUsage.Any()) {
                using (SKPaint noDatapaint = new SKPaint()) {
                    noDatapaint.Color = SKColors.Black;
                    noDatapaint.TextSize = 24f;
                    noDatapaint.Typeface = SKTypeface.FromFamilyName("Arial", SKFontStyleWeight.Bold, SKFontStyleWidth.Condensed, SKFontStyleSlant.Upright);
                    var length = noDatapaint.MeasureText(TextResources.NoData);
                    canvas.DrawText(TextResources.NoData, (info.Width / 2) - (length / 2), info.Height / 2 - 5f, noDatapaint);
                }
            } else {
                DrawStepGraph(canvas, info);
                DrawPointGraph(canvas, info);
            }
        }

        void DrawStepGraph (SKCanvas canvas, SKImageInfo info) {
            using (var paint = new SKPaint {
                Style = SKPaintStyle.Fill,
                Color = Color.FromHex(DataResources.PrivilagesSectionColor).ToSKColor(),
                StrokeWidth = 4
            }) {
                int count = viewModel.ListUsage.Count;
                var startY = info.Height - 50;
                // Each entry gets an equal column with its line at the column centre. For example,
                // width 1000 and 4 entries give lines at x = 125, 375, 625 and 875.
                float xLineStep = info.Width / (float)count, currentXLine = xLineStep / 2;

                foreach (var data in viewModel.ListUsage) {
                    canvas.DrawLine(new SKPoint(currentXLine, 50), new SKPoint(currentXLine, startY), paint);

                    using (var paintTextMonth = new SKPaint {
                        Color = Color.FromHex("#a3a3a3").ToSKColor(),
                        TextSize = 24f
                    }) {
                        var length = paintTextMonth.MeasureText(data.MonthNm);
                        canvas.DrawText(data.MonthNm, currentXLine - (length / 2), startY + 40, paintTextMonth);
                        // Points are added only until there is one per entry, so later frames keep
                        // the animated Y values.
                        if (listDrawPoint.Count != viewModel.ListUsage.Count) {
                            listDrawPoint.Add(new CordinateGrap(currentXLine, startY));
                        }

                    }
                    currentXLine += xLineStep;
                }
            }
        }

        void DrawPointGraph (SKCanvas canvas, SKImageInfo info) {
            SKPath path = new SKPath();
            var usePaint = new SKPaint {
                Style = SKPaintStyle.Stroke,
                Color = SKColor.Parse("#f06470"),
                StrokeWidth = 20
            };
            var blurPaint = new SKPaint {
                Style = SKPaintStyle.Fill,
                Color = SKColor.Parse("#ffb0cc"),
                StrokeWidth = 15
            };
            var isFirstLine = true;
            // Usable plot height: 50 px margin at the bottom and 50 px at the top.
            float drawingPointY = info.Height - 50 - 50;
            // Value units per pixel, so that the largest Pulsa would span the whole plot height.
            double maxPoint = viewModel.ListUsage.Max(x => x.Pulsa) / drawingPointY;
            for (int i = 0; i < listDrawPoint.Count; i++) {
                if (isFirstLine) {
                    path.MoveTo(listDrawPoint[i].X, listDrawPoint[i].Y);
                    isFirstLine = false;
                } else {
                    path.LineTo(listDrawPoint[i].X, listDrawPoint[i].Y);
                }
                // Moves the point up until it reaches its target. For example, height 1000 and a
                // maximum Pulsa of 9000 give a scale of 10; an entry of 4500 aims for 900 − 450 +
                // 80 = 530, starting from 950 and stopping after 42 steps.
                if (listDrawPoint[i].Y > (drawingPointY - viewModel.ListUsage[i].Pulsa / maxPoint) + 80d)
                    listDrawPoint[i].Y -= calculationGraph;
                canvas.DrawPath(path, blurPaint);
            }

            for (int i = 0; i < listDrawPoint.Count; i++) {
                canvas.DrawCircle(listDrawPoint[i].X, listDrawPoint[i].Y, 10f, usePaint);

                using (var paintText = new SKPaint {
                    Color = SKColors.Black,
                    TextSize = 24f,
                    Typeface = SKTypeface.FromFamilyName("Arial", SKFontStyleWeight.Bold, SKFontStyleWidth.Condensed, SKFontStyleSlant.Upright)
                }) {
                    // A fixed culture keeps the thousands separator stable, so 12345 always shows
                    // as "12,345".
                    var text = string.Format(new CultureInfo("en-US"), "{0:N0}", viewModel.ListUsage[i].Pulsa);
                    var length = paintText.MeasureText(text);
                    canvas.DrawText(text, listDrawPoint[i].X - (length / 2), listDrawPoint[i].Y - 25, paintText);
                }
            }
            path.Dispose();
            usePaint.Dispose();
            blurPaint.Dispose();
        }

        async Task AnimationLoop () {
            // Stops a second loop from starting while one is already running.
            if (stopwatch.IsRunning)
                return;
            stopwatch.Start();

            while (stopwatch.IsRunning) {
                canvasView.InvalidateSurface();
                await Task.Delay(10);
            }
        }

        protected override void OnDisappearing () {
            stopwatch.Stop();
            base.OnDisappearing();
        }

    }

}
