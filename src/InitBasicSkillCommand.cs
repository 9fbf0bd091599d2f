/*
 * Copies six skill values, in fixed order, from the list BasicSkillTypes returns for the chosen
 * type into the status's skill, creating the skill object when it is null.
 */
using System.Collections.Generic;

public class InitBasicSkillCommand
{
    public void excute(LeagueStatusVO vo, int choosedSkillType)
    {
        if(vo.skill == null)
        {
            vo.skill = new PlayerSkillVO();
        }
        List<int> skills = BasicSkillTypes.getSkillsByType(choosedSkillType);
        vo.skill.power = skills[0];
        vo.skill.spin = skills[1];
        vo.skill.drop = skills[2];
        vo.skill.volly = skills[3];
        vo.skill.dribble = skills[4];
        vo.skill.leadership = skills[5];
    }
}
