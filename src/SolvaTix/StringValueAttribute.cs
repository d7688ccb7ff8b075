using System;

namespace SolvaTix
{
    /// <summary>
    /// Gives an enum member a text of its own, read back with EnumHandler.GetStringValue.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value)
        {
            StringValue = value;
        }

        public string StringValue { get; }
    }

    public static class EnumHandler
    {
        /// <summary>
        /// Returns the member's StringValue, or null when it has none.
        /// </summary>
        public static string GetStringValue(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attributes = (StringValueAttribute[])field.GetCustomAttributes(typeof(StringValueAttribute), false);
            return attributes.Length > 0 ? attributes[0].StringValue : null;
        }
    }
}
