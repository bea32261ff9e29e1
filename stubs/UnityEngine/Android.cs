/*
 * Stand-in for Unity's Android bridge: AndroidJavaClass and AndroidJavaObject print each call made
 * on the Java side; an object returned by such a call stands for that call's result.
 */
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string description;

		public AndroidJavaObject(string className, params object[] args)
		{
			description = args.Length == 0 ? className : "new " + className + "(" + Args(args) + ")";
			if (args.Length > 0) Device.Show("[android] " + description);
		}

		static string Args(object[] args) { return string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.description : a?.ToString())); }

		/// <summary>
		/// In Unity these calls return what the Java method gave back, but here no Java runs. A
		/// string result is the call's text, an AndroidJavaObject is named by that text, and any
		/// other type gets its default (0, false, null).
		/// </summary>
		object Result<T>(string what)
		{
			if (typeof(T) == typeof(string)) return what;
			if (typeof(T) == typeof(AndroidJavaObject)) return new AndroidJavaObject(what);
			return default(T);
		}

		public T GetStatic<T>(string field) { return (T)Result<T>(description + "." + field); }
		public T CallStatic<T>(string method, params object[] args)
		{
			string call = description + "." + method + "(" + Args(args) + ")";
			Device.Show("[android] " + call);
			return (T)Result<T>(call);
		}
		public T Call<T>(string method, params object[] args)
		{
			string call = description + "." + method + "(" + Args(args) + ")";
			Device.Show("[android] " + call);
			return (T)Result<T>(call);
		}
		public void Call(string method, params object[] args) { Device.Show("[android] " + description + "." + method + "(" + Args(args) + ")"); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
