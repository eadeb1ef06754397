/*
 * Shows a subcategory's products as a horizontally scrolling carousel with an indicator bar and
 * optional auto-rotation. Setting SubcategoryData adds one ProductCardCarousel per product to
 * productLayout, sizes the indicator and may start an 8-second timer. The timer, the arrow
 * buttons, swipes on the layout, indicator drags on iOS and a "Renderer" property change all set
 * currentIndex and then call SwitchProduct. SwitchProduct scrolls to that card, moves the
 * indicator, and on the last card calls LoadData to append the next page. User input sets the
 * shared pause flag so the next timer tick is skipped.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Utils;
using BelreNo.Models;
using BelreNo.Controls;
using BelreNo.Utils.Helpers;

namespace BelreNo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SliderBoxSubcategoryView : BaseSubcategoryView
	{
		#region Properties 

		/// <summary>
		/// Cards are added only when the product list is non-empty and the app is in Normal mode;
		/// the card constructor receives whether LayoutId equals 10.
		/// </summary>
		public static readonly BindableProperty SubcategoryDataProperty =
			BindableProperty.Create(
				propertyName: "SubcategoryData",
				returnType: typeof(ProductContentPageViewModel),
				declaringType: typeof(SliderBoxSubcategoryView),
				defaultValue: null,
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) =>
				{
					try
					{
						if (bindable is SliderBoxSubcategoryView view &&
							newValue is ProductContentPageViewModel columnObj)
						{
							view.InitSubcategory(columnObj, false);

							if (columnObj.ProductList?.Any() == true && App.Identity.AppMode == Models.User.UserAppMode.Normal)
							{
								foreach (var product in columnObj.ProductList)
								{
									view.productLayout.Children.Add(new ProductCardCarousel(columnObj.LayoutId == 10) { Item = product });
								}

								view.GenerateIndicator();

								if (columnObj.IsAutoRotate)
								{
									view.StartAutoRotate();
								}
							}
						}
					}
					catch (Exception ex)
					{
						MessageHelper.ShowConsole(ex, false);
					}
				});
		public ProductContentPageViewModel SubcategoryData
		{
			get { return (ProductContentPageViewModel)GetValue(SubcategoryDataProperty); }
			set { SetValue(SubcategoryDataProperty, value); }
		}

		bool rightDirection = true;
		/// <summary>
		/// _currentPage is the page number LoadData requests next, starting at 2 and rising by one
		/// after each non-empty page.
		/// </summary>
		int currentIndex, _currentPage = 2;
		double currentX, currentScrollX;
		bool pause;
		bool _onProgress;
		/// <summary>
		/// Each StartAutoRotate call increments this value, and a timer whose captured value no
		/// longer matches stops itself.
		/// </summary>
		int rotateTimerId;
		double position;
		double finalPosition;
		#endregion Properties

		public SliderBoxSubcategoryView()
		{
			InitializeComponent();
			try
			{
				// Swiping the product row is handled manually by PanGesture_PanUpdated, which
				// drives the ScrollView.
				var panGesture = new PanGestureRecognizer();
				panGesture.PanUpdated += PanGesture_PanUpdated;
				productLayout.GestureRecognizers.Add(panGesture);
			}
			catch (Exception ex)
			{
				MessageHelper.ShowConsole(ex, false);
			}
		}


		#region Method

		protected override void OnParentSet()
		{
			base.OnParentSet();
			// The timer stops once Parent is null, so it is restarted here when the view is
			// attached again and already has cards.
			if (Parent != null && SubcategoryData?.IsAutoRotate == true && productLayout.Children?.Any() == true)
			{
				StartAutoRotate();
			}
		}

		void StartAutoRotate()
		{
			var timerId = ++rotateTimerId;
			Device.StartTimer(new TimeSpan(0, 0, 8), () =>
			{
				// Returning false ends this timer, so older timers stop and only the newest keeps
				// running.
				if (timerId != rotateTimerId || Parent == null)
				{
					return false;
				}
				try
				{
					if (productLayout.Children?.Any() == true && !pause)
					{
						// The index moves back and forth across the cards. With 3 cards it goes
						// 0→1→2, rightDirection turns false, then it goes 2→1→0 and rightDirection
						// turns true again.
						if (rightDirection && currentIndex < productLayout.Children.Count - 1)
						{
							currentIndex++;
							SwitchProduct();

							rightDirection = !(currentIndex == productLayout.Children.Count - 1);
						}
						else if (currentIndex > 0 && currentIndex != 0)
						{
							currentIndex--;
							SwitchProduct();
							rightDirection = currentIndex == 0;
						}

					}
					// A tick that finds pause set makes no move and clears the flag, so user
					// interaction delays rotation by one interval.
					pause = false;
					return true;
				}
				catch (Exception)
				{
					pause = false;
					return true;
				}
			});
		}


		void SwitchProduct(bool animate = true)
		{
			try
			{
				if (productLayout.Children?.Any() == true)
				{
					// The scroll call is not awaited and animates only on iOS; the indicator
					// update below follows immediately.
					scrollView.ScrollToAsync(productLayout.Children[currentIndex], ScrollToPosition.Center, animate && Device.RuntimePlatform == Device.iOS);

					if (animate)
					{
						// The indicator offset is its width times the index. For example, a width
						// of 85.75 at index 2 gives 171.5.
						IndicatorBar.TranslationX = IndicatorBar.WidthRequest * currentIndex;
					}

					// Reaching the last card triggers loading of the next page, so more cards
					// arrive before the user runs out.
					if (currentIndex == productLayout.Children.Count - 1)
					{
						LoadData();
					}
				}
			}
			catch (Exception ex)
			{
				MessageHelper.ShowConsole(ex, false);
			}
		}

		void ArrowRightClicked(object sender, EventArgs e)
		{
			try
			{
				if (currentIndex < productLayout.Children.Count - 1)
				{
					pause = true;
					currentIndex++;
					SwitchProduct();
				}
			}
			catch (Exception ex)
			{
				MessageHelper.ShowConsole(ex, false);
			}
		}

		void ArrowLeftClicked(object sender, EventArgs e)
		{
			try
			{
				if (currentIndex > 0)
				{
					pause = true;
					currentIndex--;
					SwitchProduct();
				}
			}
			catch (Exception ex)
			{
				MessageHelper.ShowConsole(ex, false);
			}
		}

		void GenerateIndicator()
		{
			try
			{
				if (Device.RuntimePlatform == Device.iOS)
				{
					var panGesture = new PanGestureRecognizer();
					panGesture.PanUpdated += IndicatorPanGesture_PanUpdated;
					IndicatorBar.GestureRecognizers.Add(panGesture);
				}

				// The screen width minus 17 is shared among the cards. With a width of 360 and 4
				// cards each slot is (360-17)/4 = 85.75. This runs only after the cards have been
				// added.
				IndicatorBar.WidthRequest = (nativeHelper.GetDisplayScreenWidth - 17) / productLayout.Children.Count;
				IndicatorLayout.WidthRequest = nativeHelper.GetDisplayScreenWidth;
			}
			catch (Exception ex)
			{
				MessageHelper.ShowConsole(ex, false);
			}
		}

		#endregion Methods

		#region Event

		void IndicatorPanGesture_PanUpdated(object sender, PanUpdatedEventArgs e)
		{
			try
			{
				switch (e.StatusType)
				{
					case GestureStatus.Started:
						pause = true;
						position = IndicatorBar.TranslationX;
						break;

					case GestureStatus.Running:
						pause = true;
						var currentPoint = position + e.TotalX;

						// The drag is accepted only while the bar stays between 0 and the layout
						// width minus 10 minus the bar width. The index is the floor of position
						// over bar width, so 180 / 85.75 gives index 2.
						if (currentPoint >= 0 && currentPoint <= (IndicatorLayout.WidthRequest - 10) - IndicatorBar.WidthRequest && currentIndex < productLayout.Children.Count - 1)
						{
							IndicatorBar.TranslationX = currentPoint;
							finalPosition = currentPoint;
							var calIndex = finalPosition / IndicatorBar.WidthRequest;
							currentIndex = (int)calIndex;
							SwitchProduct(false);
						}
						else if (currentPoint <= (IndicatorLayout.WidthRequest - 10) - IndicatorBar.WidthRequest && currentPoint >= 0 && currentIndex > 0)
						{
							IndicatorBar.TranslationX = currentPoint;
							finalPosition = currentPoint;
							var calIndex = finalPosition / IndicatorBar.WidthRequest;
							currentIndex = (int)calIndex;
							SwitchProduct(false);
						}
						break;

					case GestureStatus.Completed:
						// When the drag ends, the bar snaps to the exact slot of the chosen index.
						IndicatorBar.TranslationX = IndicatorBar.WidthRequest * currentIndex;
						break;
				}
			}
			catch (Exception ex)
			{
				MessageHelper.ShowConsole(ex, false);
			}
		}

		void PanGesture_PanUpdated(object sender, PanUpdatedEventArgs e)
		{
			try
			{
				// The drag is negated so that dragging left (negative TotalX) increases the scroll
				// offset and reveals later cards.
				var offsetX = -e.TotalX;
				switch (e.StatusType)
				{
					case GestureStatus.Started:
						{
							currentScrollX = scrollView.ScrollX;
							currentX = 0;
							pause = true;
							break;
						}
					case GestureStatus.Running:
						if (offsetX != currentX)
						{
							// Scrolling happens without animation so the content tracks the finger
							// from the ScrollX captured at Started.
							scrollView.ScrollToAsync(currentScrollX + offsetX, 0, false);
							currentX = offsetX;
						}
						pause = true;
						break;

					case GestureStatus.Completed:
						// A swipe must pass 30% of the page width to change cards. On a 400-wide
						// page that is 120. A shorter swipe re-centres the current card.
						var offSetPercent = Application.Current.MainPage.Width * 0.3;
						if (currentX > offSetPercent && currentX > 0
						    && currentIndex < productLayout.Children.Count - 1)
						{
							currentIndex += 1;
							SwitchProduct();
						}
						else if (currentX < 0
						         && currentX < (offSetPercent * -1) && currentIndex > 0 && currentIndex != 0)
						{
							currentIndex -= 1;
							SwitchProduct();
						}
						else
						{
							SwitchProduct();
						}
						break;

					case GestureStatus.Canceled:
						SwitchProduct();
						break;
				}
			}
			catch (Exception ex)
			{
				MessageHelper.ShowConsole(ex, false);
			}

		}

		void Handle_OnXChanged(object sender, PanUpdatedEventArgs e)
		{
			try
			{
				// Forwards to the layout pan handler and discards any exception.
				PanGesture_PanUpdated(sender, e);
			}
			catch (Exception) { }

		}

		void Handle_OnXChanged_1(object sender, PanUpdatedEventArgs e)
		{
			try
			{
				// Forwards to the indicator pan handler and discards any exception.
				IndicatorPanGesture_PanUpdated(sender, e);
			}
			catch (Exception) { }

		}

		void Handle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			try
			{
				// When the "Renderer" property changes, the carousel resets to the first card
				// without animation.
				if (e.PropertyName.Equals("Renderer") && SubcategoryData != null)
				{
					currentIndex = 0;
					SwitchProduct(false);
					IndicatorBar.TranslationX = IndicatorBar.WidthRequest * currentIndex;
				}
			}
			catch (Exception ex)
			{
				MessageHelper.ShowConsole(ex, false);
			}
		}

		void LoadData()
		{
			try
			{

				// _onProgress prevents overlapping requests, and once CanLoadMore is false no
				// further pages are requested.
				if (_onProgress || !CanLoadMore)
				{
					return;
				}

				_onProgress = true;

				// A CategoryID that is not an integer sends no request and only clears the
				// in-progress flag.
				if (int.TryParse(SubcategoryData.CategoryID, out int caID))
				{
					// OnError clears _onProgress so that a failed request does not block later
					// loads.
					ProductService.ProductsPerSubCategory(caID, _currentPage, false, false)
					.OnSuccess((obj) =>
					{
						// The callback may run off the UI thread, so the card and layout changes
						// are posted to the main thread.
						Device.BeginInvokeOnMainThread(() =>
						{
							try
							{
								if (obj?.Any() == true)
								{
									foreach (var product in obj)
									{
										var newItem = new ProductViewModel(product, SubcategoryData.CategoryEnum);
										productLayout.Children.Add(new ProductCardCarousel(SubcategoryData.LayoutId == 10) { Item = newItem });
										// Each new item is added both as a card and to
										// SubcategoryData.ProductList, keeping the two in step.
										SubcategoryData.ProductList.Add(newItem);
									}

									_currentPage++;

									// The bar width is recomputed for the larger card count and
									// the bar is moved back to the current index.
									IndicatorBar.WidthRequest = (nativeHelper.GetDisplayScreenWidth - 17) / productLayout.Children.Count;

									IndicatorBar.TranslationX = IndicatorBar.WidthRequest * currentIndex;
								}
								else
								{
									// An empty or null page marks the end, and later calls return
									// at the guard above.
									CanLoadMore = false;
								}
								_onProgress = false;
							}
							catch (Exception ex)
							{
								_onProgress = false;
								MessageHelper.ShowConsole(ex, false);
							}
						});
					}, false, false).OnError(obj => { _onProgress = false; });
				}
				else
				{
					_onProgress = false;
				}
			}
			catch (Exception ex)
			{
				_onProgress = false;
				MessageHelper.ShowConsole(ex, false);
			}
		}

		#endregion Event Methods

	}
}
