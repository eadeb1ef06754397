/*
 * Renders the shared stack layout with extra Android behaviour. It can set a border or a named
 * drawable background, paint a horizontal gradient behind its children, and capture itself as a
 * one-page PDF. The gradient colours arrive through a ColorsList property change and are kept in
 * Colors until DispatchDraw paints them. With EnableCardScroll, the layout consumes every touch
 * and reports horizontal drag offsets through MoveX, using screen-relative coordinates. The PDF
 * export runs when the element raises OnDrawBitmap with a file name as sender: it writes to
 * app-specific external storage and offers the file to a viewer through a FileProvider URI.
 */
using System;
using System.ComponentModel;
using System.IO;
using Android;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Pdf;
using Android.Net;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using Android.Webkit;
using BelreNo.Controls;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Xamarin.Forms.Color;
using Path = System.IO.Path;

namespace BelreNo.Droid.Controls
{
    public class StackLayoutSettings : VisualElementRenderer<StackLayout>
    {
        /// <summary>
        /// Screen-relative X (RawX) of the touch-down. Moving the view while dragging does not
        /// shift this reference.
        /// </summary>
        private double startX;
        /// <summary>
        /// Gradient colours copied from the element; null means no gradient is painted.
        /// </summary>
        private Color[] Colors { get; set; }

        public StackLayoutSettings(Context context) : base(context)
        {
            // View groups skip their own drawing by default; clearing that flag makes the renderer
            // take part in drawing.
            SetWillNotDraw(false);
        }

		protected override void OnElementChanged(ElementChangedEventArgs<StackLayout> e)
		{
			base.OnElementChanged(e);
			try
			{
				if (e.OldElement is BaseStackLayout oldView)
				{
					// The OnDrawBitmap subscription is moved from the old element to the new one,
					// so an export request always reaches the renderer bound to that element.
					oldView.OnDrawBitmap -= NewElement_OnDrawBitmap;
				}
				if (e.NewElement != null)
				{
					var view = (BaseStackLayout)Element;
					if (view.UseBorder)
					{
                        SetBackgroundResource(Resource.Drawable.cardGradientUsingBorder);
					}
					// A named drawable is set after the border background and replaces it when
					// both are set. A name with no matching drawable resolves to id 0.
					if (!StringHelpers.IsEmpty(view.BackgroundImage))
					{
						int id = Resources.GetIdentifier(view.BackgroundImage, "drawable", MainActivity.Instance.PackageName);
						SetBackgroundResource(id);
					}
					view.OnDrawBitmap += NewElement_OnDrawBitmap;
				}
			}
            catch (Exception ex)
            {
                MessageHelper.ShowConsole(ex);
            }
		}

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            try
            {
                var view = (BaseStackLayout)Element;
                // Only the ColorsList notification refreshes the gradient; Invalidate schedules a
                // redraw so DispatchDraw picks up the new colours.
                if (e.PropertyName == "ColorsList")
                {
                    Colors = view.Colors;
                    Invalidate();
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowConsole(ex);
            }
        }

		protected override void DispatchDraw(Canvas canvas)
		{
			try
			{
				if (Colors != null)
				{
					int[] colors = new int[Colors.Length];
					for (int colorPos = 0, colorLenght = Colors.Length; colorPos < colorLenght; colorPos++)
					{
						// Forms colours become packed ARGB ints, the form LinearGradient takes.
						colors[colorPos] = Colors[colorPos].ToAndroid().ToArgb();
					}
					// Gradient runs left to right across the full width. A null positions array
					// spaces the colours evenly, and Mirror reflects the gradient beyond its ends.
					LinearGradient linearGradient = new LinearGradient(0f, 0f, Width, 0f, colors, null,
						Shader.TileMode.Mirror);
					Paint paint = new Android.Graphics.Paint
					{
						Dither = true,
					};
					paint.SetShader(linearGradient);
					// DrawPaint fills the whole canvas before base.DispatchDraw, so children are
					// drawn on top of the gradient.
					canvas.DrawPaint(paint);
				}
			}
			catch (Exception ex)
			{
				MessageHelper.ShowConsole(ex);
			}
			// Children are drawn even if painting the gradient failed.
			base.DispatchDraw(canvas);
		}

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            try
            {
                // With card scrolling on, this always returns true, so child views never receive
                // touches and every event comes to OnTouchEvent.
                if ((Element as BaseStackLayout).EnableCardScroll)
                {
                    switch (ev.Action)
                    {
                        case MotionEventActions.Down:
                            {
                                // Asks the grandparent (two levels up) not to intercept, so an
                                // enclosing scroller cannot take the horizontal drag.
                                Parent.Parent.RequestDisallowInterceptTouchEvent(true);
                                startX = ev.RawX;
                                (Element as BaseStackLayout)?.MoveX(GestureStatus.Started, 0);
                            }
                            break;
                        case MotionEventActions.Up:
                        case MotionEventActions.Cancel:
                            {
                                Parent.Parent.RequestDisallowInterceptTouchEvent(false);
                                (Element as BaseStackLayout).MoveX(GestureStatus.Completed, 0);
                            }
                            break;
                    }
                    return true;
                }
                else
                {
                    return base.OnInterceptTouchEvent(ev);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowConsole(ex);
                return base.OnInterceptTouchEvent(ev);
            }
        }

