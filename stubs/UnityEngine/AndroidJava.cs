// Stand-in of Unity's Java bridge, not Unity's own: a Java class is the C# class of the same full name
// ('$' for a nested class), found in the loaded assemblies. Static calls and fields go to that class,
// and calls on the objects they hand back go to those objects.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected Type m_type;
		protected object m_obj;

		protected AndroidJavaObject ()
		{
		}

		AndroidJavaObject (object obj)
		{
			m_obj = obj;
			m_type = obj.GetType ();
		}

		public T Call<T> (string methodName, params object[] args)
		{
			return Invoke<T> (m_obj, methodName, args);
		}

		protected T Invoke<T> (object target, string methodName, object[] args)
		{
			MethodInfo method = m_type.GetMethod (methodName);
			if (method == null) {
				throw new Exception ("java.lang.NoSuchMethodError: " + m_type.FullName + "." + methodName);
			}
			// An AndroidJavaObject argument is passed as the object it wraps.
			for (int i = 0; i < args.Length; i++) {
				AndroidJavaObject arg = args [i] as AndroidJavaObject;
				if (arg != null) {
					args [i] = arg.m_obj;
				}
			}
			return Wrap<T> (method.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null));
		}

		protected static T Wrap<T> (object value)
		{
			if (value != null && typeof (T) == typeof (AndroidJavaObject)) {
				return (T)(object)new AndroidJavaObject (value);
			}
			return (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies ()) {
				m_type = assembly.GetType (className.Replace ('$', '+'));
				if (m_type != null) {
					return;
				}
			}
			throw new Exception ("java.lang.ClassNotFoundException: " + className);
		}

		public void CallStatic (string methodName, params object[] args)
		{
			Invoke<object> (null, methodName, args);
		}

		public T CallStatic<T> (string methodName, params object[] args)
		{
			return Invoke<T> (null, methodName, args);
		}

		public T GetStatic<T> (string fieldName)
		{
			return Wrap<T> (m_type.GetField (fieldName).GetValue (null));
		}
	}
}
