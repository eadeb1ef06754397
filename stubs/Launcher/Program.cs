// The host's part of the phone, the one example of it: writes the --api address into the app's API endpoint setting,
// starts the app the way the phone does (MainActivity made on the UI loop, then OnCreate, OnStart, OnResume) and
// hands stdin to the device stand-in, which prints the screen and takes tap/type/back/show/quit and the phone's events.
//   dotnet run --project stubs/Launcher -- --api http://127.0.0.1:5080/
using System;
using BelreNo.Droid;
using BelreNo.Utils;
using Phone;

static class Program
{
    static void Main(string[] args)
    {
        // The app's debug log (DebugHelper) goes to stderr.
        System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.TextWriterTraceListener(Console.Error));
        System.Diagnostics.Trace.AutoFlush = true;
        var api = Array.IndexOf(args, "--api");
        if (api >= 0 && api + 1 < args.Length)
            AppPreferences.SetApiEndpoint(args[api + 1]);
        using (var screen = Screen.Start(() => new MainActivity()))
            screen.Run(Console.In, Console.Out);
    }
}
