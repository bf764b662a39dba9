// Stand-in for Unity's Java bridge (AndroidJavaClass / AndroidJavaObject): no Java runs here.
// Each call is kept, method and arguments, so the host and the tests see what the native side
// was asked to do.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public static List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();
		public string className;
		public AndroidJavaObject(string className) { this.className = className; }
		public void Call(string methodName, params object[] args) { calls.Add(new KeyValuePair<string, object[]>(methodName, args)); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		// getInstance hands back the activity object of the class.
		public T CallStatic<T>(string methodName, params object[] args) where T : AndroidJavaObject
		{
			calls.Add(new KeyValuePair<string, object[]>(methodName, args));
			return (T)new AndroidJavaObject(className);
		}
	}
}
