using System;
using System.IO;
using System.Runtime.Loader;
using com.unity3d.player;
using UnityEngine;
using Xunit;

/// <summary>Each job through the Gametel class, with the stand-ins joined as the example joins them.
/// One class, so the tests never run in parallel.</summary>
public class GametelTests
{
    private static GametelHandler pads;

    /// <summary>The activity is set once, before any Gametel call builds the plugin.</summary>
    static GametelTests()
    {
        GametelActivity activity = new GametelActivity();
        UnityPlayer.currentActivity = activity;
        pads = activity.getGametelHandler();
    }

    public GametelTests()
    {
        UnityPlayer.messages.Clear();
    }

    [Fact]
    public void KeyStateOfOnePadPerFrame()
    {
        pads.connect(1);
        pads.connect(2);
        Time.frameCount++;
        Assert.False(Gametel.GetKey(2, Gametel.KEY_START));
        pads.press(2, Gametel.KEY_START);
        Time.frameCount++;
        // Down, because the last frame's snapshot lacked START and this one has it.
        Assert.True(Gametel.GetKeyDown(2, Gametel.KEY_START));
        Assert.True(Gametel.GetKey(2, Gametel.KEY_START));
        Assert.False(Gametel.GetKey(1, Gametel.KEY_START));
        // Device 9 never connected, so it has no entry and reads as not held.
        Assert.False(Gametel.GetKey(9, Gametel.KEY_START));
        // The key is released within the frame: calls in the same frame still agree.
        pads.release(2, Gametel.KEY_START);
        Assert.True(Gametel.GetKeyDown(2, Gametel.KEY_START));
        Assert.False(Gametel.GetKeyUp(2, Gametel.KEY_START));
        Time.frameCount++;
        // This is the frame after the release: this snapshot lacks START and the last one had it.
        Assert.True(Gametel.GetKeyUp(2, Gametel.KEY_START));
        Assert.False(Gametel.GetKey(2, Gametel.KEY_START));
        Time.frameCount++;
        // Up lasts one frame: now neither snapshot holds START.
        Assert.False(Gametel.GetKeyUp(2, Gametel.KEY_START));
        pads.disconnect(1);
        pads.disconnect(2);
    }

    [Fact]
    public void KeyStateOfTheDefaultPadIsTheFirstConnected()
    {
        pads.connect(3);
        pads.connect(4);
        pads.press(4, Gametel.KEY_SELECT);
        Time.frameCount++;
        // Pad 3 connected first, so it is the default pad and pad 4's SELECT is not seen.
        Assert.False(Gametel.GetKey(Gametel.KEY_SELECT));
        pads.press(3, Gametel.KEY_SELECT);
        Time.frameCount++;
        Assert.True(Gametel.GetKeyDown(Gametel.KEY_SELECT));
        Assert.True(Gametel.GetKey(Gametel.KEY_SELECT));
        pads.release(3, Gametel.KEY_SELECT);
        Time.frameCount++;
        Assert.True(Gametel.GetKeyUp(Gametel.KEY_SELECT));
        pads.disconnect(3);
        pads.disconnect(4);
    }

    [Fact]
    public void ConnectedDevices()
    {
        Assert.Empty(Gametel.GetConnectedDevices());
        pads.connect(5);
        pads.connect(6);
        pads.disconnect(5);
        Assert.Equal(new int[] { 6 }, Gametel.GetConnectedDevices());
        pads.disconnect(6);
        // Loaded afresh where no activity is set, as in the editor: no pads and no key held.
        AssemblyLoadContext editor = new AssemblyLoadContext("editor", true);
        // The context gets its own copy of the stubs, whose UnityPlayer.currentActivity nothing
        // has set.
        editor.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Stubs.dll"));
        Type fresh = editor.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Gametel.dll")).GetType("Gametel");
        Assert.Empty((int[])fresh.GetMethod("GetConnectedDevices").Invoke(null, null));
        // The overload with one int parameter is the default-pad GetKey.
        Assert.False((bool)fresh.GetMethod("GetKey", new Type[] { typeof(int) }).Invoke(null, new object[] { Gametel.KEY_START }));
        // The context was made collectible, so it can be unloaded here.
        editor.Unload();
    }

    [Fact]
    public void ConnectionBroadcastsWhileRegistered()
    {
        Gametel.RegisterConnectionEvent("Menu");
        // Broadcasts the connected ids joined by commas, only "7" here since earlier tests left no
        // pads.
        pads.connect(7);
        // A key press goes to key listeners only, so Menu gets nothing.
        pads.press(7, Gametel.KEY_ACTION_UP);
        pads.disconnect(7);
        Gametel.UnregisterConnectionEvent("Menu");
        // Menu is no longer registered, so pad 8 connecting and leaving adds no messages.
        pads.connect(8);
        pads.disconnect(8);
        Assert.Equal(new string[][]
        {
            new string[] { "Menu", "OnGametelConnected", "7" },
            new string[] { "Menu", "OnGametelConnectionClosed", "" }
        }, UnityPlayer.messages);
    }

    [Fact]
    public void KeyBroadcastsWhileRegistered()
    {
        // Connected before Player registers, and no connection listener is set, so nothing is
        // sent.
        pads.connect(9);
        Gametel.RegisterKeyEvent("Player");
        pads.press(9, Gametel.KEY_TRIGGER_LEFT);
        pads.release(9, Gametel.KEY_TRIGGER_LEFT);
        Gametel.UnregisterKeyEvent("Player");
        // Sent after unregistering, so this press reaches no one.
        pads.press(9, Gametel.KEY_TRIGGER_LEFT);
        pads.disconnect(9);
        Assert.Equal(new string[][]
        {
            new string[] { "Player", "OnGametelKeyEvent", "9,4,down" },
            new string[] { "Player", "OnGametelKeyEvent", "9,4,up" }
        }, UnityPlayer.messages);
    }
}
