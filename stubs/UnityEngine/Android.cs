// Stand-in for the Unity engine: the Android bridge and WWW.EscapeURL. Each bridge call is logged to
// EngineLoop.LogLines; object-typed results are new bridge objects, other results the type's default.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
            Log("new", args);
        }

        internal AndroidJavaObject(string className, bool silent)
        {
            _className = className;
        }

        private void Log(string call, object[] args)
        {
            string arguments = args == null ? "" : string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()));
            EngineLoop.Log(GetType().Name + "(" + _className + ")." + call + "(" + arguments + ")");
        }

        private T Answer<T>(string member)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject(_className + "." + member, true);
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Log(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Log(methodName, args);
            // Here and in CallStatic and GetStatic, a result that is not a bridge object is the
            // type's default (null, 0, false); Unity returns the value the Java side gave.
            return Answer<ReturnType>(methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Log(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return Answer<ReturnType>(methodName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Log("GetStatic<" + typeof(FieldType).Name + ">", new object[] { fieldName });
            return Answer<FieldType>(fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Unity looks the Java class up here and throws if it is missing; this stub checks nothing
        /// and logs nothing.
        /// </summary>
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }

    public class WWW
    {
        public static string EscapeURL(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }
    }
}
