/*
 * Holds one menu entry: an id, icon, title, click action and divider flag set by the constructor,
 * plus badge values written through the base class's SetProperty.
 */
using System;
using Plugin.Vibrate;
using Xamarin.Forms;

namespace BelreNo
{
    public class MenuViewModel : BaseModel
    {
        private int _BadgeCount;
        private bool _HasBadge;
        private string _BadgeCountBinded;

        public MenuViewModel(int id, string icon, string title, Action clicked, bool showLine = true)
        {
            this.Id = id;
            this.Icon = icon;
            this.Title = title;
            this.Clicked = clicked;
            this.ShowLine = showLine;
        }

        public int Id { get; set; }
        public string Icon { get; set; }
        public string Title { get; set; }
        public Action Clicked { get; set; }
        public bool ShowLine { get; set; }
        /// <summary>
        /// The three badge properties are independent. Nothing here keeps HasBadge or
        /// BadgeCountBinded in step with BadgeCount, so callers set each one.
        /// </summary>
        public int BadgeCount
        {
            get { return this._BadgeCount; }
            set { this.SetProperty(ref this._BadgeCount, value); }
        }
        public bool HasBadge
        {
            get { return this._HasBadge; }
            set { this.SetProperty(ref this._HasBadge, value); }
        }
        public string BadgeCountBinded
        {
            get { return this._BadgeCountBinded; }
            set { this.SetProperty(ref this._BadgeCountBinded, value); }
        }
    }
}
