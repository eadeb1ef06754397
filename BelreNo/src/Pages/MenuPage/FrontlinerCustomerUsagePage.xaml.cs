/*
 * Draws an animated usage chart for the month passed to the constructor, using the view model's
 * ListUsage. Each usage entry gets a column with a grey vertical guide line and a month label. A
 * point for each entry starts on the bottom baseline and rises every frame toward a height
 * proportional to its Pelanggan value. The points are kept in listDrawPoint across frames:
 * DrawStepGraph creates them and DrawPointGraph moves them. AnimationLoop repaints the canvas
 * about every 10 ms until OnDisappearing stops the stopwatch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Pages.MenuPage.Frontliners.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using BelreNo.Pages.MenuPage.Frontliners.Models;
using BelreNo.Localization;
using BelreNo.Pages.MenuPage.Frontliners.Controls;

namespace BelreNo.Pages.MenuPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrontlinerCustomerUsagePage : ContentPage
    {
        private FrontlinerCustomerUsagePageViewModel viewModel => BindingContext as FrontlinerCustomerUsagePageViewModel;
        public FrontlinerCustomerUsagePage(string lastUpdatedRank)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = new FrontlinerCustomerUsagePageViewModel();
            viewModel.Month = lastUpdatedRank;

            // Setting the height to the screen width makes the chart area roughly square.
            canvasView.HeightRequest = App.NativeHelper.GetDisplayScreenWidth;
            // This call is not awaited, so the constructor returns while the repaint loop keeps
            // running.
            AnimationLoop();
        }

        /// <summary>
        /// The number of pixels each point rises per frame.
        /// </summary>
        private float calculationGraph = 10f;
        Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Holds one point per usage entry, at the same index as ListUsage, and keeps it between
        /// paints so the rise can continue from frame to frame.
        /// </summary>
        List<CordinateGrap> listDrawPoint = new List<CordinateGrap>();
        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo info = args.Info;
            SKSurface surface = args.Surface;
            SKCanvas canvas = surface.Canvas;
            canvas.Clear();

            if (viewModel.ListUsage?.Any() == true)
            {
                // The step graph must be drawn first because it fills listDrawPoint, which
                // DrawPointGraph reads.
                DrawStepGraph(canvas, info);
                DrawPointGraph(canvas, info);
            }
            else
            {
                SKPaint textPaint = new SKPaint
                {
                    Color = SKColors.Black,
                    TextSize = 24,
                    Typeface = SKTypeface.FromFamilyName(
                        "Arial",
                        SKFontStyleWeight.ExtraBold,
                        SKFontStyleWidth.Normal,
                        SKFontStyleSlant.Upright)
                };
                float widthMsg = textPaint.MeasureText(TextResources.NoData);
                // The text is centred horizontally, and its baseline is placed 5 px above the
                // vertical middle.
                canvas.DrawText(TextResources.NoData, (info.Width / 2) - (widthMsg / 2), (info.Height / 2) - 5, textPaint);
                textPaint.Dispose();
            }
        }

        void DrawStepGraph(SKCanvas canvas, SKImageInfo info)
        {
            SKPaint paint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = Color.FromHex("#F0F0F0").ToSKColor(),
                StrokeWidth = 4
            };

            var countData = viewModel.ListUsage.Count;
            float pointYFrom = info.Height - 50;
            // The width is split into equal columns, and each guide line sits in the middle of its
            // column. For example, a width of 1000 with 4 entries gives centres at 125, 375, 625
            // and 875.
            float pointX = (float)info.Width / countData;
            float pointXY = (pointX / 2);
            foreach (var data in viewModel.ListUsage)
            {
                canvas.DrawLine(new SKPoint(pointXY, 50), new SKPoint(pointXY, pointYFrom), paint);
                SKPaint textPaint = new SKPaint()
                {
                    Color = Color.FromHex("#a3a3a3").ToSKColor(),
                    TextSize = 24
                };
                float widthMsg = textPaint.MeasureText(data.MonthNm);
                canvas.DrawText(data.MonthNm, pointXY - (widthMsg / 2), pointYFrom + 40, textPaint);
                textPaint.Dispose();

                // The list is filled only on the first paint. After that the counts match, so the
                // points keep their animated Y values instead of being reset to the baseline.
                if (listDrawPoint.Count != viewModel.ListUsage.Count)
                {
                    listDrawPoint.Add(new CordinateGrap(pointXY, pointYFrom));
                }
                pointXY += pointX;
            }
            paint.Dispose();
        }

        void DrawPointGraph(SKCanvas canvas, SKImageInfo info)
        {
            SKPath skPath = new SKPath();

            SKPaint paintCircle = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = SKColor.Parse("#f06470"),
                StrokeWidth = 20
            };
            SKPaint paintLine = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = SKColor.Parse("#ffb0cc"),
                StrokeWidth = 15
            };


            bool isFirst = true;
            // This is the plot height: 50 px of margin at the bottom and 50 px at the top.
            float pointYFrom = info.Height - 50 - 50;
            var maxMonth = viewModel.ListUsage.Max(x => x.Pelanggan);
            // The pixels-per-unit scale is set so that the largest Pelanggan value spans the whole
            // plot height.
            double limit = maxMonth / pointYFrom;

            for (int i = 0; i < listDrawPoint.Count; i++)
            {
                if (isFirst)
                {
                    skPath.MoveTo(listDrawPoint[i].X, listDrawPoint[i].Y);
                    isFirst = false;
                }
                else
                {
                    skPath.LineTo(listDrawPoint[i].X, listDrawPoint[i].Y);
                }

                // The target Y is plotHeight minus value/limit plus 80. For example, with a height
                // of 600 the plot height is 500. If the maximum is 1000, then limit is 2. A value
                // of 500 then targets Y 330, and its point climbs from 550 in 22 steps of 10 px. A
                // value of 0 targets Y 580, which is below the baseline of 550, so that point
                // never moves.
                if (listDrawPoint[i].Y > pointYFrom - (viewModel.ListUsage[i].Pelanggan / limit) + 80)
                {
                    listDrawPoint[i].Y = listDrawPoint[i].Y - calculationGraph;
                }

                // The path is drawn again after each new segment, so the line is built up one
                // point at a time.
                canvas.DrawPath(skPath, paintLine);
            }

            for (int i = 0; i < listDrawPoint.Count; i++)
            {
                canvas.DrawCircle(listDrawPoint[i].X, listDrawPoint[i].Y, 10, paintCircle);

                // The en-US N0 format adds comma thousands separators and no decimals, so 12345
                // becomes "12,345".
                string widthTxt = string.Format(new System.Globalization.CultureInfo("en-US"), "{0:N0}", viewModel.ListUsage[i].Pelanggan);
                SKPaint textPaint = new SKPaint()
                {
                    Color = SKColors.Black,
                    TextSize = 24,
                    Typeface = SKTypeface.FromFamilyName(
                        "Arial",
                        SKFontStyleWeight.ExtraBold,
                        SKFontStyleWidth.Normal,
                        SKFontStyleSlant.Upright)
                };
                float widthMsg = textPaint.MeasureText(widthTxt);
                canvas.DrawText(widthTxt, listDrawPoint[i].X - (widthMsg / 2), listDrawPoint[i].Y - 25, textPaint);
                textPaint.Dispose();
            }

            skPath.Dispose();
            paintCircle.Dispose();
            paintLine.Dispose();
        }

        async Task AnimationLoop()
        {
            // This guard stops a second loop from starting while one is already running. In this
            // page, only the constructor starts the loop.
            if (stopwatch.IsRunning)
                return;

            stopwatch.Start();

            while (stopwatch.IsRunning)
            {
                canvasView.InvalidateSurface();
                await Task.Delay(10);
            }
        }

        protected override void OnDisappearing()
        {
            // Stopping the stopwatch ends the while loop after its current delay, which stops the
            // repaints.
            stopwatch.Stop();
            base.OnDisappearing();
        }
    }
}
