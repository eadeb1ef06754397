/*
 * Loads the category menu from the product service and exposes it for binding. Unless the full
 * list is asked for, the menu is cut to a short list with one extra entry. LoadCategories is the
 * single entry point, and RefreshCommand calls it without the cache and in short mode. IsBusy from
 * the base view model makes overlapping calls return early. IsError records a null, unsuccessful
 * or throwing request.
 */
using System;
using System.Collections.Generic;
using BelreNo.Models.Product;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using System.Linq;
using Xamarin.Essentials;

namespace BelreNo.Pages.Product.ViewModels
{
    public class CategoryMenuViewModel : BaseViewModel
    {

        private List<Category> categories;
        public List<Category> Categories
        {
            get { return categories; }
            set { SetProperty(ref categories, value); }
        }

        private bool isVisible;
        public bool IsVisible
        {
            get { return isVisible; }
            set { SetProperty(ref isVisible, value); }
        }

        public System.Windows.Input.ICommand RefreshCommand
        {
            // A new Command is built on each read of the property, and each one runs
            // LoadCategories with useCache false and isFull false.
            get => new Xamarin.Forms.Command(() => LoadCategories(false, false));
        }




        public CategoryMenuViewModel()
        {

        }

        /// <summary>
        /// As async void it can't be awaited, so exceptions are caught inside and results arrive
        /// only through property change notifications.
        /// </summary>
        internal async void LoadCategories(bool useCache, bool isFull = false)
        {
            // Cleared before the busy check, so a call that returns early because another load is
            // running still resets the error flag.
            IsError = false;

            if (IsBusy) return;
            IsBusy = true;

            try
            {
                var result = await Services.API.ProductService.GetCategoryMenu(true, useCache);
                if (result == null)
                {
                    IsError = true;
                    return;
                }

                if (result.Status)
                {
                    var cats = result.Data;

                    // With 10 categories and isFull false, the first 7 are kept and an eighth
                    // entry with Id -99 is appended. With 7 or fewer categories, or with isFull
                    // true, the list is used as returned, and a null Data skips this branch.
                    if (result.Data?.Count > 7 && !isFull)
                    {
                        cats = result.Data.Take(7).ToList();
                        // The extra entry is built locally rather than taken from the response,
                        // and its label follows the current app language.
                        cats.Add(new Category()
                        {
                            Id = -99,
                            Name = (int)AppPreferences.GetLanguage() == (int)AppLanguage.ID ? "Semua" : "More",
                            Icon = "ic_more",
                            Color = "#FF0041",
                        });
                    }

                    Categories = cats;

                    // Visibility follows the untrimmed Data, so an empty or null list hides the
                    // menu.
                    IsVisible = result.Data?.Any() ?? false;
                }
                else
                {
                    IsError = true;
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(LoadCategories));
                IsError = true;
            }
            finally
            {
                // Runs on every path, including the early return after a null result, so the busy
                // guard is always released.
                IsBusy = false;
            }
        }






    }
}
