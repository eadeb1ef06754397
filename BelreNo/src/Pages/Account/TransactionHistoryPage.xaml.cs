/*
 * Shows the user's transaction history, filtered by a product category and a status chosen from
 * two tab bars. The constructor clears a cache folder and builds a two-level tab model in which
 * each category tab carries its own list of status tabs. Choosing a category swaps the status
 * bar's items and loads with that category's first status. Choosing a status reloads with the
 * current category, and pull-to-refresh reloads with both current selections. Each handler logs
 * exceptions through Logger instead of letting them escape, and the buy-again button opens the
 * product's detail page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Controls.Bases;
using BelreNo.Pages.Account.ViewModels;
using BelreNo.Pages.Product;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionHistoryPage : BaseContentPage
    {
        /// <summary>
        /// Uses an "as" cast, so this is null when BindingContext is any other type; the Load calls
        /// below would then throw, and their catch blocks log the error.
        /// </summary>
        private TransactionHistoryViewModel ViewModel => BindingContext as TransactionHistoryViewModel;

        public TransactionHistoryPage()
        {
            // Runs before InitializeComponent, so the "HistoryTransaction" cache folder is removed
            // on every construction of this page.
            CacheProvider.RemoveByFolder("HistoryTransaction");

            InitializeComponent();

            // In each tab, Name is the displayed label and Value is the code handed to
            // ViewModel.Load; a category's ListStatus becomes tabStatus's items when that category
            // is selected.
            tabNavigation.TabItemsSource = new List<TransactionTab>()
            {
                new TransactionTab
                {
                    Name = TextResources.Package,
                    Value = "PAKET",
                    ListStatus = new List<TransactionTab>()
                    {
                        new TransactionTab
                        {
                            // Order matters: entry 0 is the default status used when this category
                            // is selected, so here it loads "ALL".
                            Name = TextResources.All,
                            Value = "ALL"
                        },
                        new TransactionTab
                        {
                            Name = TextResources.Success,
                            Value = "SUCCESS"
                        },
                        new TransactionTab
                        {
                            Name = TextResources.Failed,
                            Value = "FAILED"
                        },
                        new TransactionTab
                        {
                            Name = TextResources.Pending,
                            Value = "PENDING"
                        }
                    }
                },
                new TransactionTab
                {
                    Name = TextResources.Credit,
                    Value = "PULSA",
                    ListStatus = new List<TransactionTab>()
                    {
                        new TransactionTab
                        {
                            // Same four statuses as the package category, again with "ALL" first
                            // as the default.
                            Name = TextResources.All,
                            Value = "ALL"
                        },
                        new TransactionTab
                        {
                            Name = TextResources.Success,
                            Value = "SUCCESS"
                        },
                        new TransactionTab
                        {
                            Name = TextResources.Failed,
                            Value = "FAILED"
                        },
                        new TransactionTab
                        {
                            Name = TextResources.Pending,
                            Value = "PENDING"
                        }
                    }
                },
                new TransactionTab
                {
                    Name = TextResources.Entertainment,
                    Value = "HIBURAN",
                    ListStatus = new List<TransactionTab>()
                    {
                        new TransactionTab
                        {
                            // Same four statuses, with "ALL" first as the default status for this
                            // category.
                            Name = TextResources.All,
                            Value = "ALL"
                        },
                        new TransactionTab
                        {
                            Name = TextResources.Success,
                            Value = "SUCCESS"
                        },
                        new TransactionTab
                        {
                            Name = TextResources.Failed,
                            Value = "FAILED"
                        },
                        new TransactionTab
                        {
                            Name = TextResources.Pending,
                            Value = "PENDING"
                        }
                    }
                },
                new TransactionTab
                {
                    Name = TextResources.Games,
                    Value = "GAMES",
                    ListStatus = new List<TransactionTab>()
                    {
                        new TransactionTab
                        {
                            // Same four statuses, with "ALL" first as the default status for this
                            // category.
                            Name = TextResources.All,
                            Value = "ALL"
                        },
                        new TransactionTab
                        {
                            Name = TextResources.Success,
                            Value = "SUCCESS"
                        },
                        new TransactionTab
                        {
                            Name = TextResources.Failed,
                            Value = "FAILED"
                        },
                        new TransactionTab
                        {
                            Name = TextResources.Pending,
                            Value = "PENDING"
                        }
                    }
                },
                new TransactionTab
                {
                    Name = "Transfer",
                    Value = "TRANSFER",
                    ListStatus = new List<TransactionTab>()
                    {
                        new TransactionTab
                        {
                            // Transfer has a single status, so selecting it loads "TRANSFER" with
                            // "SUCCESS". Its Name above is a literal, not a TextResources entry.
                            Name = TextResources.Success,
                            Value = "SUCCESS"
                        }
                    }
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Called on every appearance, so returning to this page records another screen view.
            AnaltyticsService.TrackScreen("Transaction History", "TransactionHistoryPage");
        }

        /// <summary>
        /// Pull-to-refresh handler. It reads both tab bars' current selections and passes false as
        /// Load's third argument, whereas both tab-change handlers pass true.
        /// </summary>
        private void OnRefreshing(object sender, EventArgs e)
        {
            try
            {
                // If SelectedIndex falls outside the item list, the indexer throws and the catch
                // below logs it; a non-TransactionTab item would make type null and fail at Load.
                var type = tabNavigation.TabItemsSource[tabNavigation.SelectedIndex] as TransactionTab;
                var status = tabStatus.TabItemsSource[tabStatus.SelectedIndex] as TransactionTab;

                ViewModel.Load(type.Value, status.Value, false);
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        /// <summary>
        /// Category-tab handler. The sender's BindingContext is the tapped category, not the bar's
        /// SelectedIndex.
        /// </summary>
        private void OnProductTabViewPositionChanged(object sender, SelectedPositionChangedEventArgs e)
        {
            try
            {
                var context = ((Layout)sender).BindingContext as TransactionTab;
                // The status items are replaced before loading so the status bar shows only this
                // category's statuses. For example, choosing Transfer leaves one "SUCCESS" tab.
                tabStatus.TabItemsSource = context.ListStatus;
                // Requires a non-empty ListStatus; every category built in the constructor has at
                // least one entry.
                var status = context.ListStatus[0].Value;

                ViewModel.Load(context.Value, status, true);
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }
        /// <summary>
        /// Status-tab handler. It combines the category at tabNavigation's SelectedIndex with the
        /// status bound to the tapped sender.
        /// </summary>
        private void OnStatusPositionChanged(object sender, SelectedPositionChangedEventArgs e)
        {
            try
            {
                var type = tabNavigation.TabItemsSource[tabNavigation.SelectedIndex] as TransactionTab;
                var context = ((Layout)sender).BindingContext as TransactionTab;

                ViewModel.Load(type.Value, context.Value, true);
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
            
        }

        /// <summary>
        /// The tapped row's TransactionInfoViewModel arrives through the button's CommandParameter;
        /// other sender or parameter types are ignored.
        /// </summary>
        private void OnBuyAgainClicked(object sender, EventArgs e)
        {
            try
            {
                if (sender is BaseButton button)
                {
                    if (button.CommandParameter is TransactionInfoViewModel context)
                    {
                        // Without a ProductId there is no product to open, so the tap does
                        // nothing.
                        if (context == null || context.ProductId.IsEmpty())
                        {
                            return;
                        }

                        // Opens the product detail page for the same product, passing null as its
                        // second constructor argument.
                        Utils.NavigationService.Push(new Product.ProductDetailPage(context.ProductId, null));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }
    }
}
