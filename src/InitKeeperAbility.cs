/// <summary>Sets the keeper's reactions from the league difficulty.</summary>
public class InitKeeperAbility
{
	public void init(KeeperAI keeper)
	{
		throw new System.NotImplementedException();
	}
}
