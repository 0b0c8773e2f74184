/// <summary>
/// The wiki room opens and closes like the hero room.
/// </summary>
public class WikiRoom : HeroRoom
{
    public WikiRoom()
    {
        label = "wiki room";
    }
}
