using System;
using System.Runtime;
using UnityEngine;

/// <summary>Wrapper class for the Gametel native plugin.<br />
/// See the documentation for more information.</summary>
public class Gametel
{
    /// <summary>Key code for D-Pad UP.</summary>
    public const int KEY_NAVIGATION_UP = 0;
    /// <summary>Key code for D-Pad DOWN.</summary>
    public const int KEY_NAVIGATION_DOWN = 1;
    /// <summary>Key code for D-Pad LEFT.</summary>
    public const int KEY_NAVIGATION_LEFT = 2;
    /// <summary>Key code for D-Pad RIGHT.</summary>
    public const int KEY_NAVIGATION_RIGHT = 3;
    /// <summary>Key code for the Left-Trigger button.</summary>
    public const int KEY_TRIGGER_LEFT = 4;
    /// <summary>Key code for the Right-Trigger button.</summary>
    public const int KEY_TRIGGER_RIGHT = 5;
    /// <summary>Key code for the back button.</summary>
    public const int KEY_SELECT = 6;
    /// <summary>Key code for the start button.</summary>
    public const int KEY_START = 7;
    /// <summary>Key code for the action button up.</summary>
    public const int KEY_ACTION_UP = 8;
    /// <summary>Key code for the action button down.</summary>
    public const int KEY_ACTION_DOWN = 9;
    /// <summary>Key code for the action button left.</summary>
    public const int KEY_ACTION_LEFT = 10;
    /// <summary>Key code for the action button right.</summary>
    public const int KEY_ACTION_RIGHT = 11;
    /// <summary>How many key codes are available.</summary>
    public const int KEY_COUNT = 12;

    #region Interface
    /// <summary>
    /// Built once, when the class is first used. The constructor makes JNI calls, so where no Android
    /// player activity with the handler is running at that first use, plugin stays null.
    /// </summary>
    private static GametelPlugin plugin;

    static Gametel()
    {
        try
        {
            plugin = new AndroidPlugin();
        }
        catch (Exception)
        {
            plugin = null;
        }
    }

    /// <summary>Is the specified key active in this frame for the specified device.</summary>
    /// <param name="deviceId">Gametel device Id (see gt_event.h).</param>
    /// <param name="gametelKey">Gametel Button Id.</param>
    /// <returns>System.Boolean.</returns>
	public static bool GetKey(int deviceId, int gametelKey)
	{ 
		// With no plugin, every key reads as not held, so polling code needs no special case.
		if (plugin == null)
			return false;
		return plugin.GetKey(deviceId, gametelKey);
	}

    /// <summary>Is the specified key released in this frame for the specified device.</summary>
    /// <param name="deviceId">Gametel device Id (see gt_event.h).</param>
    /// <param name="gametelKey">Gametel Button Id.</param>
    /// <returns>System.Boolean.</returns>
	public static bool GetKeyUp(int deviceId, int gametelKey)
	{ 
		if (plugin == null)
			return false;
		return plugin.GetKeyUp(deviceId, gametelKey);
	}

    /// <summary>Is the specified key pressed in this frame for the specified device.</summary>
    /// <param name="deviceId">Gametel device Id (see gt_event.h).</param>
    /// <param name="gametelKey">Gametel Button Id.</param>
    /// <returns>System.Boolean.</returns>
	public static bool GetKeyDown(int deviceId, int gametelKey)
	{ 
		if (plugin == null)
			return false;
		return plugin.GetKeyDown(deviceId, gametelKey);
	}
    
    /// <summary>Is the specified key active in this frame for the "default" device.</summary>
    /// <param name="gametelKey">Gametel Button Id.</param>
    /// <returns>System.Boolean.</returns>
    public static bool GetKey(int gametelKey)
    {
        // -1 stands for the "default" device in all three single-argument overloads.
        return GetKey(-1, gametelKey);
    }

    /// <summary>Is the specified key released in this frame for the "default" device.</summary>
    /// <param name="gametelKey">Gametel Button Id.</param>
    /// <returns>System.Boolean.</returns>
    public static bool GetKeyUp(int gametelKey)
    {
        return GetKeyUp(-1, gametelKey);
    }

    /// <summary>Is the specified key pressed in this frame for the "default" device.</summary>
    /// <param name="gametelKey">Gametel Button Id.</param>
    /// <returns>System.Boolean.</returns>
    public static bool GetKeyDown(int gametelKey)
    {
        return GetKeyDown(-1, gametelKey);
    }

    /// <summary>Return an array of the currently connected Gametel devices' ids.</summary>
    /// <returns>System.Int32[].</returns>
	public static int[] GetConnectedDevices()
	{ 
		if (plugin != null)
			return plugin.GetConnectedDevices();
		// Returns an empty array rather than null when there is no plugin, so callers can loop
		// over the result directly.
		return new int[0];
	}

