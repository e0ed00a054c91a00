/*
 * For each page type, the test builds the page and reads its XAML from the embedded resource named
 * after the type. It checks that every x:Name element has a matching non-public field that
 * FindName also returns. It then checks that every event attribute in the XAML has a handler
 * attached. Handler finds that handler by reflecting over the event's backing delegate field.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;
using Xunit;

namespace Zentetec.Tests
{
    public class PageTests
    {
        /// <summary>
        /// This is the standard XAML language namespace, where the Name attribute lives.
        /// </summary>
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        [Fact]
        public void EveryPageLoadsItsXamlWithEachNamedElementAndHandler()
        {
            new Phone();
            // The Phone is created first, then SaveConvo gets the "0" that a first start stores,
            // before any page is constructed.
            IsolatedStorageSettings.ApplicationSettings["SaveConvo"] = "0";
            var types = new[] { typeof(Intro), typeof(Terms), typeof(Language), typeof(LanguageSelection), typeof(MainPage),
                typeof(Settings), typeof(Talk), typeof(Sample), typeof(WindowsPhoneControl1) };
            foreach (Type type in types)
            {
                var page = (FrameworkElement)Activator.CreateInstance(type);
                XElement root = XDocument.Load(type.Assembly.GetManifestResourceStream(type.Name + ".xaml")).Root;
                foreach (XElement element in root.DescendantsAndSelf().Where(e => e == root || e.Attribute(X + "Name") != null))
                {
                    // Elements inside a DataTemplate are built per item, not once for the page, so
                    // they have no field to check.
                    if (element.Ancestors().Any(a => a.Name.LocalName == "DataTemplate"))
                        continue;
                    object found = page;
                    if (element != root)
                    {
                        string name = (string)element.Attribute(X + "Name");
                        found = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
                        Assert.True(found != null, type.Name + "." + name);
                        Assert.Same(found, page.FindName(name));
                    }
                    // Only attributes whose local name is an event of the resolved object are
                    // checked, so plain property attributes are skipped.
                    foreach (XAttribute attribute in element.Attributes().Where(a => found.GetType().GetEvent(a.Name.LocalName) != null))
                        Assert.True(Handler(found, attribute.Name.LocalName) != null, type.Name + " " + element.Name.LocalName + "." + attribute.Name.LocalName);
                }
            }
            Assert.Equal("English", ((MainPage.Language)new Talk().lp.SelectedItem).LanguageName);
        }

        /// <summary>
        /// Walks from the runtime type up through its base types for a private instance field named
        /// like the event and returns its delegate. It returns null when no type declares such a
        /// field.
        /// </summary>
        static Delegate Handler(object target, string eventName)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(eventName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                    return (Delegate)field.GetValue(target);
            }
            return null;
        }
    }
}
