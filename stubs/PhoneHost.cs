// Stand-in for the phone: loads the app assembly, creates its App, raises Launching, shows the
// start page that Properties/WMAppManifest.xml names, then runs typed commands on the UI thread
// and prints the current page after each. Tests drive the app through this same class.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace PhoneStandIn
{
    public sealed class PhoneHost
    {
        const string Usage = "commands: show | tap NAME | click NAME | type NAME TEXT | pick NAME INDEX | back | open /Page.xaml";
        readonly TextWriter output;
        readonly Dispatcher dispatcher = new Dispatcher();
        TextReader input = TextReader.Null;

        /// <summary>Starts the app in appPath with the store that ISOLATED_STORE names.</summary>
        public PhoneHost(string appPath, TextWriter output)
        {
            this.output = output;
            Dispatcher.Current = dispatcher;
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(dispatcher));
            System.IO.IsolatedStorage.IsolatedStorageSettings.Reload();
            MessageBox.Handler = Answer;
            Assembly app = Assembly.LoadFrom(appPath);
            Type appType = app.GetTypes().Single(t => t.IsSubclassOf(typeof(Application)));
            string start = (string)XDocument.Load(app.GetManifestResourceStream("WMAppManifest.xml"))
                .Descendants().Single(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage");
            Pump(() =>
            {
                try
                {
                    App = (Application)Activator.CreateInstance(appType);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                PhoneApplicationService.Current.Launch();
                PhoneApplicationFrame.Current.Navigate(new Uri("/" + start, UriKind.Relative));
            });
            Print();
        }

        Application App { get; set; }
        public bool Ended => App == null || App.Ended;
        public PhoneApplicationPage Page => PhoneApplicationFrame.Current.Content as PhoneApplicationPage;

        /// <summary>Runs each command line of the script; a message box takes the next line as its answer.</summary>
        public void Run(string script) => Run(new StringReader(script));

        public void Run(TextReader commands)
        {
            input = commands;
            string line;
            while (!Ended && (line = input.ReadLine()) != null)
                Execute(line.Trim());
        }

        /// <summary>End of input: the app closes.</summary>
        public void Close()
        {
            if (!Ended)
                Pump(() => PhoneApplicationService.Current.Close());
        }

        void Execute(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            string command = words[0], name = words.Length > 1 ? words[1] : "";
            if (command == "show")
            {
                Print();
                return;
            }
            Action action = null;
            if (command == "back")
                action = () => Page.PressBack();
            else if (command == "open")
                action = () => PhoneApplicationFrame.Current.Navigate(new Uri(name, UriKind.Relative));
            else if (Page?.FindName(name) is UIElement element)
            {
                if (element.Visibility == Visibility.Collapsed)
                {
                    output.WriteLine(name + " is collapsed");
                    return;
                }
                if (command == "tap")
                    action = element.RaiseTap;
                else if (command == "click" && element is Button button)
                    action = button.RaiseClick;
                else if (command == "type" && element is TextBox box)
                    action = () =>
                    {
                        box.RaiseGotFocus();
                        box.Text = words.Length > 2 ? words[2] : "";
                        box.RaiseLostFocus();
                    };
                else if (command == "pick" && element is Selector list && words.Length > 2)
                    action = () => list.SelectedIndex = int.Parse(words[2]);
            }
            if (action == null)
            {
                output.WriteLine("cannot " + line + "; " + Usage);
                return;
            }
            Pump(action);
            if (Ended)
                output.WriteLine("[app ended]");
            else
                Print();
        }

        /// <summary>Runs the action on the UI thread, then all it leads to, until nothing is pending.
        /// An exception the app leaves unhandled ends it, as on the phone.</summary>
        void Pump(Action action)
        {
            dispatcher.BeginInvoke(action);
            // Unlike the phone's UI thread, which keeps running while the app lives, this loop
            // returns as soon as the queue is empty and no counted async operation is pending, so
            // each command runs until the app is idle before the page is printed.
            while (App == null || !App.Ended)
            {
                try
                {
                    if (!dispatcher.RunOne())
                        return;
                }
                catch (Exception e)
                {
                    var args = new ApplicationUnhandledExceptionEventArgs(e);
                    App?.RaiseUnhandledException(args);
                    if (args.Handled)
                        continue;
                    output.WriteLine("[unhandled exception] " + e);
                    if (App == null)
                        throw;
                    App.Ended = true;
                }
            }
        }

        /// <summary>
        /// Where the phone shows a dialog and waits for a tap, this answers OK boxes at once and
        /// takes the next input line for OK/Cancel boxes, treating anything but ok, including end
        /// of input, as Cancel.
        /// </summary>
        MessageBoxResult Answer(string text, string caption, MessageBoxButton button)
        {
            output.WriteLine($"[MessageBox] {caption}: {text.Trim()}");
            if (button == MessageBoxButton.OK)
                return MessageBoxResult.OK;
            output.WriteLine("(ok or cancel)");
            return input.ReadLine()?.Trim() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }

        /// <summary>The current page: its class, each named element with its text and whether it is
        /// collapsed, and each list's items.</summary>
        string Describe()
        {
            var text = new StringBuilder("== " + Page?.GetType().FullName + "\n");
            foreach (var pair in Page?.Names ?? Enumerable.Empty<System.Collections.Generic.KeyValuePair<string, object>>())
            {
                text.Append(pair.Key + " (" + pair.Value.GetType().Name + ")");
                if (pair.Value is TextBlock block)
                    text.Append(": " + block.Text);
                else if (pair.Value is TextBox box)
                    text.Append(": " + box.Text);
                else if (pair.Value is ContentControl control && control.Content is string content)
                    text.Append(": " + content);
                if ((pair.Value as UIElement)?.Visibility == Visibility.Collapsed)
                    text.Append(" [collapsed]");
                text.Append("\n");
                if (pair.Value is Selector list)
                    for (int i = 0; i < list.Items.Count; i++)
                        text.Append((i == list.SelectedIndex ? "  * " : "    ") + i + " " + ItemText(list.Items[i]) + "\n");
            }
            return text.ToString();
        }

        void Print() => output.Write(Describe());

        /// <summary>A chat line shows whose line it is and its message; other items their name.</summary>
        static string ItemText(object item)
        {
            string Get(string property) => item.GetType().GetProperty(property)?.GetValue(item) as string;
            if (item.GetType().GetProperty("message") != null)
                return (Get("huCharVisibility") == "Visible" ? "[you] " : "[bot] ") + Get("message");
            return Get("LanguageName") ?? item.ToString();
        }

        static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "chat-service")
            {
                using (new LoopbackServer(int.Parse(args[1]), ChatService.Answer))
                {
                    Console.WriteLine("chat service stand-in listening on 127.0.0.1:" + args[1]);
                    Thread.Sleep(Timeout.Infinite);
                }
            }
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: PhoneHost.exe APP.dll | PhoneHost.exe chat-service PORT");
                return 2;
            }
            var host = new PhoneHost(args[0], Console.Out);
            host.Run(Console.In);
            host.Close();
            return 0;
        }
    }
}
