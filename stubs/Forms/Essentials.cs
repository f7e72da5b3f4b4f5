// Stand-in for Xamarin.Essentials (the served 1.8.1 only throws outside a phone): the members the
// shared code calls. Preferences persist to a file; the device parts print what was asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Key-value settings kept in "Nortaren/preferences.txt" under the user's local application
    /// data folder, one line each with the key, a tab and the value; safe to call from any thread.
    /// </summary>
    public static class Preferences
    {
        static readonly object sync = new object();
        static string loadedPath;
        static Dictionary<string, string> values;

        public static int Get(string key, int defaultValue)
        {
            string text = Read(key);
            return text != null && int.TryParse(text, out int value) ? value : defaultValue;
        }

        public static string Get(string key, string defaultValue)
        {
            return Read(key) ?? defaultValue;
        }

        public static void Set(string key, int value)
        {
            Write(key, value.ToString());
        }

        public static void Set(string key, string value)
        {
            Write(key, value);
        }

        static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Nortaren", "preferences.txt"); }
        }

        static string Read(string key)
        {
            lock (sync)
            {
                Load();
                return values.TryGetValue(key, out string text) ? text : null;
            }
        }

        static void Write(string key, string text)
        {
            lock (sync)
            {
                Load();
                values[key] = text;
                var file = new StringBuilder();
                foreach (var pair in values)
                {
                    file.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
                }
                Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
                // Each Set rewrites the whole file, whereas Xamarin.Essentials on Android stores
                // values in SharedPreferences.
                File.WriteAllText(loadedPath, file.ToString());
            }
        }

        /// <summary>
        /// Reads the file again whenever the data folder has changed since the last read.
        /// </summary>
        static void Load()
        {
            string path = FilePath;
            if (path == loadedPath)
            {
                return;
            }
            loadedPath = path;
            values = new Dictionary<string, string>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length == 2)
                    {
                        values[Unescape(parts[0])] = Unescape(parts[1]);
                    }
                }
            }
        }

        static string Escape(string text)
        {
            return (text ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string text)
        {
            var result = new StringBuilder();
            for (int n = 0; n < text.Length; n++)
            {
                if (text[n] == '\\' && n + 1 < text.Length)
                {
                    n++;
                    result.Append(text[n] == 't' ? '\t' : text[n] == 'n' ? '\n' : text[n] == 'r' ? '\r' : text[n]);
                }
                else
                {
                    result.Append(text[n]);
                }
            }
            return result.ToString();
        }
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The network never changes here, so nothing raises the event.
    /// </summary>
    public static class Connectivity
    {
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    public static class DeviceDisplay
    {
        static bool keepScreenOn;
        public static bool KeepScreenOn
        {
            get { return keepScreenOn; }
            // Only stores and prints the value. Xamarin.Essentials sets the window's
            // keep-screen-on flag.
            set { keepScreenOn = value; Console.WriteLine("[screen] keep on: " + value); }
        }
    }

    public static class Vibration
    {
        public static void Vibrate(TimeSpan duration)
        {
            Console.WriteLine("[vibrate] " + duration.TotalSeconds + " s");
        }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine("[share] " + request.Title + ": " + request.Text);
            // Completes at once without showing the system share sheet.
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            // Prints the link instead of handing it to another app.
            Console.WriteLine("[open] " + uri);
            return Task.CompletedTask;
        }
    }
}
