/*
 * Holds one expandable how-to-pay section: a title, its ordered steps, whether it is open, and the
 * name of the arrow icon shown beside it. PaymentMethodViewModel keeps the arrow icon in step with
 * the open state when a section is tapped.
 */
using System.Collections.ObjectModel;
using BelreNo.ViewModels;

namespace BelreNo.Controls.Popups.PaymentMethods
{
    public class PaymentHowToDetail : BaseModel
    {
        private bool _expand;
        public bool Expand
        {
            get => _expand;
            set => SetProperty(ref _expand, value);
        }

        /// <summary>
        /// Starts as the closed arrow to match Expand starting false. Nothing in this class ties
        /// the two together, so any code that changes Expand must set Icon too.
        /// </summary>
        string icon = "ic_arrow_down";
        public string Icon
        {
            get => icon;
            set => SetProperty(ref icon, value);
        }

        private string title;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        private ObservableCollection<string> steps;
        public ObservableCollection<string> Steps
        {
            get => steps;
            set => SetProperty(ref steps, value);
        }
    }
}
