/*
 * Chip button of the search filters and tags. Clicking a removable chip (IsRemovable) raises Close;
 * clicking any other chip switches IsSelected, which is two-way by default.
 */
using System;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class ChipView : Button
    {
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(ChipView), false, BindingMode.TwoWay);

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public static readonly BindableProperty IsRemovableProperty = BindableProperty.Create(nameof(IsRemovable), typeof(bool), typeof(ChipView), false);

        public bool IsRemovable
        {
            get => (bool)GetValue(IsRemovableProperty);
            set => SetValue(IsRemovableProperty, value);
        }

        public event EventHandler Close;

        public ChipView()
        {
            Clicked += (sender, e) =>
            {
                if (IsRemovable)
                {
                    Close?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    IsSelected = !IsSelected;
                }
            };
        }
    }
}
