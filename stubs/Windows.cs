// Stand-in for Silverlight's System.Windows assemblies on Windows Phone 8: only the types and
// members that src/ calls or its XAML sets. Nothing is drawn; controls hold their values and
// raise their events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using PhoneStandIn;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum MessageBoxButton { OK, OKCancel }
    public enum MessageBoxResult { None, OK, Cancel }

    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public class ExceptionRoutedEventArgs : RoutedEventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exception) { ExceptionObject = exception; }
        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class DependencyObject
    {
        public Dispatcher Dispatcher => Dispatcher.Current;
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public event EventHandler<GestureEventArgs> Tap;
        public event RoutedEventHandler GotFocus;
        public event RoutedEventHandler LostFocus;

        /// <summary>
        /// Does nothing in this stub; in Silverlight it runs measure and arrange so that sizes are
        /// current.
        /// </summary>
        public void UpdateLayout() { }

        internal void RaiseTap() => Tap?.Invoke(this, new GestureEventArgs());
        internal void RaiseGotFocus() => GotFocus?.Invoke(this, new RoutedEventArgs());
        internal void RaiseLostFocus() => LostFocus?.Invoke(this, new RoutedEventArgs());
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public string Name { get; set; }
        /// <summary>
        /// A plain list in this stub, where Silverlight has a ResourceDictionary keyed by x:Key;
        /// nothing is ever looked up from it.
        /// </summary>
        public IList Resources { get; } = new List<object>();
        public event RoutedEventHandler Loaded;

        /// <summary>
        /// Finds only elements that XamlLoader registered on this element under x:Name, without the
        /// namescope search Silverlight does.
        /// </summary>
        public object FindName(string name) => Names.TryGetValue(name, out var found) ? found : null;

        internal void RaiseLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());
    }

    public class DataTemplate : DependencyObject { }

    public class Application
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator) => XamlLoader.Load(component, resourceLocator);

        /// <summary>Set once the app has ended: closed by the back key, or by an unhandled exception.</summary>
        internal bool Ended { get; set; }

        internal void RaiseUnhandledException(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);
    }

    public static class MessageBox
    {
        /// <summary>What shows a message box and gives the user's answer: set by the host, or a test.</summary>
        public static Func<string, string, MessageBoxButton, MessageBoxResult> Handler { get; set; }

        public static MessageBoxResult Show(string messageBoxText) => Show(messageBoxText, "", MessageBoxButton.OK);

        /// <summary>
        /// Calls Handler and returns its answer; with no Handler set this throws
        /// NullReferenceException, where Silverlight shows a modal dialog.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button) =>
            Handler(messageBoxText, caption, button);
    }
}

namespace System.Windows.Threading
{
    /// <summary>The one UI thread's queue; the host pumps it.</summary>
    public sealed class Dispatcher
    {
        readonly Queue<Action> queue = new Queue<Action>();
        int pending;

        internal static Dispatcher Current { get; set; } = new Dispatcher();

        /// <summary>
        /// Returns nothing in this stub, where Silverlight returns a DispatcherOperation.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            lock (queue)
            {
                queue.Enqueue(a);
                Monitor.PulseAll(queue);
            }
        }

        /// <summary>Runs the next piece of work, waiting while async operations are pending;
        /// false once there is nothing left to run or wait for.</summary>
        internal bool RunOne()
        {
            Action next;
            lock (queue)
            {
                while (queue.Count == 0 && pending > 0)
                    Monitor.Wait(queue);
                if (queue.Count == 0)
                    return false;
                next = queue.Dequeue();
            }
            next();
            return true;
        }

        internal void CountOperation(int change)
        {
            lock (queue)
            {
                pending += change;
                Monitor.PulseAll(queue);
            }
        }
    }

    /// <summary>Posts to the dispatcher, so WebClient's events come back on the UI thread.</summary>
    sealed class DispatcherSynchronizationContext : SynchronizationContext
    {
        readonly Dispatcher dispatcher;

        public DispatcherSynchronizationContext(Dispatcher dispatcher) { this.dispatcher = dispatcher; }

        public override void Post(SendOrPostCallback d, object state) => dispatcher.BeginInvoke(() => d(state));
        public override void OperationStarted() => dispatcher.CountOperation(1);
        public override void OperationCompleted() => dispatcher.CountOperation(-1);
        public override SynchronizationContext CreateCopy() => this;
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs { }
}

