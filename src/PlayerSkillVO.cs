/// <summary>
/// The player's six skill levels; full once each reaches GameConfig.MAX_SKILL_POINTS.
/// </summary>
public class PlayerSkillVO
{
	public int power;
	public int spin;
	public int drop;
	public int volly;
	public int dribble;
	public int leadership;
}