    /// <summary>Register a UnityObject for <i>ConnectionEvent</i> <b>broadcast messages</b>.
    /// <remarks>The target object must implement the following the public methods:<br />
    /// void OnGametelConnected(int[] deviceIds), 
    /// void OnGametelConnectionClosed()</remarks></summary>
    /// <param name="unityObject">Name of the object.</param>
    public static void RegisterConnectionEvent(string unityObject)
    {
		// The name is passed to the Java side as is. Messages are then addressed to the game
		// object by that name, so renaming the object breaks delivery.
		if (plugin != null)
	        plugin.RegisterConnectionEvent(unityObject);
    }

    /// <summary>Unregister a UnityObject from <i>ConnectionEvent</i>.</summary>
    /// <param name="unityObject">Name of the object.</param>
    public static void UnregisterConnectionEvent(string unityObject)
    {
		if (plugin != null)
	        plugin.UnregisterConnectionEvent(unityObject);
    }

    /// <summary>Register a UnityObject for <i>KeyEvent</i> <b>broadcast messages</b>.
    /// <remarks>The target object must implement the following the public methods:
    /// <b>void OnGametelKeyEvent(string message)</b></remarks></summary>
    /// <param name="unityObject">Name of the object.</param>
    public static void RegisterKeyEvent(string unityObject)
    {
		if (plugin != null)
	        plugin.RegisterKeyEvent(unityObject);
    }

    /// <summary>Unregister a UnityObject from <i>KeyEvent</i>.</summary>
    /// <param name="unityObject">Name of the object.</param>
    public static void UnregisterKeyEvent(string unityObject)
    {
		if (plugin != null)
	        plugin.UnregisterKeyEvent(unityObject);
    }
    #endregion

    /// <summary>
    /// Keeps the public static API apart from the platform calls. Each method here maps one-to-one
    /// to a public Gametel method.
    /// </summary>
    private abstract class GametelPlugin
    {
        public abstract bool GetKey(int deviceId, int gametelKey);
        public abstract bool GetKeyUp(int deviceId, int gametelKey);
        public abstract bool GetKeyDown(int deviceId, int gametelKey);
        public abstract int[] GetConnectedDevices();
        public abstract void RegisterConnectionEvent(string unityObject);
        public abstract void UnregisterConnectionEvent(string unityObject);
        public abstract void RegisterKeyEvent(string unityObject);
        public abstract void UnregisterKeyEvent(string unityObject);
    }
    /// <summary>
    /// Forwards every call to the Java handler fetched from the current Unity activity.
    /// </summary>
    private class AndroidPlugin : GametelPlugin
    {
        private AndroidJavaObject gtHandler;

        public AndroidPlugin()
        {
            // Attaches the calling thread to the Java VM before any JNI call. Every method below
            // repeats this, so each one can be called from a thread that is not yet attached.
            AndroidJNI.AttachCurrentThread();
            AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // The current activity must expose getGametelHandler(). Every call below goes through
            // this one handler object.
            gtHandler = obj_Activity.Call<AndroidJavaObject>("getGametelHandler");
        }

        public override bool GetKey(int deviceId, int gametelKey) 
        {
            AndroidJNI.AttachCurrentThread();
            // Passes the current frame number so the handler can answer per frame. Calls made in
            // the same frame send the same number.
            return gtHandler.Call<bool>("getKey", Time.frameCount, deviceId, gametelKey);
        }

        public override bool GetKeyUp(int deviceId, int gametelKey)
        {
            AndroidJNI.AttachCurrentThread();		
            return gtHandler.Call<bool>("getKeyUp", Time.frameCount, deviceId, gametelKey);
        }

        public override bool GetKeyDown(int deviceId, int gametelKey)
        {
            AndroidJNI.AttachCurrentThread();		
            return gtHandler.Call<bool>("getKeyDown", Time.frameCount, deviceId, gametelKey);
        }

        public override int[] GetConnectedDevices()
        {
            AndroidJNI.AttachCurrentThread();		
            // The Java int array comes back as a managed int[].
            return gtHandler.Call<int[]>("getConnectedDevices");
        }
        public override void RegisterConnectionEvent(string unityObject)
        {
            AndroidJNI.AttachCurrentThread();		
            gtHandler.Call("registerConnectionEvent", unityObject);
        }
        public override void UnregisterConnectionEvent(string unityObject)
        {
            AndroidJNI.AttachCurrentThread();		
            gtHandler.Call("unregisterConnectionEvent", unityObject);
        }
        public override void RegisterKeyEvent(string unityObject)
        {
            AndroidJNI.AttachCurrentThread();		
            gtHandler.Call("registerKeyEvent", unityObject);
        }
        public override void UnregisterKeyEvent(string unityObject)
        {
            AndroidJNI.AttachCurrentThread();		
            gtHandler.Call("unregisterKeyEvent", unityObject);
        }
    }
}
