/*
 * Extends the Forms WebView with three bindable Command slots, for navigation starting, navigation
 * finished and rendering finished, that a page can bind to. The class only stores and returns
 * them. Each defaults to a Command whose body does nothing, so any reader can execute one without
 * checking for null.
 */
using Xamarin.Forms;

namespace BelreNo.Controls
{
	public class CustomWebView : WebView
    {
        #region BindableProperty
        /// <summary>
        /// The default Command is built once when the property is created, so every instance
        /// without its own binding shares that same no-op object.
        /// </summary>
        public static readonly BindableProperty OnNavigatingCommandProperty =
            BindableProperty.Create(propertyName: "OnNavigatingCommand", returnType: typeof(Command), declaringType: typeof(CustomWebView), defaultValue: new Command((o) =>
            { }));

        public static readonly BindableProperty OnAfterNavigatingCommandProperty =
            BindableProperty.Create(propertyName: "OnAfterNavigatingCommand", returnType: typeof(Command), declaringType: typeof(CustomWebView), defaultValue: new Command((o) =>
            { }));


        public static readonly BindableProperty RenderFinishedActionProperty =
            BindableProperty.Create(propertyName: "RenderFinishedAction", returnType: typeof(Command), declaringType: typeof(CustomWebView), defaultValue: new Command((o) =>
            { }));
        #endregion

        #region Property
        public Command OnNavigatingCommand
        {
            get { return (Command)GetValue(OnNavigatingCommandProperty); }
            set { SetValue(OnNavigatingCommandProperty, value); }
        }

        public Command OnAfterNavigatingCommand
        {
            get { return (Command)GetValue(OnAfterNavigatingCommandProperty); }
            set { SetValue(OnAfterNavigatingCommandProperty, value); }
        }
        /// <summary>
        /// Typed as Command like the other two, even though its name says Action.
        /// </summary>
        public Command RenderFinishedAction
        {
            get { return (Command)GetValue(RenderFinishedActionProperty); }
            set { SetValue(RenderFinishedActionProperty, value); }
        }
        #endregion
    }
}
