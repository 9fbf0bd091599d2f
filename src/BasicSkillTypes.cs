/*
 * Holds four fixed six-value skill presets and returns one by type number.
 */
using System.Collections.Generic;

public class BasicSkillTypes{
    public static List<int> type1 = new List<int>{100,0,0,0,0,50 };
    public static List<int> type2 = new List<int> { 0, 80, 40, 15, 15, 0 };
    public static List<int> type3 = new List<int> { 1, 0, 0, 100, 50, 0 };
    public static List<int> type4 = new List<int> { 10, 10, 10, 10, 10, 100 };

    /// <summary>
    /// Types 1 to 4 return their preset, and any other value, such as 0 or 5, falls back to type1.
    /// The shared static list itself is returned, so editing it changes the preset.
    /// </summary>
    public static List<int> getSkillsByType(int type)
    {
        if (type==1)
        {
            return type1;
        }
        else if(type==2)
        {
            return type2;
        }
        else if(type==3)
        {
            return type3;
        }
        else if(type==4)
        {
            return type4;
        }
        return type1;
    }
}
