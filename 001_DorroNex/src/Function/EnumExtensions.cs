/*
 * Gives an enum member's Description attribute text, which is how a recipe's Name is shown; a
 * member without the attribute gives its own name.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace DorroNex.Function
{
    public static class EnumExtensions
    {
        public static string GetDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }
    }
}
