/*
 * Reads a property by name through reflection and returns null instead of throwing when the
 * property is missing or its getter fails. The second overload looks the property up on a given
 * type rather than on the object's runtime type.
 */
using System;
using System.Reflection;

namespace Rain
{
    class ObjectUtils
    {
        public static object GetValue(object parent, string propertyName)
        {
            PropertyInfo propertyInfo = parent.GetType().GetProperty(propertyName);
            try
            {
                return propertyInfo.GetValue(parent, null);
            }
            catch { }
            return null;
        }

        public static object GetValue(object parent, Type asType, string propertyName)
        {
            PropertyInfo propertyInfo = asType.GetProperty(propertyName);
            try
            {
                return propertyInfo.GetValue(parent, null);
            }
            catch { }
            return null;
        }
    }
}
