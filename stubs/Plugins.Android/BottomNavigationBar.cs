// Stands in for the BottomNavigationBar Android library that the Android project's tab renderers build on: a bar holding one tab view
// per item, the tab listener and the library's resource ids. The device stand-in's tab taps select the bar's tabs.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using BottomNavigationBar.Listeners;

namespace BottomNavigationBar
{
    public class BottomBarTab
    {
        public BottomBarTab(Drawable icon, string title)
        {
            Icon = icon;
            Title = title;
        }

        public Drawable Icon { get; }
        public string Title { get; }
    }

    public class BottomBar : ViewGroup
    {
        IOnTabClickListener listener;

        public BottomBar(Context context) : base(context)
        {
            ItemContainer = new ViewGroup(context);
            AddView(ItemContainer);
        }

        public ViewGroup ItemContainer { get; }
        public int CurrentTabPosition { get; private set; }

        public void SetOnTabClickListener(IOnTabClickListener listener) { this.listener = listener; }
        public void UseFixedMode() { }
        public void NoTabletGoodness() { }
        public void SetActiveTabColor(Color color) { }
        public void SetFixedInactiveIconColor(Color color) { }

        public void SetItems(BottomBarTab[] items)
        {
            foreach (var item in items)
                ItemContainer.AddView(new ViewGroup(Context));
        }

        public void SelectTabAtPosition(int position, bool animate)
        {
            var reselected = position == CurrentTabPosition;
            CurrentTabPosition = position;
            if (reselected)
                listener?.OnTabReSelected(position);
            else
                listener?.OnTabSelected(position);
        }
    }

    public static class Resource
    {
        public static class Id
        {
            public const int bb_bottom_bar_icon = 0x7f0a0001;
            public const int bb_bottom_bar_title = 0x7f0a0002;
        }
    }
}

namespace BottomNavigationBar.Listeners
{
    public interface IOnTabClickListener : Android.Runtime.IJavaObject
    {
        void OnTabSelected(int position);
        void OnTabReSelected(int position);
    }
}
