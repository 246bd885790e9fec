/*
 * Holds one quest's fields and rewards. Its DataFromJson attribute names quest.json as the source
 * and Task.asset as the target.
 */
using System;

[Serializable]
[DataFromJson(typeof(TaskList), jsonPath = "Assets/Data/Raw/quest.json", assetPath = "Assets/Resources/Data/Task.asset")]
public class TaskData
{

    public int id;
    public int questType;
    public string questName;
    public string questDes;
    public int type;
    public int count;
    public int activeValue;
    public int exp;
    public int money;
    public int diamond;
}