namespace System.Windows.Shapes
{
    public class Ellipse : FrameworkElement { }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement { }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class TextChangedEventArgs : RoutedEventArgs { }
    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class TextBox : Control
    {
        string text = "";

        public event TextChangedEventHandler TextChanged;

        public string Text
        {
            get => text;
            set
            {
                if (text == value)
                    return;
                text = value;
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel { }
    public class StackPanel : Panel { }
    public class ProgressBar : Control { }

    /// <summary>
    /// Carries no AddedItems or RemovedItems, unlike Silverlight's class.
    /// </summary>
    public class SelectionChangedEventArgs : RoutedEventArgs { }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public sealed class ItemCollection : IEnumerable<object>
    {
        readonly List<object> items = new List<object>();

        public int Count => items.Count;
        public object this[int index] => items[index];

        internal void Reset(IEnumerable source)
        {
            items.Clear();
            if (source != null)
                items.AddRange(source.Cast<object>());
        }

        public IEnumerator<object> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Hands out item containers; with no renderer none is ever made.</summary>
    public sealed class ItemContainerGenerator
    {
        public DependencyObject ContainerFromItem(object item) => null;
    }

    public class ItemsControl : Control
    {
        IEnumerable itemsSource;

        public ItemCollection Items { get; } = new ItemCollection();
        public ItemContainerGenerator ItemContainerGenerator { get; } = new ItemContainerGenerator();

        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                itemsSource = value;
                // Items is a copy taken at assignment, so later changes to an observable source
                // are not seen, whereas Silverlight follows INotifyCollectionChanged.
                Items.Reset(value);
                OnItemsChanged();
            }
        }

        protected virtual void OnItemsChanged() { }
    }

    public class Selector : ItemsControl
    {
        int selectedIndex = -1;

        public event SelectionChangedEventHandler SelectionChanged;

        public object SelectedItem => selectedIndex < 0 ? null : Items[selectedIndex];

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                if (value < -1 || value >= Items.Count)
                    throw new ArgumentOutOfRangeException(nameof(value));
                if (value == selectedIndex)
                    return;
                selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        /// <summary>New items drop the selection without an event, as a ListBox does.</summary>
        protected override void OnItemsChanged() => selectedIndex = -1;
    }

    public class ListBox : Selector
    {
        /// <summary>
        /// Does nothing in this stub; Silverlight scrolls the list until the item is visible.
        /// </summary>
        public void ScrollIntoView(object item) { }
    }

    public class Page : UserControl
    {
        public Navigation.NavigationService NavigationService { get; internal set; }

        protected internal virtual void OnNavigatedTo(Navigation.NavigationEventArgs e) { }
        protected internal virtual void OnNavigatedFrom(Navigation.NavigationEventArgs e) { }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Uri uri) { Uri = uri; }

        public Uri Uri { get; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Exception exception) { Exception = exception; }

        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public sealed class JournalEntry
    {
        internal JournalEntry(Uri source, Page page)
        {
            Source = source;
            Page = page;
        }

        public Uri Source { get; }
        internal Page Page { get; }
    }

    public sealed class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }

        public IEnumerable<JournalEntry> BackStack => frame.BackStack;
        public bool CanGoBack => frame.BackStack.Any();
        public bool Navigate(Uri source) => frame.Navigate(source);
        public void GoBack() => frame.GoBack();
        public JournalEntry RemoveBackEntry() => frame.RemoveBackEntry();
    }
}

namespace System.Windows.Ink
{
    /// <summary>Empty: src/ imports this namespace and uses nothing of it.</summary>
    public sealed class Stroke { }
}

namespace System.Windows.Media.Animation
{
    /// <summary>Empty: src/ imports this namespace and uses nothing of it.</summary>
    public sealed class Storyboard { }
}

namespace System.Windows.Documents
{
    /// <summary>Empty: src/ imports this namespace and uses nothing of it.</summary>
    public sealed class Run { }
}
