/*
 * Builds the profile screen entirely in code as a scrolling stack. The stack holds a name row, an
 * email row with its label hidden, a password block and a social-media section; the last two start
 * hidden. Every binding resolves against the view's BindingContext, which the code-behind treats
 * as a ProfileViewModel. Edit buttons run the bound EditCommand with a string naming the field,
 * and social rows run ConnectSocialCommand with the network name. Clicking the verify button
 * reveals the password and social sections and asks the view-model to show the keyboard for the
 * password entry.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Controls;
using BelreNo.ViewModels;
using BelreNo.Pages.BasePages;
using BelreNo.Services;
using BelreNo.Utils.Converters;
using ImageButton = BelreNo.Controls.ImageButton;

namespace BelreNo.Pages.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProfileView : BaseView
	{
		/// <summary>
		/// These fields are assigned only inside InitializeComponent, so they are null until the
		/// constructor has run; Verify_Tapped depends on that.
		/// </summary>
		ImageButton editEmailBtn;
		BaseButton verifyLabel;
		StackLayout passwordLayout;
		BaseEntry passwordEntry;
		StackLayout socialMediaLayout;

		public ProfileView()
		{
			// Calls the hand-written builder below, which creates every element and the fields
			// above. The two-argument constructor chains here, so both constructors produce the
			// same tree.
			InitializeComponent ();
		}

		// The profile page's own tab: the view is the same whichever tab the page was opened on.
		public ProfileView(Page currentPage, BelreNo.Pages.MenuPage.RedirectTo viewSelected) : this()
		{
		}

		// The profile popups call these once they have saved: the view waits while the page's view-model reads the
		// profile again and builds its tabs anew.
		internal void StartLoading(string message) => IsEnabled = false;

		/// <summary>
		/// Each read returns a new delegate that looks up BindingContext when it is invoked, not
		/// when it is read. If the context is not a ProfileViewModel at that moment, the call does
		/// nothing.
		/// </summary>
		internal Action ReloadAction => () => (BindingContext as ProfileViewModel)?.InitProfile();
		/// <summary>
		/// Precondition: BindingContext must be a ProfileViewModel, because the result of the cast
		/// is used without a check. The handler swaps the verify button for the password block and
		/// the social section, then passes the password entry to the keyboard command.
		/// </summary>
		void Verify_Tapped (object sender, EventArgs args) {
			passwordLayout.IsVisible = true;
			verifyLabel.IsVisible = false;
			socialMediaLayout.IsVisible = true;
			var vm = BindingContext as ProfileViewModel;
			vm.ShowKeyboardHandlerCommand.Execute (passwordEntry);
		}

		/// <summary>
		/// Creates a TranslateExtension for the key and calls ProvideValue with no service
		/// provider, then casts the result to string.
		/// </summary>
		static string Translate (string key)
		{
			return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue (null);
		}

		/// <summary>
		/// Platforms other than Android and iOS get default(Thickness), which is all zeros. For
		/// example, the name grid gets (0,-10,0,0) on Android, pulling it 10 units up under its
		/// label, and 0 on iOS.
		/// </summary>
		static Thickness OnPlatformThickness (Thickness android, Thickness iOS)
		{
			if (Device.RuntimePlatform == Device.Android)
				return android;
			if (Device.RuntimePlatform == Device.iOS)
				return iOS;
			return default (Thickness);
		}

		void InitializeComponent ()
		{
			// Each converter is built once and shared by every binding below; it is also
			// registered in Resources.
			var textSocialConvert = new StringLoginSocialConverter ();
			var booleanSocialConvert = new BooleanLoginSocialConverter ();

			// The styles are assigned directly to elements further down. Adding them to Resources
			// only makes them findable by key, so any lookup must use these exact keys, including
			// "LineSytle".
			var labelEntryStyle = new Style (typeof (Label));
			labelEntryStyle.Setters.Add (new Setter { Property = Label.FontSizeProperty, Value = 14d });
			labelEntryStyle.Setters.Add (new Setter { Property = Label.TextColorProperty, Value = Color.FromHex ("#00A09E") });
			labelEntryStyle.Setters.Add (new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

			var entryStyle = new Style (typeof (Entry));
			entryStyle.Setters.Add (new Setter { Property = Entry.TextColorProperty, Value = Color.FromHex ("#5A595C") });
			entryStyle.Setters.Add (new Setter { Property = Entry.FontSizeProperty, Value = 16d });

			var lineStyle = new Style (typeof (BoxView));
			lineStyle.Setters.Add (new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d });
			lineStyle.Setters.Add (new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex ("#8B8D8F") });
			// Negative left and right margins of 10 stretch each divider 10 units past the 25-unit
			// side padding. On Android the line is also pulled 5 units toward the row above it.
			lineStyle.Setters.Add (new Setter { Property = View.MarginProperty, Value = OnPlatformThickness (new Thickness (-10, -5, -10, 0), new Thickness (-10, 0)) });

			var labelTitleStyle = new Style (typeof (Label));
			labelTitleStyle.Setters.Add (new Setter { Property = Label.FontSizeProperty, Value = 18d });
			labelTitleStyle.Setters.Add (new Setter { Property = View.MarginProperty, Value = new Thickness (-10, 0) });
			labelTitleStyle.Setters.Add (new Setter { Property = Label.TextColorProperty, Value = Color.FromHex ("#00A09E") });
			labelTitleStyle.Setters.Add (new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
			labelTitleStyle.Setters.Add (new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

			var resources = new ResourceDictionary ();
			resources.Add ("TextSocialConvert", textSocialConvert);
			resources.Add ("BooleanSocialConvert", booleanSocialConvert);
			resources.Add ("LabelEntryStyle", labelEntryStyle);
			resources.Add ("EntryStyle", entryStyle);
			resources.Add ("LineSytle", lineStyle);
			resources.Add ("LabelTitleStyle", labelTitleStyle);

			BackgroundColor = Color.White;
			// The resources are assigned before any child is created. The styles are also set
			// directly, so elements do not depend on this order.
			Resources = resources;

			var mainLayout = new StackLayout {
				Spacing = 15,
				Padding = new Thickness (0, 10)
			};

			var profileLayout = new StackLayout {
				Padding = new Thickness (25, 5)
			};

			// Name
			profileLayout.Children.Add (new Label {
				Text = Translate ("Name"),
				Style = labelEntryStyle
			});

			// Column 0 is star-sized and holds the entry; column 1 is auto-sized and holds the
			// edit button.
			var nameGrid = new Grid {
				Margin = OnPlatformThickness (new Thickness (0, -10, 0, 0), new Thickness (0))
			};
			nameGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			nameGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

			var nameEntry = new BaseEntry ();
			Grid.SetColumn (nameEntry, 0);
			nameEntry.SetBinding (Entry.TextProperty, new Binding ("Name"));
			// Disabled entries are display-only; changes go through EditCommand instead of typing.
			nameEntry.IsEnabled = false;
			nameEntry.Placeholder = Translate ("PleaseInputYourName");
			nameEntry.ShowBorder = false;
			nameEntry.Style = entryStyle;
			nameGrid.Children.Add (nameEntry);

			// Added after the entry in the same cell, so it lies on top and takes touches aimed at
			// the entry. Unlike the email cover, it has no tap handler.
			var nameCover = new StackLayout { BackgroundColor = Color.Transparent };
			Grid.SetColumn (nameCover, 0);
			nameGrid.Children.Add (nameCover);

			var editNameBtn = new ImageButton ();
			Grid.SetColumn (editNameBtn, 1);
			editNameBtn.IsVisible = false;
			editNameBtn.SetValue (Image.SourceProperty, ImageSource.FromFile ("ic_entry_edit"));
			editNameBtn.SetBinding (ImageButton.CommandProperty, new Binding ("EditCommand"));
			// The command receives exactly "Nama", not the "Name" label key, so a handler must
			// match that string. The button itself starts hidden.
			editNameBtn.SetValue (ImageButton.CommandParameterProperty, "Nama");
			editNameBtn.HeightRequest = 25;
			editNameBtn.WidthRequest = 25;
			editNameBtn.HorizontalOptions = LayoutOptions.EndAndExpand;
			nameGrid.Children.Add (editNameBtn);

			profileLayout.Children.Add (nameGrid);
			profileLayout.Children.Add (new BoxView { Style = lineStyle });

			// Email
			profileLayout.Children.Add (new Label {
				Text = Translate ("Email"),
				IsVisible = false,
				Style = labelEntryStyle
			});

			// The email grid and its divider start hidden, and the label above is hidden as well.
			var emailGrid = new Grid {
				IsVisible = false,
				Margin = OnPlatformThickness (new Thickness (0, -10, 0, 0), new Thickness (0))
			};
			emailGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			emailGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

			var emailEntry = new BaseEntry ();
			Grid.SetRow (emailEntry, 0);
			Grid.SetColumn (emailEntry, 0);
			// The email Id passes through the text converter with parameter "Email"; the shown
			// text is whatever the converter returns.
			emailEntry.SetBinding (Entry.TextProperty, new Binding ("EmailAndSocial.Email.Id", converter: textSocialConvert, converterParameter: "Email"));
			emailEntry.IsEnabled = false;
			emailEntry.Placeholder = Translate ("RegisterYourEmailAddress");
			emailEntry.ShowBorder = false;
			emailEntry.Style = entryStyle;
			emailGrid.Children.Add (emailEntry);

			var emailCover = new StackLayout { BackgroundColor = Color.Transparent };
			Grid.SetRow (emailCover, 0);
			Grid.SetColumn (emailCover, 0);
			// Tapping anywhere over the disabled email entry runs the same EditCommand with
			// "Email" as the edit button does.
			var emailTap = new TapGestureRecognizer ();
			emailTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("EditCommand"));
			emailTap.CommandParameter = "Email";
			emailCover.GestureRecognizers.Add (emailTap);
			emailGrid.Children.Add (emailCover);

			editEmailBtn = new ImageButton ();
			Grid.SetRow (editEmailBtn, 0);
			Grid.SetColumn (editEmailBtn, 1);
			// The icon comes from the email Status, mapped to an image by the boolean converter
			// with parameter "Email".
			editEmailBtn.SetBinding (Image.SourceProperty, new Binding ("EmailAndSocial.Email.Status", converter: booleanSocialConvert, converterParameter: "Email"));
			editEmailBtn.SetBinding (ImageButton.CommandProperty, new Binding ("EditCommand"));
			editEmailBtn.SetValue (ImageButton.CommandParameterProperty, "Email");
			editEmailBtn.HeightRequest = 25;
			editEmailBtn.WidthRequest = 25;
			editEmailBtn.HorizontalOptions = LayoutOptions.EndAndExpand;
			emailGrid.Children.Add (editEmailBtn);

			// Shares row 0, column 1 with editEmailBtn. It starts hidden; once clicked,
			// Verify_Tapped hides it again.
			verifyLabel = new BaseButton ();
			Grid.SetRow (verifyLabel, 0);
			Grid.SetColumn (verifyLabel, 1);
			verifyLabel.Text = Translate ("PleaseVerify");
			verifyLabel.TextColor = Color.FromHex ("#EA008A");
			verifyLabel.FontSize = 14;
			verifyLabel.BackgroundColor = Color.Transparent;
			verifyLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
			verifyLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
			verifyLabel.IsVisible = false;
			verifyLabel.Clicked += Verify_Tapped;
			emailGrid.Children.Add (verifyLabel);

			profileLayout.Children.Add (emailGrid);
			profileLayout.Children.Add (new BoxView { Style = lineStyle, IsVisible = false });

			// Password
			passwordLayout = new StackLayout { IsVisible = false };
			passwordLayout.Children.Add (new Label {
				Text = Translate ("Password"),
				Style = labelEntryStyle
			});

			var passwordGrid = new Grid ();
			passwordGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			passwordGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

			// Has no binding, so its text is never set here; it only serves as the target passed
			// to ShowKeyboardHandlerCommand.
			passwordEntry = new BaseEntry ();
			Grid.SetColumn (passwordEntry, 0);
			passwordEntry.IsEnabled = false;
			passwordEntry.Placeholder = Translate ("SetPassword");
			passwordEntry.IsPassword = true;
			passwordEntry.ShowBorder = false;
			passwordEntry.Style = entryStyle;
			passwordGrid.Children.Add (passwordEntry);

			var editPasswordBtn = new ImageButton ();
			Grid.SetColumn (editPasswordBtn, 1);
			// Binds the same email Status as the email button, but with parameter "Password", so
			// the converter can choose another image for the same status.
			editPasswordBtn.SetBinding (Image.SourceProperty, new Binding ("EmailAndSocial.Email.Status", converter: booleanSocialConvert, converterParameter: "Password"));
			editPasswordBtn.SetBinding (ImageButton.CommandProperty, new Binding ("EditCommand"));
			editPasswordBtn.SetValue (ImageButton.CommandParameterProperty, "Password");
			editPasswordBtn.HeightRequest = 25;
			editPasswordBtn.WidthRequest = 25;
			editPasswordBtn.HorizontalOptions = LayoutOptions.EndAndExpand;
			passwordGrid.Children.Add (editPasswordBtn);

			passwordLayout.Children.Add (passwordGrid);
			passwordLayout.Children.Add (new BoxView { Style = lineStyle });
			profileLayout.Children.Add (passwordLayout);

			mainLayout.Children.Add (profileLayout);

			// Social media accounts
			socialMediaLayout = new StackLayout {
				Padding = new Thickness (25, 5),
				Spacing = 15,
				IsVisible = false
			};
			socialMediaLayout.Children.Add (new Label {
				Text = Translate ("SocialMediaAccounts"),
				Style = labelTitleStyle
			});
			socialMediaLayout.Children.Add (new BoxView { Style = lineStyle });

			// Each row binds under its own path (EmailAndSocial.Facebook, EmailAndSocial.Google),
			// and the shared command gets "Facebook" or "Google". The Google row shows the title
			// "Google+".
			socialMediaLayout.Children.Add (CreateSocialRow ("Facebook", "EmailAndSocial.Facebook", "Facebook", labelEntryStyle, textSocialConvert, booleanSocialConvert));
			socialMediaLayout.Children.Add (new BoxView { Style = lineStyle });
			socialMediaLayout.Children.Add (CreateSocialRow ("Google+", "EmailAndSocial.Google", "Google", labelEntryStyle, textSocialConvert, booleanSocialConvert));

			mainLayout.Children.Add (socialMediaLayout);

			// The whole stack scrolls, so the revealed password and social sections stay reachable
			// on short screens.
			var scrollView = new ScrollView { Content = mainLayout };
			Content = scrollView;
		}

		/// <summary>
		/// The first two columns split what remains after the fixed 25-unit icon column in a 4:6
		/// ratio. For example, a 325-wide row leaves 300, giving 120 for the title and 180 for the
		/// name.
		/// </summary>
		static Grid CreateSocialRow (string title, string bindingPath, string commandParameter, Style labelEntryStyle, IValueConverter textSocialConvert, IValueConverter booleanSocialConvert)
		{
			var grid = new Grid ();
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (4, GridUnitType.Star) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (6, GridUnitType.Star) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (25) });

			var titleLabel = new Label { Text = title };
			Grid.SetColumn (titleLabel, 0);
			titleLabel.Style = labelEntryStyle;
			grid.Children.Add (titleLabel);

			var nameLabel = new Label ();
			Grid.SetColumn (nameLabel, 1);
			// The name passes through the text converter with parameter "Social". Long names are
			// cut at the end instead of wrapping.
			nameLabel.SetBinding (Label.TextProperty, new Binding (bindingPath + ".Name", converter: textSocialConvert, converterParameter: "Social"));
			// A locally set TextColor outranks a style setter, so the name stays grey even though
			// the style is applied on the next line.
			nameLabel.TextColor = Color.FromHex ("#5A595C");
			nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
			nameLabel.Style = labelEntryStyle;
			grid.Children.Add (nameLabel);

			var connectBtn = new ImageButton ();
			Grid.SetColumn (connectBtn, 2);
			connectBtn.SetBinding (Image.SourceProperty, new Binding (bindingPath + ".Status", converter: booleanSocialConvert, converterParameter: "Social"));
			connectBtn.HeightRequest = 25;
			connectBtn.WidthRequest = 25;
			// The row has no binding context of its own, so this command and the bindings above
			// resolve against the view's BindingContext, which the row inherits once it is added
			// to the tree.
			connectBtn.SetBinding (ImageButton.CommandProperty, new Binding ("ConnectSocialCommand"));
			connectBtn.SetValue (ImageButton.CommandParameterProperty, commandParameter);
			grid.Children.Add (connectBtn);

			return grid;
		}
	}
}
