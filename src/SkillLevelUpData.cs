using System;

/// <summary>
/// Skill values at one level, looked up by string id.
/// </summary>
[Serializable]
public class SkillLevelUpData
{
    public string id;
    public int level;
    public int atkRange;
    public int atk;
    public int atkSpeed;
    public int atkDistance;
}
