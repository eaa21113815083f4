// Stand-in for the Java class com.unity3d.player.UnityPlayer of the Unity player.
using System.Collections.Generic;

namespace com.unity3d.player
{
    /// <summary>Holds the running activity and the messages sent to game objects.</summary>
    public class UnityPlayer
    {
        /// <summary>The game's activity. The host sets it before its first Gametel call.</summary>
        public static object currentActivity;

        /// <summary>Each message sent, as { game object, method, message }.</summary>
        public static List<string[]> messages = new List<string[]>();

        /// <summary>Sends a message to the method of that name on the named game object.</summary>
        public static void UnitySendMessage(string gameObject, string methodName, string message)
        {
            messages.Add(new string[] { gameObject, methodName, message });
        }
    }
}
