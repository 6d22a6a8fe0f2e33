/*
 * Uses reflection to copy each public field that is a value type or a string from one object into
 * the field of the same name on another object. Fields of any other reference type are left alone.
 */
using System.Reflection;
using UnityEngine;

public class Reflect
{
    public static void CopyValuesAndStrings(object obj1, object obj2)
    {
        var type1 = obj1.GetType();
        var type2 = obj2.GetType();
        
        var fields = type1.GetFields();
        foreach (var f in fields)
        {
            if (f.FieldType.IsValueType || f.FieldType == typeof(string))
            {
                var f2 = type2.GetField(f.Name);
                // A field is skipped silently if the target has no field of that name or its type
                // differs.
                if (f2 != null && f2.FieldType == f.FieldType)
                {
                    f2.SetValue(obj2, f.GetValue(obj1));
                }   
            }
        }
    }
}
