/*
 * Builds the error text for keyed lists whose item type and key type do not fit together, from a
 * fixed text and the two types' full names.
 */
using System;

namespace CodePlex.KeyedList
{
    internal static class SR
    {

        internal static string Error_TooManyPrimaryKeyProperties(Type itemType, Type keyType)
        {
            string format = "Error_TooManyPrimaryKeyProperties";
            // Both types must be non-null, since FullName is read from each.
            format = string.Format(format, itemType.FullName, keyType.FullName);
            return format;
        }

        internal static string Error_ItemNotValidAsKeyedItemByDefault(Type itemType, Type keyType)
        {
            string format = "Error_ItemNotValidAsKeyedItemByDefault";
            format = string.Format(format, itemType.FullName, keyType.FullName);
            return format;
        }
    }
}
