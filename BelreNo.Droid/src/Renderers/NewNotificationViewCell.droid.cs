/*
 * Lets notification rows handle taps and long presses themselves. Every native view produced for a
 * cell gets a click listener and a long-click listener that hold the Forms cell and call its
 * ExecuteClickEvent or ExecuteLongPressEvent.
 */
using System;
using Android.Views;
using BelreNo.Controls;
using BelreNo.Droid.Renderers;
using BelreNo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(NewNotificationViewCell), typeof(NewNotificationViewCellSettings))]
namespace BelreNo.Droid.Renderers
{
    public class NewNotificationViewCellSettings : ViewCellRenderer
    {
        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Android.Content.Context context)
        {
            var cell = base.GetCellCore(item, convertView, parent, context);
            // Listeners are attached on each call, including when a recycled convertView is
            // reused, so the view always points to the cell now bound to it.
            cell.SetOnClickListener(new NotificationClick(item));
            cell.SetOnLongClickListener(new NotificationLongClick(item));
            return cell;
        }
    }

    public class NotificationClick : Java.Lang.Object, Android.Views.View.IOnClickListener
    {
        Cell view;

        public NotificationClick(Cell view)
        {
            this.view = view;
        }

        public void OnClick(Android.Views.View v)
        {
            if (view is NewNotificationViewCell item)
            {
                item.ExecuteClickEvent();
            }
        }
    }

    public class NotificationLongClick : Java.Lang.Object, Android.Views.View.IOnLongClickListener
    {
        Cell view;

        public NotificationLongClick(Cell view)
        {
            this.view = view;
        }

        public bool OnLongClick(Android.Views.View v)
        {
            if (view is NewNotificationViewCell item)
            {
                item.ExecuteLongPressEvent();
            }
            // Returning true consumes the long press, so the click listener does not also fire
            // when the finger lifts.
            return true;
        }
    }

}
