// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass): objects record what they were given;
// a static field reads as "<class>.<field>", a returned object is named "<class>.<method>" after its call,
// and startActivity prints the intent's action, type and extras.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public readonly string className;
        public readonly object[] args;
        public readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add(new KeyValuePair<string, object[]>(methodName, args));
            if (methodName != "startActivity") return;
            Host.Print("[android] startActivity " + DescribeIntent(args.OfType<AndroidJavaObject>().FirstOrDefault()));
            // The started activity takes the screen; the player then comes back to the game.
            Host.Focus(false);
            Host.Focus(true);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add(new KeyValuePair<string, object[]>(methodName, args));
            return Result<T>(className + "." + methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(className + "." + methodName, args); }

        public T GetStatic<T>(string fieldName) { return Result<T>(className + "." + fieldName, new object[0]); }

        private static T Result<T>(string name, object[] args)
        {
            if (typeof(T) == typeof(string)) return (T)(object)name;
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name, args) : default(T);
        }

        // A chooser wraps the intent it was made from: the intent is the first object that was given calls.
        private static string DescribeIntent(AndroidJavaObject o)
        {
            while (o != null && o.calls.Count == 0) o = o.args.OfType<AndroidJavaObject>().FirstOrDefault();
            if (o == null) return "(no intent)";
            var parts = new List<string>();
            foreach (string method in new[] { "setAction", "setType", "putExtra" })
            {
                foreach (KeyValuePair<string, object[]> c in o.calls.Where(c => c.Key == method))
                {
                    parts.Add(method == "setAction" ? "action=" + c.Value[0] : method == "setType" ? "type=" + c.Value[0] : "extra " + c.Value[0] + "=" + c.Value[1]);
                }
            }
            return string.Join("; ", parts);
        }

        public override string ToString() { return className + "(" + string.Join(", ", args) + ")"; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
