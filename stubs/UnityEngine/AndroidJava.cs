// Stand-in of the Unity engine: AndroidJavaObject, AndroidJavaClass and AndroidJavaRunnable, dispatching by name to the C# stand-ins of the Java side (JavaSide.cs).
using System;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		private readonly string _className;
		private readonly object _java;

		internal AndroidJavaObject(string className, object java)
		{
			_className = className;
			_java = java;
		}

		internal object JavaObject { get { return _java; } }

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return FromJava<ReturnType>(Invoke(methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return FromJava<ReturnType>(Invoke(methodName, args)); }

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (_java != null)
			{
				PropertyInfo p = _java.GetType().GetProperty(fieldName);
				if (p != null) return FromJava<FieldType>(p.GetValue(_java));
			}
			Debug.Log("AndroidJava: no stand-in for field " + _className + "." + fieldName);
			return default(FieldType);
		}

		/// <summary>
		/// Releases nothing, where Unity's Dispose frees the Java reference.
		/// </summary>
		public void Dispose()
		{
		}

		private object Invoke(string methodName, object[] args)
		{
			args = args ?? new object[0];
			if (_java != null)
			{
				foreach (MethodInfo m in _java.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != methodName || ps.Length != args.Length) continue;
					object[] values = new object[args.Length];
					for (int i = 0; i < args.Length; i++)
					{
						object a = args[i] is AndroidJavaObject ? ((AndroidJavaObject)args[i]).JavaObject : args[i];
						values[i] = a == null || ps[i].ParameterType.IsInstanceOfType(a) ? a : Convert.ChangeType(a, ps[i].ParameterType);
					}
					return m.Invoke(_java, values);
				}
			}
			Debug.Log("AndroidJava: no stand-in for " + _className + "." + methodName + " (" + args.Length + " arguments)");
			return null;
		}

		private static T FromJava<T>(object value)
		{
			if (value == null) return default(T);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value.GetType().Name, value);
			return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, JavaSide.FindClass(className))
		{
		}
	}
}
