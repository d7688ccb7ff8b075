// Stand-in for the WPF assembly PresentationFramework, for test runs under Mono (which has no WPF):
// just enough for SymeMex.UI.MessageBox, so that the view models that show one run in tests. A
// dialog closes at once with the box's own default result.
using System.Reflection;
using System.Windows.Controls;

namespace System.Windows
{
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7
    }

    public class FrameworkElement : UIElement
    {
    }

    public class Application
    {
        public static Application Current { get; } = new Application();

        public Window MainWindow { get; set; }

        /// <summary>
        /// Creates the named elements that the markup would have made.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (field.FieldType.Assembly == typeof(Application).Assembly && field.GetValue(component) == null)
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
        }
    }

    public class Window : ContentControl
    {
        public Window Owner { get; set; }

        public bool ShowInTaskbar { get; set; }

        public bool? ShowDialog()
        {
            Close();
            return true;
        }

        public void Close()
        {
            OnClosed(EventArgs.Empty);
        }

        protected virtual void OnClosed(EventArgs e)
        {
        }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Label : ContentControl
    {
    }

    public class Button : ContentControl
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Grid : FrameworkElement
    {
    }
}
