/*
 * Copies one property's value between two objects by reflection, reading through the getter on the
 * source and writing through the setter on the target.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;


namespace ch.zentafen.Flares
{
    public static class CloneUtil
    {
        internal static void CopyFromTo(object from, object to, PropertyInfo propertyInfo)
        {
            try
            {

                // A property without both accessors is skipped; any exception is logged with the
                // property name and swallowed.
                if (propertyInfo.CanRead && propertyInfo.CanWrite)
                {
                    var getter = propertyInfo.GetGetMethod();
                    var setter = propertyInfo.GetSetMethod();

                    var value = getter.Invoke(from, null);
                    setter.Invoke(to, new object[] { value });
                }
            }
            catch (Exception e)
            {

                Debug.LogError("Could not copy: "+propertyInfo.Name+" " + e);
            }
        }
    }
}
