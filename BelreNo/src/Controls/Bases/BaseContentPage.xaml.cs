/*
 * Builds a page with its own header bar (left menu slot, centered title, right menu slot), a
 * content layout supplied through View, and a loading overlay tied to an IsLoading binding.
 * Bindable properties restyle the named XAML elements in their change callbacks; the callbacks
 * don't run for default values, so the XAML defaults stay until a property is set. LeftMenus and
 * RightMenus are mirrored into the header stacks by collection-change handlers attached in the
 * constructor. View reads IsLower and Spacing when it is set, so those two must be set first.
 */
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using GradientStopCollection = Xamarin.Forms.PancakeView.GradientStopCollection;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls.Bases
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseContentPage : ContentPage
    {
        /// <summary>
        /// The constructor subscribes only to the collection present at construction, so assigning
        /// a different collection later is not mirrored into the header.
        /// </summary>
        public static readonly BindableProperty LeftMenusProperty = BindableProperty.Create(nameof(LeftMenus), typeof(ObservableRangeCollection<View>), typeof(BaseContentPage), defaultBindingMode: BindingMode.OneWay, defaultValueCreator: bindable => new ObservableRangeCollection<View>());
        public ObservableRangeCollection<View> LeftMenus
        {
            get => (ObservableRangeCollection<View>)GetValue(LeftMenusProperty);
            set => SetValue(LeftMenusProperty, value);
        }

        public static readonly BindableProperty RightMenusProperty = BindableProperty.Create(nameof(RightMenus), typeof(ObservableRangeCollection<View>), typeof(BaseContentPage), defaultBindingMode: BindingMode.OneWay, defaultValueCreator: bindable => new ObservableRangeCollection<View>());
        public ObservableRangeCollection<View> RightMenus
        {
            get => (ObservableRangeCollection<View>)GetValue(RightMenusProperty);
            set => SetValue(RightMenusProperty, value);
        }

        /// <summary>
        /// The change callback adds the layout to grid row 1, column 0, and then raises the loading
        /// overlay, because a newly added child is drawn above its siblings.
        /// </summary>
        public static readonly BindableProperty ViewProperty = BindableProperty.Create(nameof(View), typeof(Layout), typeof(BaseContentPage), propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is BaseContentPage mySelf && newValue is Layout layout)
            {
                mySelf.gridLayout.Children.Add(layout, 0, 1);
                mySelf.gridLayout.RaiseChild(mySelf.layoutLoading);
                // When IsLower is true, the layout goes to the back of the z-order, RowSpacing is
                // left alone, and the header gets no bottom padding.
                if (mySelf.IsLower)
                {
                    mySelf.gridLayout.LowerChild(layout);
                }
                else
                {
                    // Example: Spacing = -10 with IsLower false gives RowSpacing -10, so row 1
                    // starts 10 units up inside the header. The header then gets 10 units of
                    // bottom padding so its own items keep their space.
                    mySelf.gridLayout.RowSpacing = mySelf.Spacing;
                }
                mySelf.viewHeader.Padding = new Thickness(0d, 0d, 0d, mySelf.IsLower ? 0d : Math.Abs(mySelf.Spacing));
            }
        }, defaultBindingMode: BindingMode.OneWay);
        public Layout View
        {
            get => (Layout)GetValue(ViewProperty);
            set => SetValue(ViewProperty, value);
        }

        /// <summary>
        /// This value is read only when View is assigned. Changing it afterwards has no effect on
        /// the layout.
        /// </summary>
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(int), typeof(BaseContentPage), defaultValue: 0, defaultBindingMode: BindingMode.OneWay);
        public int Spacing
        {
            get => (int)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        /// <summary>
        /// Setting a gradient also clears the header's shadow, border and white fill, so the
        /// gradient on the outer content view shows through the header.
        /// </summary>
        public static readonly BindableProperty BackgroundGradientProperty = BindableProperty.Create(nameof(BackgroundGradient), typeof(GradientStopCollection), typeof(BaseContentPage), propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is BaseContentPage mySelf && newValue is GradientStopCollection gradientStops)
            {
                mySelf.viewHeader.Shadow = null;
                mySelf.viewHeader.Border = null;
                mySelf.viewHeader.BackgroundColor = Color.Transparent;
                mySelf.content.BackgroundGradientStops = gradientStops;
            }
        }, defaultBindingMode: BindingMode.OneWay);
        public GradientStopCollection BackgroundGradient
        {
            get => (GradientStopCollection)GetValue(BackgroundGradientProperty);
            set => SetValue(BackgroundGradientProperty, value);
        }

        /// <summary>
        /// Defaults to true. Like Spacing, it is read only when View is assigned.
        /// </summary>
        public static readonly BindableProperty IsLowerProperty = BindableProperty.Create(nameof(IsLower), typeof(bool), typeof(BaseContentPage), defaultValue: true, defaultBindingMode: BindingMode.OneWay);
        public bool IsLower
        {
            get => (bool)GetValue(IsLowerProperty);
            set => SetValue(IsLowerProperty, value);
        }

        /// <summary>
        /// Hides or shows the whole header row. Since the default is true and matches the XAML, the
        /// callback runs only after a real change.
        /// </summary>
        public static readonly BindableProperty HasNavigationProperty = BindableProperty.Create(nameof(HasNavigation), typeof(bool), typeof(BaseContentPage), defaultValue: true, defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is BaseContentPage mySelf && newValue is bool value)
            {
                mySelf.viewHeader.IsVisible = value;
            }
        });
        public bool HasNavigation
        {
            get => (bool)GetValue(HasNavigationProperty);
            set => SetValue(HasNavigationProperty, value);
        }

        /// <summary>
        /// The callback doesn't run for the default Black, so the title keeps the label's own color
        /// until a value is set.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(BaseContentPage), defaultValue: Color.Black, defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is BaseContentPage mySelf && newValue is Color color)
            {
                mySelf.labelTitle.TextColor = color;
            }
        });
        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public static readonly BindableProperty CornerRadiusLoadingProperty = BindableProperty.Create(nameof(CornerRadiusLoading), typeof(CornerRadius), typeof(BaseContentPage), defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is BaseContentPage mySelf && newValue is CornerRadius cornerRadius)
            {
                mySelf.layoutLoading.CornerRadius = cornerRadius;
            }
        });
        public CornerRadius CornerRadiusLoading
        {
            get => (CornerRadius)GetValue(CornerRadiusLoadingProperty);
            set => SetValue(CornerRadiusLoadingProperty, value);
        }

        public BaseContentPage()
        {
            InitializeComponent();
            // The page draws its own header, so the NavigationPage bar is turned off to avoid
            // showing two bars.
            NavigationPage.SetHasNavigationBar(this, false);
            // Only the top safe-area inset is applied, and only to the header's inner grid, so the
            // header background can still extend under the status bar.
            SafeAreaEffect.SetSafeArea(layoutNavgation, new SafeArea(false, true, false, false));
            LeftMenus.CollectionChanged += LeftMenusCollectionChanged;
            RightMenus.CollectionChanged += RightMenusCollectionChanged;
        }

        /// <summary>
        /// New items are always appended at the end of the stack, whatever their index in the
        /// collection, and removed items are matched by reference. A Reset event carries neither
        /// old nor new items, so it leaves the stack unchanged.
        /// </summary>
        private void LeftMenusCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (View item in e.OldItems)
                {
                    layoutLeftMenu.Children.Remove(item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (View item in e.NewItems)
                {
                    layoutLeftMenu.Children.Add(item);
                }
            }
        }

        /// <summary>
        /// Mirrors RightMenus into the right-hand stack in the same way, with the same append-only
        /// ordering and the same Reset behavior.
        /// </summary>
        private void RightMenusCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (View item in e.OldItems)
                {
                    layoutRightMenu.Children.Remove(item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (View item in e.NewItems)
                {
                    layoutRightMenu.Children.Add(item);
                }
            }
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The title is drawn by a custom label rather than a navigation bar, so every change
            // to Title is copied into it.
            if (propertyName == nameof(Title))
            {
                labelTitle.Text = Title;
            }
        }

        /// <summary>
        /// Public and shaped like an event handler so header items can wire to it. Subclasses can
        /// override it to change what going back does.
        /// </summary>
        public virtual void OnBackClicked(object sender, EventArgs e)
        {
            Utils.NavigationService.Pop(true);
        }
    }
}
