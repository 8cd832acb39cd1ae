// Stand-in for the Unity engine's UnityEngine.AndroidJavaObject and AndroidJavaClass, the bridge to
// the app's Java side; the player class's current activity is the only static the code reads.
// The only Java call the code makes is "WeiChatPayReq" to the WeChat pay SDK, a billing service
// that is not here: the stand-in answers that the order was not paid, as the SDK's callback would,
// by calling the named method on the named object with the SDK's failure code, on the next frame.
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal AndroidJavaObject()
        {
        }

        /// <summary>
        /// The code the WeChat pay stand-in answers with: "-1", the SDK's failure code. Only a test's own
        /// call may set it to "0" (paid); nothing else ever sets it.
        /// </summary>
        public static string WeChatPayAnswerForTests { get; set; } = "-1";

        /// <summary>
        /// WeiChatPayReq(prepayid, noncestr, timestamp, sign, objectName, methodName): the SDK answers by
        /// sending methodName with its result code to the object objectName. Other calls reach nothing.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            if (methodName != "WeiChatPayReq")
            {
                return;
            }
            string objectName = (string)args[4];
            string callback = (string)args[5];
            string answer = WeChatPayAnswerForTests;
            World.nextFrame.Add(() => SendToObject(objectName, callback, answer));
        }

        /// <summary>A static field of the Java class: "currentActivity" of the player class is the app's activity.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)(object)new AndroidJavaObject();
        }

        // Like the native UnitySendMessage: every behaviour of the object that has the method gets it.
        private static void SendToObject(string objectName, string methodName, string value)
        {
            GameObject target = null;
            foreach (GameObject go in World.LoadedObjects())
            {
                if (go.name == objectName)
                {
                    target = go;
                    break;
                }
            }
            if (target == null)
            {
                Debug.LogError("SendMessage: object " + objectName + " not found!");
                return;
            }
            foreach (Component c in target.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null)
                {
                    continue;
                }
                MethodInfo m = mb.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
                if (m != null)
                {
                    World.Call(mb, m, new object[] { value });
                }
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
