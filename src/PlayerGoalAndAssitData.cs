/// <summary>
/// Plain record of one player's name, goals, assist count and team number.
/// </summary>
public class PlayerGoalAndAssitData
{
    public string name;
    public int goals;
    public int assist;
    public int team;
}
