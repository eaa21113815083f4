// Stand-in for the Unity engine: only the members that src/Gametel.cs calls. A "Java object" here
// is a managed object standing for it, and its members are called by reflection.
using System;

namespace UnityEngine
{
    /// <summary>Stand-in for the JNI bridge. There is no Java VM here, so nothing to attach.</summary>
    public static class AndroidJNI
    {
        public static void AttachCurrentThread()
        {
        }
    }

    /// <summary>Stands for a Java object: calls the members of the managed object it holds.</summary>
    public class AndroidJavaObject
    {
        private object javaObject;

        internal AndroidJavaObject(object javaObject)
        {
            this.javaObject = javaObject;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Wrap<T>(javaObject.GetType().GetMethod(methodName).Invoke(javaObject, args));
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        /// <summary>Hands a returned object back as an AndroidJavaObject where one is asked for.</summary>
        internal static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(value);
            return (T)value;
        }
    }

    /// <summary>Stands for a Java class: the C# class of the same full name.</summary>
    public class AndroidJavaClass
    {
        private Type javaClass;

        public AndroidJavaClass(string className)
        {
            javaClass = Type.GetType(className, true);
        }

        public T GetStatic<T>(string fieldName)
        {
            return AndroidJavaObject.Wrap<T>(javaClass.GetField(fieldName).GetValue(null));
        }
    }

    /// <summary>Stand-in for the engine's clock. The host moves frameCount on, one a frame.</summary>
    public static class Time
    {
        public static int frameCount;
    }
}
