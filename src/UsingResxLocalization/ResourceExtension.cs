/*
 * Provides a XAML markup extension that turns a key in Text into a localised string from the
 * SymeMex.Localisation.Resources table in this assembly. The UI culture in effect when the
 * extension is created is used, and an unknown key falls back to the key itself.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Globalization;
using System.Windows.Markup;

namespace UsingResxLocalization
{
    [System.Windows.Markup.ContentProperty("Text")]
    public class ResourceExtension : MarkupExtension
    {
        readonly CultureInfo ci;
        const string ResourceId = "SymeMex.Localisation.Resources";

        public ResourceExtension()
        {
            // Captured once, so a later change to the thread's UI culture does not affect this
            // instance.
            ci = Thread.CurrentThread.CurrentUICulture;
        }

        public string Text { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return "";

            // A new ResourceManager is created on each call to ProvideValue.
            var resourceManager = new ResourceManager(ResourceId, typeof(ResourceExtension).GetTypeInfo().Assembly);

            var result = resourceManager.GetString(Text, ci);

            if (result == null)
            {
                result = Text;
            }

            return result;
        }
    }
}
