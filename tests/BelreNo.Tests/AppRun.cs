using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelreNo.Tests
{
    // Runs the program as a person does (README, "Run"): the server stand-in and the launcher, each its own process,
    // the launcher with a fresh app data folder and --api pointed at the server. Lines go in on the launcher's stdin
    // (tap N | tap TEXT | type N TEXT | back | open URL | push JSON | widget | shake | network on|off); the screen and
    // the phone's [device] lines come back on its stdout, the server's [sms]/[mail] lines on the server's.
    public sealed class AppRun : IDisposable
    {
        static readonly string Root = FindRoot();
        static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;

        readonly Process server;
        readonly string api;
        Process app;
        readonly List<string> serverLines = new List<string>(), appLines = new List<string>();
        readonly string appData = Path.Combine(Path.GetTempPath(), "belreno-test-" + Guid.NewGuid().ToString("N"));
        readonly bool english;
        int mark;

        // The app starts as for a person who picked the language earlier: the settings file holds Constant.LanguageLocalKey
        // in Plugin.Settings' container with the language's value (Constant.EnglishVal "0", Constant.IndoVal "1" for Vietnamese).
        public AppRun(string language = "English")
        {
            english = language == "English";
            var port = FreePort();
            server = Start(Bin("Server"), "--urls http://127.0.0.1:" + port, serverLines, null);
            Until(() => Has(serverLines, 0, "[server] listening"), 30, () => "the server did not start");
            Directory.CreateDirectory(appData);
            File.WriteAllText(Path.Combine(appData, "settings.json"), "{ \"Plugin.Settings/LanguageLocalKey\": \"" + (english ? "0" : "1") + "\" }");
            api = "--api http://127.0.0.1:" + port + "/";
            app = Start(Bin("Launcher"), api, appLines, appData);
        }

        // What the app has printed since the last command (the screens it showed and its [device] lines).
        public string Output
        {
            get { lock (appLines) return string.Join("\n", appLines.Skip(mark)); }
        }

        // Sends one command line to the launcher; what it prints from then on is the Output.
        public AppRun Send(string line)
        {
            lock (appLines) mark = appLines.Count;
            app.StandardInput.WriteLine(line);
            app.StandardInput.Flush();
            return this;
        }

        public AppRun Tap(string textOrNumber) => Send("tap " + textOrNumber);

        // Types into the entry with that number on the screen.
        public AppRun Type(int number, string text) => Send("type " + number + " " + text);

        // Asks for the screen until a line holding the text appears; returns that screen.
        public string WaitFor(string text, int seconds = 30)
        {
            string screen = null;
            Until(() =>
            {
                Send("show");
                Thread.Sleep(200);
                screen = LastScreen();
                return screen != null && screen.Contains(text);
            }, seconds, () => "\"" + text + "\" did not appear; the screen shows:\n" + LastScreen());
            return screen;
        }

        // The number that the screen shows before the given text ("3. [entry] Phone number" -> 3).
        public int NumberOf(string text)
        {
            var line = LastScreen().Split('\n').FirstOrDefault(l => l.Contains(text))
                ?? throw new Exception("\"" + text + "\" is not on the screen:\n" + LastScreen());
            return int.Parse(Regex.Match(line, @"^\s*(\d+)\.").Groups[1].Value);
        }

        // Waits for a line that the app printed since the last command (e.g. "[device] open").
        public string WaitForOutput(string text, int seconds = 30)
        {
            Until(() => Output.Contains(text), seconds, () => "\"" + text + "\" was not printed; the app printed:\n" + Output);
            return Output.Split('\n').Last(l => l.Contains(text));
        }

        // The last one-time password that the server sent to the number.
        public string Otp(string msisdn)
        {
            string otp = null;
            Until(() =>
            {
                lock (serverLines)
                    otp = serverLines.Where(l => l.StartsWith("[sms] to " + msisdn + ":"))
                        .Select(l => Regex.Match(l, @": (\d{4,8}) ").Groups[1].Value).LastOrDefault();
                return !string.IsNullOrEmpty(otp);
            }, 30, () => "no OTP was sent to " + msisdn);
            return otp;
        }

        // Asks for an OTP from the login page for the number; returns the screen that answers.
        public string RequestOtp(string msisdn)
        {
            WaitFor("[entry]", 60);
            Type(NumberOf("[entry]"), msisdn);
            Tap("ic_arrow_right_rounded");
            return WaitFor("[button]");
        }

        // Logs the subscriber in by OTP as a person does and returns the home page once it shows the subscriber's
        // number (with the balance). The welcome gift's dialog covers home a fraction of a second later, so the screen
        // is asked for often and every screen printed since the tap counts, not only the last one.
        public string Login(string msisdn)
        {
            RequestOtp(msisdn);
            Tap(english ? "OK" : "Đồng ý");
            return EnterOtp(msisdn, Otp(msisdn));
        }

        // Types the code on the login page, taps Login and returns home as Login does.
        public string EnterOtp(string msisdn, string otp)
        {
            var code = english ? "[entry] Enter the authentication code" : "[entry] Nhập mã xác thực";
            WaitFor(code);
            Type(NumberOf(code), otp);
            WaitFor(otp);
            // The button is disabled ("Login (disabled)") until the code request has finished.
            var login = english ? "Login" : "Đăng nhập";
            WaitFor("[button] " + login + "\n");
            int tapped;
            lock (appLines) tapped = appLines.Count;
            Tap(login);
            string home = null;
            Until(() =>
            {
                Send("show");
                Thread.Sleep(50);
                home = ScreensSince(tapped).LastOrDefault(s => s.Contains("ic_menu_navigation") && Regex.IsMatch(s, @"^\d+\. \[.*" + msisdn, RegexOptions.Multiline));
                return home != null;
            }, 60, () => "the home page did not show " + msisdn);
            return home;
        }

        // Logs in and closes what home opens over itself after the first login: the welcome gift and the shake picture.
        public void Home(string msisdn)
        {
            Login(msisdn);
            WaitFor("Cancel", 60);
            Tap("Cancel");
            WaitFor("ic_close_popup", 60);
            Tap("ic_close_popup");
            WaitFor("ic_menu_navigation");
        }

        // Opens the side menu and taps its item.
        public void Menu(string item)
        {
            Tap("ic_menu_navigation");
            WaitFor(item);
            Tap(item);
        }

        // Waits for a line that the server printed (e.g. "[care] ticket", "[sms] to <number>") and returns it.
        public string WaitForServer(string text, int seconds = 30)
        {
            Until(() => Has(serverLines, 0, text), seconds, () => "\"" + text + "\" was not printed by the server");
            lock (serverLines) return serverLines.Last(l => l.Contains(text));
        }

        // Closes the app and starts the launcher again on the same app data folder and server.
        public AppRun Restart()
        {
            Send("quit");
            if (!app.WaitForExit(30000))
                app.Kill(true);
            app.WaitForExit();
            app.Dispose();
            lock (appLines)
            {
                appLines.Clear();
                mark = 0;
            }
            app = Start(Bin("Launcher"), api, appLines, appData);
            return this;
        }

        string LastScreen()
        {
            lock (appLines)
            {
                var start = appLines.FindLastIndex(l => l.StartsWith("== "));
                return start < 0 ? null : string.Join("\n", appLines.Skip(start).TakeWhile((l, i) => i == 0 || !l.StartsWith("== ")));
            }
        }

        List<string> ScreensSince(int from)
        {
            var screens = new List<string>();
            lock (appLines)
                foreach (var line in appLines.Skip(from))
                    if (line.StartsWith("== "))
                        screens.Add(line);
                    else if (screens.Count > 0)
                        screens[screens.Count - 1] += "\n" + line;
            return screens;
        }

        static bool Has(List<string> lines, int from, string text)
        {
            lock (lines) return lines.Skip(from).Any(l => l.Contains(text));
        }

        static void Until(Func<bool> done, int seconds, Func<string> failure)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.UtcNow > until)
                    throw new TimeoutException(failure());
                Thread.Sleep(100);
            }
        }

        static Process Start(string dll, string arguments, List<string> lines, string appData)
        {
            var info = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + arguments)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(dll),
            };
            if (appData != null)
                info.Environment["BELRENO_APPDATA"] = appData;
            var process = new Process { StartInfo = info };
            DataReceivedEventHandler add = (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            process.OutputDataReceived += add;
            process.ErrorDataReceived += add;
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        static string Bin(string project) => Path.Combine(Root, "stubs", project, "bin", Configuration, "net10.0", project + ".dll");

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "BelreNo.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            foreach (var process in new[] { app, server })
            {
                try { if (!process.HasExited) process.Kill(true); } catch (InvalidOperationException) { }
                process.Dispose();
            }
            try { Directory.Delete(appData, true); } catch (IOException) { }
        }
    }
}
