// Stand-in for the plugin's Java handler and the pads behind it. The host calls connect,
// disconnect, press and release in place of a real pad.
using System.Collections.Generic;
using com.unity3d.player;

/// <summary>Keeps the connected pads and the keys each one holds, and sends the broadcasts.</summary>
public class GametelHandler
{
    private List<int> connected = new List<int>();
    /// <summary>The keys each pad holds now, one bit a key code.</summary>
    private Dictionary<int, int> held = new Dictionary<int, int>();
    private int frame = -1;
    private Dictionary<int, int> current = new Dictionary<int, int>();
    private Dictionary<int, int> previous = new Dictionary<int, int>();
    private List<string> connectionEvents = new List<string>();
    private List<string> keyEvents = new List<string>();

    public void connect(int deviceId)
    {
        connected.Add(deviceId);
        held[deviceId] = 0;
        send(connectionEvents, "OnGametelConnected", string.Join(",", connected));
    }

    public void disconnect(int deviceId)
    {
        connected.Remove(deviceId);
        held.Remove(deviceId);
        send(connectionEvents, "OnGametelConnectionClosed", "");
    }

    public void press(int deviceId, int key)
    {
        held[deviceId] |= 1 << key;
        send(keyEvents, "OnGametelKeyEvent", deviceId + "," + key + ",down");
    }

    public void release(int deviceId, int key)
    {
        held[deviceId] &= ~(1 << key);
        send(keyEvents, "OnGametelKeyEvent", deviceId + "," + key + ",up");
    }

    public bool getKey(int frameCount, int deviceId, int key)
    {
        takeFrame(frameCount);
        return holds(current, deviceId, key);
    }

    public bool getKeyDown(int frameCount, int deviceId, int key)
    {
        takeFrame(frameCount);
        return holds(current, deviceId, key) && !holds(previous, deviceId, key);
    }

    public bool getKeyUp(int frameCount, int deviceId, int key)
    {
        takeFrame(frameCount);
        return !holds(current, deviceId, key) && holds(previous, deviceId, key);
    }

    public int[] getConnectedDevices()
    {
        return connected.ToArray();
    }

    public void registerConnectionEvent(string unityObject)
    {
        connectionEvents.Add(unityObject);
    }

    public void unregisterConnectionEvent(string unityObject)
    {
        connectionEvents.Remove(unityObject);
    }

    public void registerKeyEvent(string unityObject)
    {
        keyEvents.Add(unityObject);
    }

    public void unregisterKeyEvent(string unityObject)
    {
        keyEvents.Remove(unityObject);
    }

    /// <summary>Takes the pads' state once for each new frame number.</summary>
    private void takeFrame(int frameCount)
    {
        if (frameCount == frame)
            return;
        frame = frameCount;
        previous = current;
        current = new Dictionary<int, int>(held);
    }

    /// <summary>Device -1 is the default pad, the first one connected.</summary>
    private bool holds(Dictionary<int, int> state, int deviceId, int key)
    {
        if (deviceId == -1 && connected.Count > 0)
            deviceId = connected[0];
        int keys;
        return state.TryGetValue(deviceId, out keys) && (keys & (1 << key)) != 0;
    }

    private void send(List<string> unityObjects, string methodName, string message)
    {
        foreach (string unityObject in unityObjects)
            UnityPlayer.UnitySendMessage(unityObject, methodName, message);
    }
}
