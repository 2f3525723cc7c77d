// Stands in for Unity's AndroidJavaClass: the Java class is a C# stand-in marked [AndroidJavaStandIn("java.class.Name")], called by reflection.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AndroidJavaStandInAttribute : Attribute
	{
		public string ClassName { get; }
		public AndroidJavaStandInAttribute(string className) { ClassName = className; }
	}

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaClass : IDisposable
	{
		readonly Type type;

		public AndroidJavaClass(string className)
		{
			if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "Plugins"))
				try { Assembly.Load("Plugins"); } catch (Exception) { }
			type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
				.FirstOrDefault(t => t.GetCustomAttribute<AndroidJavaStandInAttribute>()?.ClassName == className);
			if (type == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}

		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args)
		{
			object r = Invoke(methodName, args);
			return r == null ? default(T) : r is T t ? t : (T)Convert.ChangeType(r, typeof(T));
		}
		object Invoke(string methodName, object[] args)
		{
			args = args ?? new object[0];
			MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => x.Name == methodName && Fits(x.GetParameters(), args));
			if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
			try { return m.Invoke(null, args); }
			catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.ToString()); }
		}
		static bool Fits(ParameterInfo[] ps, object[] args)
		{
			if (ps.Length != args.Length) return false;
			for (int i = 0; i < ps.Length; i++)
				if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
			return true;
		}
		/// <summary>
		/// Does nothing here; Unity's AndroidJavaClass releases its Java reference when disposed.
		/// </summary>
		public void Dispose() { }
	}
}
