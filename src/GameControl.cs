/// <summary>
/// A screen of the game: MainScript calls Update each frame and DoGui in OnGUI, and advances mTime.
/// </summary>
public abstract class GameControl
{
    public float mTime;

    public virtual void Update(MainScript main)
    {
    }

    public abstract void DoGui(MainScript main);
}
