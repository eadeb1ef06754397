/*
 * Extends WebView with a bindable string Uri property whose default is null.
 */
using Xamarin.Forms;

namespace BelreNo
{
	public class LocalWebView : WebView
	{
	    public static readonly BindableProperty UriProperty = BindableProperty.Create(
	        propertyName: "Uri",
	        returnType: typeof(string),
	        declaringType: typeof(LocalWebView),
	        defaultValue: default(string));

	    /// <summary>
	    /// Reads and writes through UriProperty, so bindings and change notifications see every
	    /// set.
	    /// </summary>
	    public string Uri
	    {
	        get { return (string)GetValue(UriProperty) ; }
	        set { SetValue(UriProperty, value); }
	    }
	}
}
