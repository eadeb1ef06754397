// Stands in for Xamarin.CommunityToolkit's XAML namespace and for its namespaces that the app imports
// without naming anything from them (one internal type keeps each namespace).
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Extensions")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Converters")]

namespace Xamarin.CommunityToolkit.Behaviors
{
    static class NamespaceKeeper { }
}

namespace Xamarin.CommunityToolkit.Markup
{
    static class NamespaceKeeper { }
}

namespace Xamarin.CommunityToolkit.UI.Views.Options
{
    static class NamespaceKeeper { }
}
