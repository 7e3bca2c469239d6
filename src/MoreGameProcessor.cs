/// <summary>
/// Holds the sale flag that the title screen fetches; "0" is the value seeded for a new player.
/// </summary>
public class MoreGameProcessor
{
    public static string bigsale = "0";
}
