/*
 * First step of a cash-loan form: it binds a view model that requests server data each time the
 * view appears, and submits the form only once the agreement radio is selected. The name and NIK
 * entries offer a history dropdown. On focus, the cached list for the entry's ClassId is loaded
 * into a RepeateSuggestion placed under the entry. Typing filters that list, and on unfocus the
 * entry's text is added to the history and saved back. The fields view and list carry this state
 * between the handlers, so the text-change and unfocus handlers rely on a prior focus.
 */
using BelreNo.Controls;
using BelreNo.Controls.Popups;
using BelreNo.Pages.CashLoan.Controls;
using BelreNo.Pages.CashLoan.Models;
using BelreNo.Pages.CashLoan.Popups;
using BelreNo.Pages.CashLoan.ViewModels;
using BelreNo.Localization;
using BelreNo.Utils.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.CashLoan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashLoanStepOneView : BaseContentView
    {
        /// <summary>
        /// Suggestion dropdown created on the latest focus; it is removed on pick, unfocus or tap.
        /// </summary>
        RepeateSuggestion view;
        /// <summary>
        /// History for the focused entry, loaded on focus and reused on unfocus to append and save.
        /// </summary>
        List<string> list;
        /// <summary>
        /// Null if BindingContext holds anything other than a CashLoanStepOneViewModel.
        /// </summary>
        CashLoanStepOneViewModel viewModel => BindingContext as CashLoanStepOneViewModel;

        public bool IsEdit { get; internal set; }

        public CashLoanStepOneView()
        {
            InitializeComponent();

            // Each ClassId doubles as the CacheService key under which that entry's history is
            // loaded and saved.
            entryFirstName.ClassId = "HOME_BASIC_INFO_FIRST_NAME";
            entryLastName.ClassId = "HOME_BASIC_INFO_LAST_NAME";
            entryNIK.ClassId = "HOME_BASIC_INFO_NIK";

            BindingContext = new CashLoanStepOneViewModel(this);
        }

        void NextClicked(object sender, EventArgs e)
        {
            // Without the agreement selected, the click is only logged and nothing is submitted.
            if (radioAggrement.IsSelectedRadioButton)
            {
                MessageHelper.Console("Accepted");
                viewModel.SubmitForm();
            }
            else
            {
                MessageHelper.Console("Not yet accepted");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not just the first, so returning to the view requests the
            // data again.
            viewModel.RequestDataToServer();
        }

        internal void ChangeStep()
        {
            // Subscribers to "ChangeStepOne" receive this view as sender and the value 1.
            MessagingCenter.Send(this, "ChangeStepOne", 1);
        }
        void EntryFirstNameFocused(object sender, FocusEventArgs e)
        {
            try
            {
                var lastEntry = sender as Entry;
                // Replaces the shared list field with whatever is cached under this entry's
                // ClassId.
                if (CacheService.TryLoad(lastEntry.ClassId, out list))
                {
                    if (list?.Any() != true)
                        return;


                    // A fresh dropdown is built on each focus, which replaces the reference in the
                    // view field.
                    view = new RepeateSuggestion()
                    {
                        BackgroundColor = Color.FromHex("#F1F2F3"),
                        VerticalOptions = LayoutOptions.StartAndExpand
                    };

                    // Picking an item writes it into the entry that opened the dropdown and then
                    // detaches the dropdown.
                    view.ItemSources = new ObservableCollection<string>(list);
                    view.ItemSelected += (listview, item) =>
                    {
                        var itemCell = item.SelectedItem as string;
                        lastEntry.Text = itemCell;
                        if (relativeLayout != null || view != null)
                        {
                            relativeLayout.Children.Remove(view);
                        }
                    };

                    // The dropdown's left edge is the entry's X plus 2, its top is the entry's Y
                    // plus 40, and its width is 69% of the layout (400 wide gives 276). Its height
                    // is left unconstrained.
                    relativeLayout.Children.Add(view, Constraint.RelativeToView(lastEntry, (Parent, sibling) =>
                    {
                        return sibling.X + 2;
                    }), Constraint.RelativeToView(lastEntry, (Parent, sibling) =>
                    {
                        return sibling.Y + 40;
                    }), Constraint.RelativeToParent((parent) =>
                    {
                        return parent.Width * 0.69;
                    }), null);
                }
            }
            catch (Exception e2)
            {
                MessageHelper.Console(e2);
            }
        }

        void EntryFirstNameUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (sender is Entry)
                {
                    var entry = sender as Entry;

                    if (list?.Any() == true)
                    {
                        // Blank text and text already in the history are not added.
                        if (!(StringHelpers.IsEmpty(entry.Text)) && !list.Contains(entry.Text))
                        {
                            // A history that already holds five items drops its oldest one first,
                            // so it stays at five after the add.
                            if (list.Count > 4)
                            {
                                list.RemoveAt(0);
                            }
                            list.Add(entry.Text);
                        }
                    }
                    else
                    {
                        // With no history yet, a non-empty text starts a new one-item list.
                        if (!StringHelpers.IsEmpty(entry.Text))
                            list = new List<string>() { entry.Text };
                    }

                    if (list != null)
                        CacheService.Save(list, entry.ClassId);

                    if (relativeLayout != null && view != null)
                    {
                        relativeLayout.Children.Remove(view);
                    }

                }
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception);
            }
        }

        void EntryFirstNameTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (list?.Any() != true) return;
                // Keeps the history items that contain the typed text as a case-sensitive
                // substring, so "An" matches "Ana" but not "ana".
                var find = list?.Where(x => x.Contains(e.NewTextValue))?.ToList();
                view.ItemSources = new ObservableCollection<string>(find);
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception);
            }
        }

        async void OnTextRadioItemTapped(object sender, EventArguments.RadioItemChangedEventArgs e)
        {
            // Shows the terms text held by the view model in a popup titled with the localized
            // terms heading.
            await NavigationService.PushPopup(new TermAndConditionPopup(TextResources.TermsAndConditions, viewModel.TocText));
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // A tap elsewhere closes any open dropdown.
            if (relativeLayout != null && view != null)
            {
                relativeLayout.Children.Remove(view);
            }
        }
    }
}
