/// <summary>
/// Task table from quest.json; the JSON keys are the TaskData field names, so the base
/// ConvertData fills the rows.
/// </summary>
public class TaskList : AssetData<TaskData>
{
}
