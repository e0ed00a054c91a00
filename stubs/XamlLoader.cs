// Stand-in for Silverlight's XAML reader behind Application.LoadComponent: builds the elements of
// an embedded .xaml, sets plain attributes, wires event attributes to the page's (or app's)
// methods and registers x:Name'd elements. What only a renderer needs is skipped.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace PhoneStandIn
{
    static class XamlLoader
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] PresentationNamespaces =
            { "System.Windows.Controls", "System.Windows.Shapes", "System.Windows", "Microsoft.Phone.Controls" };

        public static void Load(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            string resource = path.Substring(path.IndexOf(";component/", StringComparison.Ordinal) + 11);
            XElement root = Read(component.GetType().Assembly, resource)
                ?? throw new InvalidOperationException("No XAML resource " + path);
            Fill(component, root, component);
        }

        /// <summary>The class that the x:Class of an embedded .xaml names; null when there is none.</summary>
        public static Type ClassOf(Assembly assembly, string resource)
        {
            string name = (string)Read(assembly, resource)?.Attribute(X + "Class");
            return name == null ? null : assembly.GetType(name);
        }

        static XElement Read(Assembly assembly, string resource)
        {
            using (var stream = assembly.GetManifestResourceStream(resource))
                return stream == null ? null : XDocument.Load(stream).Root;
        }

        static void Fill(object target, XElement element, object root)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName, value = attribute.Value;
                if (attribute.Name == X + "Name")
                {
                    ((FrameworkElement)root).Names[value] = target;
                    if (target is FrameworkElement named)
                        named.Name = value;
                }
                // Markup extensions such as {Binding} or {StaticResource}, dotted attached
                // properties and prefixed attributes are skipped here, while Silverlight's parser
                // applies them.
                if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace != XNamespace.None
                    || name.Contains('.') || value.StartsWith("{"))
                    continue;
                EventInfo evt = type.GetEvent(name);
                if (evt != null)
                {
                    MethodInfo handler = root.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?? throw new InvalidOperationException($"{root.GetType().Name} has no handler {value} for {name}");
                    evt.AddEventHandler(target, Delegate.CreateDelegate(evt.EventHandlerType, root, handler));
                    continue;
                }
                PropertyInfo property = type.GetProperty(name);
                if (property == null || !property.CanWrite)
                    continue;
                Type kind = property.PropertyType;
                // Only string, object and enum properties are set; others, such as numbers,
                // brushes or thicknesses, are dropped, where Silverlight converts the text.
                if (kind == typeof(string) || kind == typeof(object))
                    property.SetValue(target, value);
                else if (kind.IsEnum)
                    property.SetValue(target, Enum.Parse(kind, value));
            }
            // A DataTemplate's content is never built here; Silverlight keeps it to create each
            // item's visuals.
            if (target is DataTemplate)
                return;
            foreach (XElement child in element.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                {
                    if (type.GetProperty(child.Name.LocalName.Split('.')[1])?.GetValue(target) is IList list)
                        foreach (XElement item in child.Elements())
                            list.Add(Create(item, root));
                }
                else if (target is Panel panel)
                    panel.Children.Add((UIElement)Create(child, root));
                else if (target is UserControl control)
                    control.Content = (UIElement)Create(child, root);
                else if (target is ContentControl content)
                    content.Content = Create(child, root);
            }
        }

        static object Create(XElement element, object root)
        {
            string ns = element.Name.NamespaceName;
            var names = ns.StartsWith("clr-namespace:")
                ? new[] { ns.Substring(14).Split(';')[0] }
                : PresentationNamespaces;
            Type type = names.Select(n => typeof(XamlLoader).Assembly.GetType(n + "." + element.Name.LocalName))
                .FirstOrDefault(t => t != null)
                ?? throw new InvalidOperationException("Unknown XAML element " + element.Name);
            object created = Activator.CreateInstance(type);
            Fill(created, element, root);
            return created;
        }
    }
}
