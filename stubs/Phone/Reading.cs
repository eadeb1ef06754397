// Part of the device stand-in: reading a page as a person sees it, one numbered line per visible thing ("[label] text",
// "[button] text", "[entry] placeholder: text", "[image] source", "[item] …" for a list item, "[tap] …" for a tappable
// view, "[tab] title" for a tab of the tabbed page around it), each with what a tap on it does. Inside an item or a
// tappable view only what takes its own touch gets a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Phone
{
    public sealed partial class Screen
    {
        // The views made for the items of a CollectionView or CarouselView, by item, as their renderer keeps them.
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();

        // The page each WebView has loaded: its URL and its text (or why it did not load).
        static readonly ConditionalWeakTable<WebView, string[]> webPages = new ConditionalWeakTable<WebView, string[]>();
        static readonly HttpClient browser = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        class Item
        {
            public string Text;
            public Element Element;
            public Action Tap;
        }

        static List<Item> Read(Page top)
        {
            var items = new List<Item>();
            if (top == null)
                return items;
            Visit(top, items, false);
            if (top is PopupPage popup)
                items.Add(new Item { Text = "[background]", Element = popup, Tap = popup.SendBackgroundClick });
            var tabs = top.Parent as TabbedPage ?? top.Parent?.Parent as TabbedPage;
            if (tabs != null)
                foreach (var tab in tabs.Children.ToList())
                    items.Add(new Item { Text = "[tab] " + (string.IsNullOrEmpty(tab.Title) ? SourceName(tab.IconImageSource) : tab.Title), Element = tab, Tap = () => ShowTab(tabs, tab) });
            return items;
        }

        // The tab bar under a tabbed page: a tap shows that tab's page, which disappears the page shown before and
        // appears the new one. Where the app's renderer drew its own bar, the tap goes to that bar.
        static void ShowTab(TabbedPage tabs, Page tab)
        {
            var shown = tabs.CurrentPage;
            var renderer = Xamarin.Forms.Platform.Android.Platform.GetRenderer(tabs)?.ViewGroup;
            var bar = Enumerable.Range(0, renderer?.ChildCount ?? 0).Select(i => renderer.GetChildAt(i)).OfType<BottomNavigationBar.BottomBar>().FirstOrDefault();
            if (bar != null)
                bar.SelectTabAtPosition(tabs.Children.IndexOf(tab), true);
            else
                tabs.CurrentPage = tab;
            if (tabs.CurrentPage == shown)
                return;
            shown?.SendDisappearing();
            tabs.CurrentPage.SendAppearing();
        }

        static void Visit(Element element, List<Item> items, bool inGroup)
        {
            if (element is WebView webView)
                Load(webView);
            if (element == null || element is VisualElement visual && (!visual.IsVisible || visual.Opacity <= 0))
                return;
            if (element is View view && !(element is Button) && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                items.Add(new Item { Text = "[tap] " + Summary(view), Element = view, Tap = () => SendTaps(view) });
                VisitChildren(view, items, true);
                return;
            }
            var text = Describe(element);
            if (text != null && (!inGroup || !text.StartsWith("[label]") && !text.StartsWith("[image]") && !text.StartsWith("[busy]")))
                items.Add(new Item { Text = text, Element = element, Tap = TapOf(element) });
            VisitChildren(element, items, inGroup);
        }

        static void VisitChildren(Element element, List<Item> items, bool inGroup)
        {
            switch (element)
            {
                case ListView list:
                    Visit(list.HeaderElement, items, inGroup);
                    var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    for (int i = 0; i < cells.Count; i++)
                    {
                        var cell = cells[i];
                        var index = i;
                        var cellView = (cell as ViewCell)?.View;
                        if (cellView != null && !cellView.IsVisible)
                            continue;
                        items.Add(new Item
                        {
                            Text = "[item] " + (cellView != null ? Summary(cellView) : (cell as TextCell)?.Text + " " + (cell as TextCell)?.Detail).Trim(),
                            Element = cell,
                            Tap = () => { if (!SendTaps(cellView)) list.NotifyRowTapped(index, cell); },
                        });
                        if (cellView != null)
                            VisitChildren(cellView, items, true);
                    }
                    Visit(list.FooterElement, items, inGroup);
                    break;
                case CarouselView carousel:
                    var current = carousel.ItemsSource?.Cast<object>().ElementAtOrDefault(carousel.Position);
                    if (current != null)
                        Visit(ItemView(carousel, current), items, inGroup);
                    break;
                case SelectableItemsView collection:
                    var any = false;
                    foreach (var item in collection.ItemsSource ?? new object[0])
                    {
                        any = true;
                        var itemView = ItemView(collection, item);
                        items.Add(new Item { Text = "[item] " + Summary(itemView), Element = itemView, Tap = () => { if (!SendTaps(itemView)) Select(collection, item); } });
                        VisitChildren(itemView, items, true);
                    }
                    if (!any && collection.EmptyView is string empty)
                        items.Add(new Item { Text = "[label] " + empty, Element = collection });
                    else if (!any)
                        Visit(collection.EmptyView as View, items, inGroup);
                    break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren)
                        Visit(child, items, inGroup);
                    break;
            }
        }

        // A WebView loads its URL as a phone's does, once per URL, and tells the app that it is navigating and has navigated.
        static void Load(WebView view)
        {
            if (!(view.Source is UrlWebViewSource source) || webPages.TryGetValue(view, out var seen) && seen[0] == source.Url)
                return;
            webPages.Remove(view);
            webPages.Add(view, new[] { source.Url, "" });
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, source.Url);
            ((IWebViewController)view).SendNavigating(navigating);
            if (navigating.Cancel)
                return;
            var result = WebNavigationResult.Success;
            string text;
            try
            {
                text = StripTags(browser.GetStringAsync(source.Url).Result);
            }
            catch (Exception e)
            {
                text = "(not loaded: " + e.GetBaseException().Message + ")";
                result = WebNavigationResult.Failure;
            }
            webPages.Remove(view);
            webPages.Add(view, new[] { source.Url, text });
            ((IWebViewController)view).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, source.Url, result));
        }

        static View ItemView(ItemsView itemsView, object item)
        {
            var views = itemViews.GetOrCreateValue(itemsView);
            if (!views.TryGetValue(item, out var view))
            {
                var template = itemsView.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, itemsView) : itemsView.ItemTemplate;
                view = template?.CreateContent() as View ?? new Label { Text = item.ToString() };
                view.BindingContext = item;
                view.Parent = itemsView;
                views[item] = view;
            }
            return view;
        }

        static void Select(SelectableItemsView collection, object item)
        {
            if (collection.SelectionMode == SelectionMode.Single)
                collection.SelectedItem = item;
            else if (collection.SelectionMode == SelectionMode.Multiple && !collection.SelectedItems.Remove(item))
                collection.SelectedItems.Add(item);
        }

        // What a person reads on a view and what takes their touch, or null for what shows nothing of its own.
        static string Describe(Element element)
        {
            var enabled = element is VisualElement visual && !visual.IsEnabled ? " (disabled)" : "";
            switch (element)
            {
                case Label label:
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (label.TextType == TextType.Html)
                        text = StripTags(text);
                    return string.IsNullOrWhiteSpace(text) ? null : "[label] " + text.Trim();
                case Button button:
                    return "[button] " + (string.IsNullOrEmpty(button.Text) ? SourceName(button.ImageSource) : button.Text) + enabled;
                case ImageButton imageButton:
                    return "[button] " + SourceName(imageButton.Source) + enabled;
                case Entry entry:
                    return "[entry] " + Field(entry.Placeholder, entry.IsPassword ? new string('•', entry.Text?.Length ?? 0) : entry.Text) + enabled;
                case Editor editor:
                    return "[editor] " + Field(editor.Placeholder, editor.Text) + enabled;
                case SearchBar search:
                    return "[search] " + Field(search.Placeholder, search.Text) + enabled;
                case Switch toggle:
                    return "[switch] " + (toggle.IsToggled ? "on" : "off") + enabled;
                case CheckBox check:
                    return "[checkbox] " + (check.IsChecked ? "on" : "off") + enabled;
                case RadioButton radio:
                    return "[radio] " + radio.Content + " " + (radio.IsChecked ? "on" : "off") + enabled;
                case Picker picker:
                    return "[picker] " + Field(picker.Title, picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "") + enabled;
                case Stepper stepper:
                    return "[stepper] " + stepper.Value + enabled;
                case Slider slider:
                    return "[slider] " + slider.Value + enabled;
                case ActivityIndicator busy:
                    return busy.IsRunning ? "[busy]" : null;
                case WebView web:
                    return "[web] " + (web.Source is UrlWebViewSource url ? url.Url + " | " + webPages.GetOrCreateValue(web).LastOrDefault() : web.Source is HtmlWebViewSource html ? StripTags(html.Html) : "");
                default:
                    // Images, including the image views of the stand-ins: a view with an ImageSource "Source".
                    var source = element.GetType().GetProperties().FirstOrDefault(p => p.Name == "Source" && typeof(ImageSource).IsAssignableFrom(p.PropertyType))?.GetValue(element) as ImageSource;
                    return source == null ? null : "[image] " + SourceName(source);
            }
        }

        static string Field(string name, string value)
        {
            return (string.IsNullOrEmpty(name) ? "" : name + ": ") + value;
        }

        static string SourceName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case FontImageSource font: return font.Glyph;
                case null: return "";
                default: return source.GetType().Name;
            }
        }

        static string StripTags(string html)
        {
            var text = Regex.Replace(html ?? "", @"<br\s*/?>|</p>|</div>|</li>|</h\d>|</title>", "\n", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
            return string.Join(" ", text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
        }

        // The texts inside a list item or tappable view, joined; its images' names when it holds no text.
        static string Summary(View view)
        {
            var inside = new List<Item>();
            var own = Describe(view);
            if (own != null)
                inside.Add(new Item { Text = own });
            VisitChildren(view, inside, false);
            var texts = inside.Where(i => !i.Text.StartsWith("[image]") && !i.Text.StartsWith("[busy]")).ToList();
            return string.Join(" | ", (texts.Count > 0 ? texts : inside).Select(i => i.Text.Substring(i.Text.IndexOf(']') + 1).Trim()));
        }

        static Action TapOf(Element element)
        {
            var controller = (IElementController)element;
            switch (element)
            {
                case Button button:
                    return () => { if (button.IsEnabled) button.SendClicked(); };
                case ImageButton imageButton:
                    return () => { if (imageButton.IsEnabled) imageButton.SendClicked(); };
                case Switch toggle:
                    return () => controller.SetValueFromRenderer(Switch.IsToggledProperty, !toggle.IsToggled);
                case CheckBox check:
                    return () => controller.SetValueFromRenderer(CheckBox.IsCheckedProperty, !check.IsChecked);
                case RadioButton radio:
                    return () => controller.SetValueFromRenderer(RadioButton.IsCheckedProperty, true);
                case SearchBar search:
                    // A tap on a search field that holds text is the keyboard's search key.
                    return () => { if (string.IsNullOrEmpty(search.Text)) controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true); else ((ISearchBarController)search).OnSearchButtonPressed(); };
                case InputView input:
                    return () => controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                default:
                    return null;
            }
        }

        static bool SendTaps(View view)
        {
            var taps = view?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (taps == null || taps.Count == 0)
                return false;
            if (view.IsEnabled)
                foreach (var tap in taps)
                    tap.SendTapped(view);
            return true;
        }

        // Typing as a person does: the field gets the focus, takes the text (as long as it allows) and loses the focus.
        static void Enter(Element element, string text)
        {
            var controller = (IElementController)element;
            switch (element)
            {
                case InputView input:
                    controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                    controller.SetValueFromRenderer(InputView.TextProperty, text.Length > input.MaxLength ? text.Substring(0, input.MaxLength) : text);
                    controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    break;
                case Picker picker:
                    var index = picker.Items.IndexOf(text);
                    if (index < 0)
                        throw new ArgumentException("the picker holds no \"" + text + "\": " + string.Join(", ", picker.Items));
                    controller.SetValueFromRenderer(Picker.SelectedIndexProperty, index);
                    break;
                case Stepper stepper:
                    controller.SetValueFromRenderer(Stepper.ValueProperty, double.Parse(text, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case Slider slider:
                    controller.SetValueFromRenderer(Slider.ValueProperty, double.Parse(text, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                default:
                    throw new InvalidOperationException("nothing to type into there");
            }
        }
    }
}
