// Stand-in for the Windows Phone 8 SDK (Microsoft.Phone), the phone toolkit's ListPicker, the ad
// control and the phone's isolated storage settings: only what src/ calls or its XAML sets.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;
using Newtonsoft.Json;
using PhoneStandIn;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        public event EventHandler<CancelEventArgs> BackKeyPress;

        /// <summary>Uncancelled, goes back; with an empty back stack, closes the app.</summary>
        protected internal virtual void OnBackKeyPress(CancelEventArgs e)
        {
            if (e.Cancel)
                return;
            if (NavigationService.CanGoBack)
                NavigationService.GoBack();
            else
                PhoneApplicationService.Current.Close();
        }

        /// <summary>The hardware back key: BackKeyPress, then OnBackKeyPress with the same args.</summary>
        internal void PressBack()
        {
            var e = new CancelEventArgs();
            BackKeyPress?.Invoke(this, e);
            if (!Application.Current.Ended)
                OnBackKeyPress(e);
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        readonly List<JournalEntry> backStack = new List<JournalEntry>();
        readonly NavigationService service;
        Uri source;

        public PhoneApplicationFrame()
        {
            service = new NavigationService(this);
            Current = this;
        }

        /// <summary>The app's frame, as the phone knows it from its creation.</summary>
        internal static PhoneApplicationFrame Current { get; set; }

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>Newest entry first, as on the phone.</summary>
        public IEnumerable<JournalEntry> BackStack => backStack.AsReadOnly();

        /// <summary>Completes on the dispatcher, after the handler that asked for it.</summary>
        public bool Navigate(Uri source)
        {
            Dispatcher.BeginInvoke(() => Open(source));
            return true;
        }

        public void GoBack()
        {
            Dispatcher.BeginInvoke(() =>
            {
                JournalEntry entry = RemoveBackEntry();
                Show(entry.Page, entry.Source);
            });
        }

        public JournalEntry RemoveBackEntry()
        {
            JournalEntry entry = backStack[0];
            backStack.RemoveAt(0);
            return entry;
        }

        void Open(Uri uri)
        {
            string path = uri.OriginalString.Split('?')[0].TrimStart('/');
            Assembly app = Application.Current.GetType().Assembly;
            Type type = XamlLoader.ClassOf(app, path);
            if (type == null || !type.IsSubclassOf(typeof(Page)))
            {
                var failed = new NavigationFailedEventArgs(new InvalidOperationException("No page for " + uri.OriginalString));
                NavigationFailed?.Invoke(this, failed);
                if (!failed.Handled)
                    throw failed.Exception;
                return;
            }
            Page page;
            try
            {
                page = (Page)Activator.CreateInstance(type);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (Content is Page old)
                backStack.Insert(0, new JournalEntry(source, old));
            Show(page, uri);
        }

        void Show(Page page, Uri uri)
        {
            var e = new NavigationEventArgs(uri);
            (Content as Page)?.OnNavigatedFrom(e);
            page.NavigationService = service;
            Content = page;
            source = uri;
            page.OnNavigatedTo(e);
            Navigated?.Invoke(this, e);
            page.RaiseLoaded();
        }
    }

    public class ListPickerItem : ContentControl { }

    /// <summary>The toolkit's picker: given items while nothing is selected, it selects the first,
    /// raising SelectionChanged; each later change of the selection raises it once.</summary>
    public class ListPicker : Selector
    {
        public object Header { get; set; }

        protected override void OnItemsChanged()
        {
            base.OnItemsChanged();
            if (Items.Count > 0)
                SelectedIndex = 0;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;

        internal void Launch() => Launching?.Invoke(this, new LaunchingEventArgs());

        /// <summary>The app closes: Closing, then it has ended.</summary>
        internal void Close()
        {
            if (Application.Current.Ended)
                return;
            Closing?.Invoke(this, new ClosingEventArgs());
            Application.Current.Ended = true;
        }
    }
}

namespace Microsoft.Phone.Info
{
    public static class DeviceExtendedProperties
    {
        /// <summary>"DeviceUniqueId": a 20-byte id of this machine; null for other names.</summary>
        public static object GetValue(string propertyName)
        {
            if (propertyName != "DeviceUniqueId")
                return null;
            using (var sha = SHA1.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
        }
    }
}

namespace Microsoft.Phone.Notification
{
    /// <summary>Empty: src/ imports this namespace and uses nothing of it.</summary>
    public sealed class HttpNotificationChannel { }
}

namespace Microsoft.Phone.Tasks
{
    /// <summary>Empty: src/ imports this namespace and uses nothing of it.</summary>
    public sealed class WebBrowserTask { }
}

namespace Microsoft.Advertising.Mobile.UI
{
    /// <summary>The ad control: no ads are fetched here.</summary>
    public class AdControl : Control
    {
        public static bool TestMode { get; set; }
    }
}

namespace System.IO.IsolatedStorage
{
    /// <summary>The app's settings: a dictionary that Save writes to a file in the folder named
    /// by ISOLATED_STORE (default .isolated-store), read back at the next start.</summary>
    public sealed class IsolatedStorageSettings
    {
        static readonly JsonSerializerSettings Json = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
        static IsolatedStorageSettings applicationSettings;
        readonly Dictionary<string, object> values;

        IsolatedStorageSettings(Dictionary<string, object> values) { this.values = values; }

        public static IsolatedStorageSettings ApplicationSettings =>
            applicationSettings ?? (applicationSettings = new IsolatedStorageSettings(File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath), Json)
                : new Dictionary<string, object>()));

        static string FilePath => Path.Combine(
            Environment.GetEnvironmentVariable("ISOLATED_STORE") ?? ".isolated-store", "ApplicationSettings.json");

        public object this[string key]
        {
            get => values[key];
            set => values[key] = value;
        }

        public bool Contains(string key) => values.ContainsKey(key);

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Json));
        }

        /// <summary>A new start of the app reads the file again.</summary>
        internal static void Reload() => applicationSettings = null;
    }
}
