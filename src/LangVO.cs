public class LangVO
{
	public string key;
	public string str;
}
