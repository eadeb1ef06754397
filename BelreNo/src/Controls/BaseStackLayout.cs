/*
 * Stack layout that holds a comma-separated color list as a two-way bindable string and parses it
 * into colors on demand. It also carries plain card and border flags, and callbacks that outside
 * code sets or subscribes to.
 */
using System;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class BaseStackLayout : StackLayout
    {
        public event EventHandler<PanUpdatedEventArgs> OnXChanged;

        public EventHandler OnDrawBitmap;
        public Action<string> PropertyUpdated;
        public bool UseBorder { get; set; }
        public string BackgroundImage { get; set; }

        public bool IsCardLayout { get; set; }
        public bool EnableCardScroll { get; set; }

        public static readonly BindableProperty ColorsListProperty = BindableProperty.Create(
            nameof(ColorsList),
            typeof(string),
            typeof(BaseStackLayout),
            null,
            BindingMode.TwoWay);

        public string ColorsList
        {
            get { return (string)GetValue(ColorsListProperty); }
            set { SetValue(ColorsListProperty, value); }
        }

        /// <summary>
        /// Each read parses ColorsList again, so a change to the string shows up at once. For
        /// example, "#FF0000, #00FF00" gives two colors. When ColorsList is null, this returns
        /// null.
        /// </summary>
        public Color[] Colors
        {
            get
            {
                var splitted = ColorsList?.Split(',');
                if (splitted != null)
                {
                    var colors = new Color[splitted.Length];
                    for (var i = 0; i < splitted.Length; i++)
                    {
                        // Trim removes the spaces left after each comma, so "a, b" parses the same
                        // as "a,b".
                        colors[i] = Color.FromHex(splitted[i].Trim());
                    }

                    return colors;
                }

                return null;
            }
        }
        /// <summary>
        /// MoveX packs x into a pan event as TotalX, with gesture id 1 and TotalY 0. Subscribers
        /// see it as a horizontal pan.
        /// </summary>
        public void MoveX(GestureStatus status, int x)
        {
            OnXChanged?.Invoke(this, new PanUpdatedEventArgs(status, 1, x, 0));
        }
    }
}
