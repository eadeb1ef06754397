/*
 * {local:Translate Key}: the text of a TextResources key in the current language.
 * XAML and the IMarkupExtension<BindingBase> callers get a binding to LocalizationResourceManager.Current,
 * so the text follows a change of language; the callers that cast ProvideValue(null) to string get the text.
 */
using System;
using BelreNo.Localization;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        public string Text { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding($"[{Text}]", BindingMode.OneWay, source: LocalizationResourceManager.Current);
        }

        /// <summary>
        /// A bindable target gets the binding; code (no service provider) and plain properties get the text.
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            var target = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            if (target?.TargetProperty is BindableProperty)
                return ProvideValue(serviceProvider);
            return TextResources.ResourceManager.GetString(Text, TextResources.Culture);
        }
    }
}
