/*
 * Turns account package models into display objects. PackageInfoViewModel copies a PackageInfo's
 * fields and wraps each content entry in a DetailPackageInfoViewModel, flagging the last one.
 * GroupPackageViewModel holds a named set of packages, and only its Hide flag raises change
 * notifications. DetailPackageInfoViewModel reads through to its DetailPackageInfo and derives a
 * percentage, a bonus kind and an icon name from it.
 */
using BelreNo.Models.Account;
using BelreNo.Utils.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.Pages.Account.ViewModels
{
    public class PackageInfoViewModel : BaseViewModel
    {
        public string ProductId { get; set; }
        public string Name { get; set; }
        public bool IsStoppable { get; set; }
        public List<DetailPackageInfoViewModel> Content { get; set; }

        public ICommand UnsubscribeCommand { get; set; }

        public PackageInfoViewModel(PackageInfo package)
        {
            ProductId = package.ProductId;
            Name = package.Name;
            IsStoppable = package.IsStoppable;
            // An entry is flagged last when == matches it with the final element. A null Content
            // leaves this list null.
            Content = package.Content?.Select(x => new DetailPackageInfoViewModel(x, x == package.Content[package.Content.Count() - 1])).ToList();
        }
    }

    public class GroupPackageViewModel : BaseViewModel
    {
        private bool hide;

        public bool Hide { get => hide; set => SetProperty(ref hide, value); }
        public string Name { get; set; }
        public string TotalBonus { get; set; }
        public List<PackageInfoViewModel> Packages { get; set; }
        public List<DetailPackageInfoViewModel> Content { get; set; }

    }

    public class DetailPackageInfoViewModel
    {
        private readonly DetailPackageInfo data;

        public string Title { get => data.Title; }
        public string Remaining { get => data.Remaining; }
        /// <summary>
        /// Compares the raw strings. When they differ it appends the allocation, e.g. Allocated "5
        /// GB" gives " / 5 GB".
        /// </summary>
        public string FormattedAllocated { get => data.RemainingRaw == data.AllocatedRaw ? "" : " / " + data.Allocated; }
        public string DataValidity { get => data.Validity; }
        /// <summary>
        /// Comparison ignores case through ToLower. A null Remaining throws here.
        /// </summary>
        public bool IsUnlimited { get => data.Remaining.ToLower().Equals("unlimited"); }
        public bool IsLastItem { get; set; }
        public double RemainingValue
        {
            get
            {
                // Text that fails to parse becomes 0. Raw "2" of "5" gives 40. Allocated 0 yields
                // NaN or Infinity, which are reported as 0.
                _ = double.TryParse(data.RemainingRaw, out double remaining);
                _ = double.TryParse(data.AllocatedRaw, out double allocated);
                double value = remaining / allocated * 100;
                return double.IsNaN(value) || double.IsInfinity(value) ? 0 : value;
            }
        }

        public string PackageType
        {
            get
            {
                 // Anything other than exactly "VOICE" or "SMS", including null, is reported as
                 // "DATA".
                 return data.BonusType == "VOICE" ? "VOICE" : data.BonusType == "SMS" ? "SMS" : "DATA";
            }
        }
        public string Icon
        {
            get
            {
                switch (PackageType)
                {
                    case "VOICE": return "ic_telephone";
                    case "SMS": return "ic_message";
                    default: return "ic_internet";
                }
            }
        }

        public DetailPackageInfoViewModel(DetailPackageInfo data, bool isLast = false)
        {
            this.data = data;
            IsLastItem = isLast;
        }
    }
}
