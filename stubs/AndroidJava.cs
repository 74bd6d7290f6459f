// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass): the device.
// Objects keep what they are given; an activity's startActivity prints what would be shared.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // Static fields holding objects (UnityPlayer.currentActivity), made on first ask, by "class.field".
        private static readonly Dictionary<string, AndroidJavaObject> statics = new Dictionary<string, AndroidJavaObject>();

        private readonly string className;
        private readonly object[] args;
        // What was put: setAction and setType under "action" and "type", putExtra under its key.
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Invoke(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (methodName == "parse" && args.Length == 1)
            {
                // Uri.parse(text): a Uri made from the text.
                return (T)(object)new AndroidJavaObject(className, args);
            }
            if (methodName == "createChooser" && args.Length == 2)
            {
                // Intent.createChooser(target, title): a chooser intent holding both.
                AndroidJavaObject chooser = new AndroidJavaObject(className);
                chooser.values["action"] = GetStatic<string>("ACTION_CHOOSER");
                chooser.values[GetStatic<string>("EXTRA_INTENT")] = args[0];
                chooser.values[GetStatic<string>("EXTRA_TITLE")] = args[1];
                return (T)(object)chooser;
            }
            throw new InvalidOperationException("The device stand-in has no static method " + className + "." + methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(string))
            {
                // A constant is its own name, such as ACTION_SEND.
                return (T)(object)fieldName;
            }
            string key = className + "." + fieldName;
            if (!statics.TryGetValue(key, out AndroidJavaObject value))
            {
                value = new AndroidJavaObject(key);
                statics[key] = value;
            }
            return (T)(object)value;
        }

        // An object made from values (a Uri from its text) reads as them.
        public override string ToString()
        {
            return args.Length == 0 ? className : string.Join(", ", args);
        }

        private object Invoke(string methodName, object[] args)
        {
            if (methodName == "putExtra" && args.Length == 2)
            {
                values[(string)args[0]] = args[1];
                return this;
            }
            if (methodName.Length > 3 && methodName.StartsWith("set") && args.Length == 1)
            {
                values[char.ToLowerInvariant(methodName[3]) + methodName.Substring(4)] = args[0];
                return this;
            }
            if (methodName == "startActivity" && args.Length == 1)
            {
                Console.WriteLine(DescribeShare((AndroidJavaObject)args[0]));
                return null;
            }
            throw new InvalidOperationException("The device stand-in has no method " + className + "." + methodName);
        }

        // What the started activity would share: the text, the image file and the chooser's title.
        private static string DescribeShare(AndroidJavaObject intent)
        {
            string title = "";
            if (intent.values.TryGetValue("EXTRA_INTENT", out object target))
            {
                title = intent.Value("EXTRA_TITLE");
                intent = (AndroidJavaObject)target;
            }
            return "Share: \"" + intent.Value("EXTRA_TEXT") + "\" with " + intent.Value("type") + " "
                + intent.Value("EXTRA_STREAM") + ", chooser title \"" + title + "\"";
        }

        private string Value(string key)
        {
            return values.TryGetValue(key, out object value) && value != null ? value.ToString() : "";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