        public override bool OnTouchEvent(MotionEvent ev)
        {
            try
            {
                if ((Element as BaseStackLayout).EnableCardScroll)
                {
                    switch (ev.Action)
                    {
                        case MotionEventActions.Move:
                            {
                                // Drag distance is divided by 3 before reporting. Example: down at
                                // RawX 100 and a move to 400 gives 300, reported as 100.
                                double movedX = ev.RawX - startX;
								Parent.Parent.RequestDisallowInterceptTouchEvent(true);
								(Element as BaseStackLayout).MoveX(GestureStatus.Running, (int)(movedX / 3));
                            }
                            break;
                        case MotionEventActions.Up:
                        case MotionEventActions.Cancel:
                            {
                                Parent.Parent.RequestDisallowInterceptTouchEvent(false);
                                (Element as BaseStackLayout).MoveX(GestureStatus.Completed, 0);
                            }
                            break;
                    }
                    return true;
                }
                else
                {
                    return base.OnTouchEvent(ev);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowConsole(ex);
                return base.OnTouchEvent(ev);
            }
        }

		/// <summary>
		/// The sender carries the target file name, which is also used for its extension. A
		/// zero-sized view makes CreateBitmap throw, and the outer catch logs it.
		/// </summary>
		private async void NewElement_OnDrawBitmap(object sender, EventArgs e)
		{
			try
			{
				string pdfName = sender as string;
				if (ViewGroup != null)
				{
					Android.Views.View view = ViewGroup;
					int width = view.Width;
					int height = view.Height;
					Bitmap b = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
					Canvas canvas = new Canvas(b);
					ViewGroup.Draw(canvas);
					PdfDocument pdf = new PdfDocument();
					// Page size equals the view size in pixels, page number 1.
					PdfDocument.PageInfo pageInfo = new PdfDocument.PageInfo.Builder(width, height, 1).Create();
					PdfDocument.Page page = pdf.StartPage(pageInfo);
					Canvas canvasa = page.Canvas;
					Android.Graphics.Paint paint = new Android.Graphics.Paint();
					canvasa.DrawPaint(paint);
					// The captured bitmap is drawn at the page origin with no scaling, matching
					// the page size set above.
					canvasa.DrawBitmap(b, 0, 0, null);
					pdf.FinishPage(page);
					RequestStoragePermission();
					// GetExternalFilesDir gives an app-specific folder, here the Documents
					// subfolder.
					string StoragePATH = Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDocuments).Path;
                    string path = System.IO.Path.Combine(StoragePATH, pdfName);
                    // FileMode.Create overwrites an existing file with the same name.
                    FileStream file = new FileStream(path, FileMode.Create);
                    try
                    {
                        pdf.WriteTo(file);
                    }
                    catch (Exception ex)
                    {
                        MessageHelper.Console(ex);
                        file.Close();
                        pdf.Close();
                        // On a write failure, both the stream and the PDF are closed before
                        // returning, so nothing is offered to a viewer.
                        return;
                    }
                    file.Close();
					pdf.Close();

                    //Opening the PDF in the external app
                    try
                    {
                        // The authority string must match a FileProvider declared for this package
                        // with the ".fileprovider" suffix, or GetUriForFile throws and the failure
                        // toast is shown.
                        Android.Net.Uri pdfUri = FileProvider.GetUriForFile(MainActivity.Instance,
                                                       MainActivity.Instance.ApplicationContext.PackageName + ".fileprovider",
                                                       new Java.IO.File(path));
                        Intent intent = new Intent(Intent.ActionView);
                        intent.SetDataAndType(pdfUri, PlatformGetContentType(Path.GetExtension(path)));
                        // Grants the chosen viewer read access to the content URI for this intent.
                        intent.SetFlags(ActivityFlags.GrantReadUriPermission);
                        Intent chooser = Intent.CreateChooser(intent, "Invoice");
                        chooser.SetFlags(ActivityFlags.ClearTop);
                        chooser.SetFlags(ActivityFlags.NewTask);
                        MainActivity.Instance.StartActivity(chooser);
                    }
                    catch (Exception ex)
                    {
                        MessageHelper.Console(ex);
                        MessageHelper.ShowToast("Gagal untuk membuka file");
                    }
                   
                }
			}
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
		}

		internal string PlatformGetContentType(string extension)
		{
			// MimeTypeMap expects an extension without the dot, so ".pdf" becomes "pdf" before
			// lookup.
			return MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension.TrimStart('.'));
		}

		private void RequestStoragePermission()
		{
			// Returns at once when write access is granted. Otherwise it only issues the request
			// with code 1 and does not wait for the user's answer.
			if (Context.CheckSelfPermission(Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted)
			{
				//Permission has already been granted
				return;
			}
			//Permission is not granted, so request it
			ActivityCompat.RequestPermissions(MainActivity.Instance, new string[] { Manifest.Permission.WriteExternalStorage }, 1);
		}
	}
}
