using System;
using com.unity3d.player;
using UnityEngine;

/// <summary>Plays the host's part: a game that polls the pads each frame and takes the broadcasts.</summary>
public class Program
{
    public static void Main()
    {
        GametelActivity activity = new GametelActivity();
        // Set before any Gametel call, since the activity is what hands out the handler.
        UnityPlayer.currentActivity = activity;
        GametelHandler pads = activity.getGametelHandler();
        // Registered before the pads connect, so frame 1 prints both OnGametelConnected messages,
        // with "1" then "1,2".
        Gametel.RegisterConnectionEvent("GameController");
        Gametel.RegisterKeyEvent("GameController");
        pads.connect(1);
        pads.connect(2);
        for (int frame = 1; frame <= 4; frame++)
        {
            Time.frameCount = frame;
            if (frame == 2)
            {
                pads.press(1, Gametel.KEY_START);
                pads.press(2, Gametel.KEY_ACTION_DOWN);
            }
            // Pad 1 is the default pad, so START reads down and held in frame 2, held in frame 3,
            // and up in frame 4 after this release.
            if (frame == 4)
                pads.release(1, Gametel.KEY_START);
            Console.WriteLine("frame " + frame + ": pads [" + string.Join(",", Gametel.GetConnectedDevices()) + "]"
                + ", default pad START down/held/up " + Gametel.GetKeyDown(Gametel.KEY_START) + "/" + Gametel.GetKey(Gametel.KEY_START)
                + "/" + Gametel.GetKeyUp(Gametel.KEY_START)
                + ", pad 2 ACTION_DOWN down/held/up " + Gametel.GetKeyDown(2, Gametel.KEY_ACTION_DOWN)
                + "/" + Gametel.GetKey(2, Gametel.KEY_ACTION_DOWN) + "/" + Gametel.GetKeyUp(2, Gametel.KEY_ACTION_DOWN));
            PrintMessages();
        }
        Gametel.UnregisterConnectionEvent("GameController");
        Gametel.UnregisterKeyEvent("GameController");
        pads.release(2, Gametel.KEY_ACTION_DOWN);
        pads.disconnect(2);
        Console.WriteLine("unregistered: pad 2 released a key and left, pads [" + string.Join(",", Gametel.GetConnectedDevices()) + "]");
        PrintMessages();
    }

    /// <summary>Prints the messages delivered since the last call, or that none came.</summary>
    private static void PrintMessages()
    {
        foreach (string[] message in UnityPlayer.messages)
            Console.WriteLine("  " + message[0] + "." + message[1] + "(\"" + message[2] + "\")");
        if (UnityPlayer.messages.Count == 0)
            Console.WriteLine("  no messages");
        UnityPlayer.messages.Clear();
    }
}
