// Stand-in for the Android activity of the ad and payment SDK (a device-side service):
// every call is logged; showReward answers whether the reward video was watched to its end
// (rewardWatched: yes, unless a test closes it), any other call the type's default; nothing is called back.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static bool rewardWatched = true;

        readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        /// <summary>
        /// Unity reads the Java field; here a new object takes its name.
        /// </summary>
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject(fieldName);
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            if (methodName == "showReward")
            {
                return (T)(object)(rewardWatched ? "true" : "false");
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
