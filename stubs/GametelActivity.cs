// Stand-in for the game's Android activity, which hands out the plugin's Java handler.

/// <summary>The game's activity, with its one handler.</summary>
public class GametelActivity
{
    private GametelHandler handler = new GametelHandler();

    public GametelHandler getGametelHandler()
    {
        return handler;
    }
}
