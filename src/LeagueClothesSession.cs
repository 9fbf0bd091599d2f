/// <summary>
/// Static storage for the myKit and enemeyKit values shared across screens.
/// </summary>
public class LeagueClothesSession
{
    public static int myKit;
    public static int enemeyKit;
}
