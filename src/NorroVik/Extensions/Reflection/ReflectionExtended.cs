/*
 * Invokes methods, assigns members by name and reads type details through reflection, with the
 * list overloads copying to arrays and handing off to the array forms. SetValue and
 * GetMethodInfo<T> look members up on the static type T, while GetClassInfo and the helpers built
 * on it use the object's runtime type, so a derived object passed as its base type can give
 * different answers between the two groups.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace NorroVik.Extensions.Reflection
{
    public static partial class ReflectionExtended 
    {
        /// <summary>
        /// Call this method for every object in the array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="methodName"></param>
        /// <param name="parameters"></param>
        public static void ExecuteForAll<T>(this List<T> obj, string methodName, params object[] parameters)
        {
            // Copies the list to an array and passes it with the same arguments to the array
            // overload.
            obj.ToArray().ExecuteForAll(methodName, parameters);
        }

        /// <summary>
        /// Invokes every method
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="callingObject"></param>
        /// <param name="parameters"></param>
        public static void ExecuteForAll<T>(this MethodInfo[] obj, T callingObject, params object[] parameters)
        {
            // Each method runs on the same target with the same argument array, in array order;
            // the first one that throws ends the loop, so later methods do not run.
            foreach (var o in obj)
            {
                o.Invoke(callingObject, parameters);
            }
        }
        /// <summary>
        /// Invokes every method
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="callingObject"></param>
        /// <param name="parameters"></param>
        public static void ExecuteForAll<T>(this List<MethodInfo> obj, T callingObject, params object[] parameters)
        {
            obj.ToArray().ExecuteForAll(callingObject, parameters);
        }

        /// <summary>
        /// A writable public property is preferred; a read-only or missing one falls back to a
        /// public field of the same name, and if neither exists an ArgumentException is thrown.
        /// Convert.ChangeType converts the value first, so the string "5" assigned to an int member
        /// stores 5.
        /// </summary>
        public static void SetValue<T>(this T obj, string propertyName, object value)
        {
            var type = typeof(T);
            var property = type.GetProperty(propertyName);
            if (property != null && property.CanWrite)
                property.SetValue(obj, System.Convert.ChangeType(value, property.PropertyType));
            else
            {
                var field = type.GetField(propertyName);
                if (field != null)
                    field.SetValue(obj, System.Convert.ChangeType(value, field.FieldType));
                else
                    throw new System.ArgumentException($"Property or field '{propertyName}' not found on type {typeof(T).FullName}.");
            }
        }

        public static void SetValueForAll<T>(this T[] obj, string propertyName, object value)
        {
            foreach (var a in obj)
            {
                // The member is looked up on T for each element, so a missing name throws on the
                // first element.
                ReflectionExtended.SetValue(a, propertyName, value);
            }
        }
        public static void SetValueForAll<T>(this List<T> obj, string propertyName, object value)
        {
            foreach (var a in obj)
            {
                ReflectionExtended.SetValue(a, propertyName, value);
            }
        }

        public static MethodInfo[] GetAllCalls<T>(this List<T> obj, string methodName, params object[] parameters)
        {
            return obj.ToArray().GetAllCalls(methodName, parameters);
        }

        public static System.Reflection.TypeInfo GetClassInfo<T>(T type)
        {
            return type.GetType().GetTypeInfo();
        }

        /// <summary>
        /// The default flags cover public and non-public instance methods but not static ones.
        /// </summary>
        public static MethodInfo GetMethodInfo(System.Type type, string method, BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
        {
            return type.GetMethod(method, flags);
        }
        public static MethodInfo GetMethodInfo<T>(T type, string method, BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
        {
            // The value is ignored; only its static type T is used.
            return GetMethodInfo(typeof(T), method, flags);
        }

        public static bool IsPublic<T>(T type)
        {
            return GetClassInfo(type).IsPublic;
        }

        public static bool IsAbstract<T>(T type)
        {
            return GetClassInfo(type).IsAbstract;
        }

        public static bool IsInherited<T, T2>(T type)
        {
            var info = GetClassInfo(type);
            // IsSubclassOf is false for the type itself, so a T2 equal to the runtime type gives
            // false.
            return info != null && info.IsSubclassOf(typeof(T2));
        }

        public static System.Type GetBaseClass<T>(T type)
        {
            var info = GetClassInfo(type);
            // The direct base class of the runtime type.
            return info.BaseType;
        }

        public static FieldInfo[] GetFields<T>(T type)
        {
            // Only fields declared directly on the runtime type, including non-public and static
            // ones; inherited fields are left out.
            return GetClassInfo(type).DeclaredFields.ToArray();
        }
    }
}
