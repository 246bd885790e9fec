/// <summary>
/// Plain record of a skill: its id, a path string and a count.
/// </summary>
public class SkillData
{
    public int id;
    public string path = string.Empty;
    public int num;
}
