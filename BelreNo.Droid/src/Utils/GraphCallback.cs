/*
 * Adapts a GraphRequest callback to a C# event. OnCompleted wraps the response and raises
 * RequestCompleted, which starts with an empty handler so that raising it never meets null.
 */
using System;
using Java.Lang;
using Xamarin.Facebook;

namespace BelreNo.Droid.Utils
{
    public class GraphCallback : Java.Lang.Object, GraphRequest.ICallback
    {
        public void OnCompleted(GraphResponse reponse)
        {
            RequestCompleted(this, new GraphResponseEventArgs(reponse));
        }
        public event EventHandler<GraphResponseEventArgs> RequestCompleted = delegate { };
    }

    public class GraphResponseEventArgs
    {
        public GraphResponse Response { get; private set; }

        public GraphResponseEventArgs(GraphResponse response)
        {
            Response = response;
        }
    }
}
