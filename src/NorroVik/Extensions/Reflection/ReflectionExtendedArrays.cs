using System.Linq;
using System.Reflection;

namespace NorroVik.Extensions.Reflection
{
	public static partial class ReflectionExtended
	{
		/// <summary>
		/// Calls the method methodName (public or not) on every element, with the same parameters.
		/// </summary>
		public static void ExecuteForAll<T>(this T[] obj, string methodName, params object[] parameters)
		{
			MethodInfo[] calls = obj.GetAllCalls(methodName, parameters);
			for (int i = 0; i < obj.Length; i++)
			{
				if (calls[i] == null)
					throw new System.MissingMethodException(obj[i].GetType().FullName, methodName);
				calls[i].Invoke(obj[i], parameters);
			}
		}

		/// <summary>
		/// For each element, the instance method methodName of its runtime type that takes these
		/// parameters (null where there is none).
		/// </summary>
		public static MethodInfo[] GetAllCalls<T>(this T[] obj, string methodName, params object[] parameters)
		{
			parameters = parameters ?? new object[0];
			return obj.Select(o => o.GetType()
				.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.FirstOrDefault(m => m.Name == methodName && Accepts(m.GetParameters(), parameters))).ToArray();
		}

		private static bool Accepts(ParameterInfo[] wanted, object[] given)
		{
			if (wanted.Length != given.Length)
				return false;
			for (int i = 0; i < wanted.Length; i++)
			{
				System.Type type = wanted[i].ParameterType;
				if (given[i] == null ? type.IsValueType && System.Nullable.GetUnderlyingType(type) == null : !type.IsInstanceOfType(given[i]))
					return false;
			}
			return true;
		}
	}
}
