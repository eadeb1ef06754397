/*
 * Drives a bottom filter panel for product search that holds selectable chips and a minimum and
 * maximum price, and raises Saved when the user saves. When the filter layout first gets a height,
 * the panel's collapsed offset is measured once from the layout heights. Hide and Show animate the
 * panel between that offset, where only its header shows, and zero, where it is fully open. Pan
 * gestures drag it down and snap it open or shut on release. Callers read the result through
 * GetSelectedChips and the two price properties.
 */
using BelreNo.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product.Views
{
    public partial class SearchFilterView : PancakeView
    {
        /// <summary>
        /// Offset that leaves only the header in view; zero means it has not been measured yet.
        /// </summary>
        double headerTranslationY;
        double headerHeight;
        List<ChipInfoViewModel> chips;
        int position;
        int minimumPrice;
        int maximumPrice;

        /// <summary>
        /// Raised after the panel starts collapsing on save.
        /// </summary>
        public event EventHandler<EventArgs> Saved;

        #region Properties
        /// <summary>
        /// Set once the header is measured so bindings can follow its height.
        /// </summary>
        public double HeaderHeight
        {
            get => this.headerHeight;
            set
            {
                this.headerHeight = value;
                this.OnPropertyChanged(nameof(HeaderHeight));
            }
        }

        public List<ChipInfoViewModel> Chips
        {
            get => this.chips;
            set
            {
                this.chips = value;
                this.OnPropertyChanged(nameof(Chips));
            }
        }

        public int Position
        {
            get => this.position;
            set
            {
                this.position = value;
                this.OnPropertyChanged(nameof(Position));
            }
        }

        public int MinimumPrice
        {
            get => this.minimumPrice;
            set
            {
                this.minimumPrice = value;
                this.OnPropertyChanged(nameof(MinimumPrice));
            }
        }

        public int MaximumPrice
        {
            get => this.maximumPrice;
            set
            {
                this.maximumPrice = value;
                this.OnPropertyChanged(nameof(MaximumPrice));
            }
        }
        #endregion

        public SearchFilterView()
        {
            InitializeComponent();

            Chips = new List<ChipInfoViewModel>()
            {
                new ChipInfoViewModel { Name = TextResources.Discount },
                new ChipInfoViewModel { Name = "Cashback" },
                new ChipInfoViewModel { Name = TextResources.Discount },
            };
        }

        private void OnLayoutFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The zero check keeps this to a single measurement. Example: filter 400 tall with a
            // 60-tall header gives an offset of 340, leaving 60 visible.
            if (e.PropertyName == nameof(Height) && layoutFilter.Height > 0 && this.headerTranslationY == 0)
            {
                this.headerTranslationY = layoutFilter.TranslationY = layoutFilter.Height - layoutHeaderFilter.Height;
                HeaderHeight = layoutHeaderFilter.Height;
            }
        }

        private void OnFilterTapped(object sender, EventArgs e)
        {
            this.Show();
        }

        private void OnSaveClicked(object sender, EventArgs e)
        {
            this.Hide();

            // Hide's animation is not awaited, so Saved fires while the panel is still moving.
            Saved?.Invoke(this, new EventArgs());
        }

        private void OnPanContainerUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    // Only downward drags move the panel; a negative TotalY is ignored, so a pan
                    // never lifts it above the open position.
                    if (e.TotalY > 0)
                    {
                        layoutFilter.TranslationY = e.TotalY;
                    }
                    break;
                case GestureStatus.Completed:
                    // Snaps past the halfway point. With a height of 400, a release at 220 hides
                    // the panel and a release at 150 reopens it.
                    if (layoutFilter.TranslationY > layoutFilter.Height * 0.5)
                    {
                        this.Hide();
                    }
                    else
                    {
                        this.Show();
                    }
                    break;
            }
        }

        private void OnPanContainerTapped(object sender, EventArgs e)
        {
            this.Hide();
        }

        internal void Hide()
        {
            // Animates over 250 ms; the title row appears only while collapsed.
            layoutFilter.TranslateTo(0, this.headerTranslationY, 250);
            layoutHeaderTitle.IsVisible = true;
        }

        internal void Show()
        {
            layoutHeaderTitle.IsVisible = false;
            layoutFilter.TranslateTo(0, 0, 250);
        }

        internal string GetSelectedChips()
        {
            // Stays null when no chip is selected; otherwise it builds comma-joined names in list
            // order, such as "Discount,Cashback". The empty check keeps out a leading comma.
            string result = null;

            for (int i = 0; i < Chips.Count; i++)
            {
                if (Chips[i].IsSelected)
                {
                    if (!Utils.Helpers.StringHelper.IsEmpty(result)) result += ",";

                    result += Chips[i].Name;
                }
            }

            return result;
        }

        private void OnMinimumPriceTextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty, non-numeric or out-of-range text makes TryParse fail and sets the value to 0;
            // "250" gives 250.
            if (int.TryParse(e.NewTextValue, out var intValue))
            {
                this.MinimumPrice = intValue;
            }
            else
            {
                this.MinimumPrice = 0;
            }
        }

        /// <summary>
        /// Same parsing as the minimum; unparsable text gives 0.
        /// </summary>
        private void OnMaximumPriceTextChanged(object sender, TextChangedEventArgs e)
        {
            if (int.TryParse(e.NewTextValue, out var intValue))
            {
                this.MaximumPrice = intValue;
            }
            else
            {
                this.MaximumPrice = 0;
            }
        }
    }
}
