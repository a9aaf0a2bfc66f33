// Stand-in for Unity's Java bridge (AndroidJavaClass/AndroidJavaObject): reaches the stand-in of the game's Android activity, Android.GameActivity.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string m_ClassName;

        internal AndroidJavaObject(string className) { m_ClassName = className; }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            // Only the activity's class answers here; Unity's AndroidJavaObject forwards any call
            // to the named Java object through JNI.
            if (m_ClassName != Android.GameActivity.ClassName) throw new Exception("java.lang.NoSuchMethodError: " + m_ClassName + "." + methodName);
            return (ReturnType)Android.GameActivity.Call(methodName, args);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (m_ClassName != "com.unity3d.player.UnityPlayer" || fieldName != "currentActivity") throw new Exception("java.lang.NoSuchFieldError: " + m_ClassName + "." + fieldName);
            return (FieldType)(object)new AndroidJavaObject(Android.GameActivity.ClassName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
