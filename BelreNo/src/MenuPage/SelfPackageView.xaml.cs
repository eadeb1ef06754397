/*
 * Lets the user build a custom package from data, SMS and voice sliders, and shows each part's
 * price and the total. UpdateUI sets slider ranges from the Configs limits for the current renewal
 * period, snaps each nonzero slider to a multiple of its increment, and asks LoadPrice for the
 * price of that amount. LoadPrice answers from the PriceMapping cache when the amount falls within
 * a cached entry's bounds; otherwise it queries AccountService and replaces the cached entry.
 * Per-part prices land in two five-slot arrays, which UpdateTotal sums into the displayed totals.
 * Configs must be filled before UpdateUI runs, since a missing key reads as zero.
 */
using BelreNo.Helpers;
using BelreNo.Models;
using BelreNo.Popups;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.MenuPage
{
    public partial class SelfPackageView : ContentPage
    {
        /// <summary>
        /// These are the parts of the keys: TYPE, period and MAX or INCR form Configs keys, while
        /// ON or OFF becomes the ONNET or OFFNET suffix of a price type.
        /// </summary>
        const string VOICE = "VOICE", SMS = "SMS", DATA = "DATA", ON = "ON", OFF = "OFF", MAX = "MAX", INCR = "INCR";

        /// <summary>
        /// Numbering starts at 1, and that number goes into price cache keys and the price request,
        /// while the upper-case name goes into Configs keys.
        /// </summary>
        enum RenewalType { Daily = 1, Weekly, Monthly }

        RenewalType CurrentRenewalType = RenewalType.Daily;
        /// <summary>
        /// The limits of the self-package configuration (GetSelfPackageConfig), keyed TYPE_PERIOD_KIND.
        /// </summary>
        List<KeyValuePair<string, double>> Configs = new List<KeyValuePair<string, double>>();
        /// <summary>
        /// Price cache with at most one entry per TYPE_period key, such as VOICE_ONNET_1; LoadPrice
        /// replaces an entry when an amount falls outside its MinAmount..MaxAmount range.
        /// </summary>
        List<KeyValuePair<string, SelfPackagePriceMap>> PriceMapping = new List<KeyValuePair<string, SelfPackagePriceMap>>();
        /// <summary>
        /// Price per part: 0 data, 1 SMS on-net, 2 SMS off-net, 3 voice on-net, 4 voice off-net.
        /// </summary>
        double[] ProductTotalPriceMapping = new double[5], ProductTotalNormalPriceMapping = new double[5];
        /// <summary>
        /// Set as a side effect of UpdateTotal to the sum of ProductTotalPriceMapping.
        /// </summary>
        double TotalPrice;

        KeyValuePair<string, double> GetMappingByFormat(string type, string renewalType, string kind)
        {
            // When no key matches, FirstOrDefault yields a default pair, so callers read 0 as the
            // limit or increment.
            return Configs.FirstOrDefault(c => c.Key == string.Format("{0}_{1}_{2}", type, renewalType, kind));
        }

        async Task UpdateUI()
        {
            // For example, RenewalType.Weekly gives "WEEKLY", which forms keys such as
            // VOICE_WEEKLY_MAX.
            var Type = CurrentRenewalType.ToString().ToUpper();

            VoiceOnNetSlider.Maximum = VoiceOffNetSlider.Maximum = GetMappingByFormat(VOICE, Type, MAX).Value;
            // Voice and SMS sliders are reset to one increment on every call, while the data
            // slider keeps its current value.
            VoiceOnNetSlider.Value = VoiceOffNetSlider.Value = GetMappingByFormat(VOICE, Type, INCR).Value;

            SMSOnNetSlider.Maximum = SMSOffNetSlider.Maximum = GetMappingByFormat(SMS, Type, MAX).Value;
            SMSOnNetSlider.Value = SMSOffNetSlider.Value = GetMappingByFormat(SMS, Type, INCR).Value;

            DataSlider.Maximum = GetMappingByFormat(DATA, Type, MAX).Value;

            // Data is priced only when its slider is nonzero; a zero slider leaves slot 0 of both
            // arrays as it was.
            if (!DataSlider.Value.Equals(0D))
            {
                var DataMax = GetMappingByFormat(DATA, Type, INCR).Value;
                // Math.Round uses banker's rounding by default: a value of 12.5 with an increment
                // of 5 gives 2.5, which rounds to 2, so the slider snaps to 10; a value of 7 gives
                // 1.4, so it snaps to 5.
                var currentPosition = Math.Round(DataSlider.Value / DataMax);
                var Data = DataMax * currentPosition;
                // When the value already sits on a multiple, it is dropped to 0 first, so the next
                // assignment is still a change of value rather than a reassignment of the same
                // value.
                if (DataSlider.Value.Equals(Data))
                    DataSlider.Value = 0D;

                DataSlider.Value = Data;
                if (!DataSlider.Value.Equals(0D))
                {
                    await APIHelper.Execute(new Func<Task>(async () =>
                    {
                        // This local PriceMapping is the returned price map and hides the cache
                        // field of the same name.
                        var PriceMapping = await LoadPrice(DATA, DataSlider.Value);
                        if (PriceMapping != null)
                        {
                            // The data price is used as returned, not multiplied by the amount,
                            // while the normal price below is scaled by the number of increments.
                            DataTotalPrice.Text = StringHelpers.ToVietnamCurrency(PriceMapping.Price).Replace(",", ",");

                            // Parentheses are added only when the formatted text has none yet.
                            if (DataTotalPrice.Text.Contains("("))
                                DataTotalPrice.Text = string.Format("{0}", DataTotalPrice.Text);
                            else
                                DataTotalPrice.Text = string.Format("( {0} )", DataTotalPrice.Text);

                            ProductTotalPriceMapping[0] = PriceMapping.Price;
                            ProductTotalNormalPriceMapping[0] = PriceMapping.NormalPrice * currentPosition;
                        }
                    }));
                }
            }

            if (!VoiceOnNetSlider.Value.Equals(0D))
            {
                var Multiple = GetMappingByFormat(VOICE, Type, INCR).Value;
                var currentPosition = Math.Round(VoiceOnNetSlider.Value / Multiple);
                var oldValue = VoiceOnNetSlider.Value;
                var Value = Multiple * currentPosition;
                if (oldValue.Equals(Value))
                    VoiceOnNetSlider.Value = 0D;
                VoiceOnNetSlider.Value = Value;
                if (!VoiceOnNetSlider.Value.Equals(0D))
                {
                    await APIHelper.Execute(new Func<Task>(async () =>
                    {
                        // ON becomes the VOICE_ONNET price type inside LoadPrice.
                        var PriceMapping = await LoadPrice(VOICE, VoiceOnNetSlider.Value, ON);
                        if (PriceMapping != null)
                        {
                            // For voice and SMS, Price is a unit rate multiplied by the slider
                            // amount; for example, a rate of 200 for 30 units gives 6000, stored
                            // in slot 3.
                            var price = PriceMapping.Price * VoiceOnNetSlider.Value;
                            VoiceOnNetTotalPrice.Text = FormatPrice(StringHelpers.ToVietnamCurrency(price).Replace(",", ","));

                            ProductTotalPriceMapping[3] = price;
                            ProductTotalNormalPriceMapping[3] = PriceMapping.NormalPrice * VoiceOnNetSlider.Value;
                        }
                    }));
                }
            }

            // Off-net voice uses the same snapping and pricing as on-net voice, but with the
            // OFFNET type and slot 4.
            if (!VoiceOffNetSlider.Value.Equals(0D))
            {
                var Multiple = GetMappingByFormat(VOICE, Type, INCR).Value;
                var currentPosition = Math.Round(VoiceOffNetSlider.Value / Multiple);
                var oldValue = VoiceOffNetSlider.Value;
                var Value = Multiple * currentPosition;
                if (oldValue.Equals(Value))
                    VoiceOffNetSlider.Value = 0D;
                VoiceOffNetSlider.Value = Value;
                if (!VoiceOffNetSlider.Value.Equals(0D))
                {
                    await APIHelper.Execute(new Func<Task>(async () =>
                    {
                        var PriceMapping = await LoadPrice(VOICE, VoiceOffNetSlider.Value, OFF);
                        if (PriceMapping != null)
                        {
                            var price = PriceMapping.Price * VoiceOffNetSlider.Value;
                            VoiceOffNetTotalPrice.Text = FormatPrice(StringHelpers.ToVietnamCurrency(price).Replace(",", ","));

                            ProductTotalPriceMapping[4] = price;
                            ProductTotalNormalPriceMapping[4] = PriceMapping.NormalPrice * VoiceOffNetSlider.Value;
                        }
                    }));
                }
            }

            // SMS on-net uses slot 1 and SMS off-net uses slot 2, matching the order given for the
            // price arrays.
            if (!SMSOnNetSlider.Value.Equals(0D))
            {
                var Multiple = GetMappingByFormat(SMS, Type, INCR).Value;
                var currentPosition = Math.Round(SMSOnNetSlider.Value / Multiple);
                var oldValue = SMSOnNetSlider.Value;
                var Value = Multiple * currentPosition;
                if (oldValue.Equals(Value))
                    SMSOnNetSlider.Value = 0D;

                SMSOnNetSlider.Value = Value;
                if (!SMSOnNetSlider.Value.Equals(0D))
                {
                    await APIHelper.Execute(new Func<Task>(async () =>
                    {
                        var PriceMapping = await LoadPrice(SMS, SMSOnNetSlider.Value, ON);
                        if (PriceMapping != null)
                        {
                            var price = PriceMapping.Price * SMSOnNetSlider.Value;
                            SMSOnNetTotalPrice.Text = FormatPrice(StringHelpers.ToVietnamCurrency(price).Replace(",", ","));

                            ProductTotalPriceMapping[1] = price;
                            ProductTotalNormalPriceMapping[1] = PriceMapping.NormalPrice * SMSOnNetSlider.Value;
                        }
                    }));
                }
            }

            if (!SMSOffNetSlider.Value.Equals(0D))
            {
                var Multiple = GetMappingByFormat(SMS, Type, INCR).Value;
                var currentPosition = Math.Round(SMSOffNetSlider.Value / Multiple);
                var oldValue = SMSOffNetSlider.Value;
                var Value = Multiple * currentPosition;
                if (oldValue.Equals(Value))
                    SMSOffNetSlider.Value = 0D;
                SMSOffNetSlider.Value = Value;
                if (!SMSOffNetSlider.Value.Equals(0D))
                {
                    await APIHelper.Execute(new Func<Task>(async () =>
                    {
                        var PriceMapping = await LoadPrice(SMS, SMSOffNetSlider.Value, OFF);
                        if (PriceMapping != null)
                        {
                            var price = PriceMapping.Price * SMSOffNetSlider.Value;
                            SMSOffNetTotalPrice.Text = FormatPrice(StringHelpers.ToVietnamCurrency(price));

                            ProductTotalPriceMapping[2] = price;
                            ProductTotalNormalPriceMapping[2] = PriceMapping.NormalPrice * SMSOffNetSlider.Value;
                        }
                    }));
                }
            }

            // Runs after the awaited APIHelper.Execute calls above.
            UpdateTotal();
        }

        void UpdateTotal()
        {
            // The assignment inside the call stores the sum in TotalPrice before it is formatted;
            // dots in the formatted text are then replaced with commas.
            TotalPriceValue.Text = StringHelpers.ToVietnamCurrency(TotalPrice = ProductTotalPriceMapping.Sum()).Replace(".", ",");
            // The no-package figure sums the NormalPrice-based entries in the same way.
            TotalPriceNoPackageValue.Text = StringHelpers.ToVietnamCurrency(ProductTotalNormalPriceMapping.Sum()).Replace(".", ",");
        }

        async Task<SelfPackagePriceMap> LoadPrice(string type, double value, string postfix = null)
        {
            // With a postfix, type SMS and OFF becomes SMS_OFFNET; without one, a type such as
            // DATA stays unchanged.
            if (!StringHelpers.IsEmpty(postfix))
            {
                postfix += "NET";
                type = string.Format("{0}_{1}", type, postfix);
            }

            // The period's enum number completes the key, so SMS_OFFNET in the Monthly period
            // becomes SMS_OFFNET_3.
            var priceMappingKey = string.Format("{0}_{1}", type, (int)CurrentRenewalType);
            // SingleOrDefault requires at most one entry per key, which the removal before each
            // Add below maintains; a missing key gives a default pair with a null key and value.
            var currentPriceMapping = PriceMapping.SingleOrDefault(c => c.Key == priceMappingKey);
            // A cached map is reused only when value lies within its inclusive
            // MinAmount..MaxAmount bounds; for example, bounds of 1..50 serve 30 but not 60.
            if (!StringHelpers.IsEmpty(currentPriceMapping.Key) &&
                currentPriceMapping.Value != null &&
                currentPriceMapping.Value.MaxAmount >= value &&
                currentPriceMapping.Value.MinAmount <= value)
                return currentPriceMapping.Value;

            var response = await AccountService.GetSelfPackagePrice(type, (int)CurrentRenewalType, value);
            if (response != null)
            {
                // Only the first returned mapping is cached and returned, and it is null when the
                // list is empty.
                var priceMapping = response.PriceMappings.FirstOrDefault();
                // Removes the stale entry for this key, if there was one, so the new entry
                // replaces it rather than sitting beside it.
                if (!StringHelpers.IsEmpty(currentPriceMapping.Key) || currentPriceMapping.Value != null)
                    PriceMapping.Remove(currentPriceMapping);

                PriceMapping.Add(new KeyValuePair<string, SelfPackagePriceMap>(priceMappingKey, priceMapping));
                return priceMapping;
            }

            // A null response leaves the cache untouched, and callers then skip updating that
            // part's price.
            return null;
        }

        string FormatPrice(string price)
        {
            // Wraps the text as "( price )", with a space inside each parenthesis.
            return string.Format("( {0} )", price);
        }
    }
}
