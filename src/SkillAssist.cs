/*
 * Draws the aiming guides for the local player's ranged skill: a range disc, a fan of direction
 * prompts, a movable scope and a growing sniper line. InitSkillAssistInfo has to be called first,
 * because it stores the SkillInfoData that MoveScope and Update read later. It clears the old
 * prompts and then picks one of three layouts. A skill with atkRange 5 gets the scope, the rifle
 * gets the animated line, and any other skill gets symmetric prompts. Through
 * SetFirstAttackTarget, the scope layout and the prompt layout then aim at the nearest eligible
 * enemy inside atkDistance, or face the actor's heading if there is none.
 */
using UnityEngine;
using Battle.Logic;

/// <summary>
/// 远程技能辅助线
/// </summary>
public class SkillAssist:MonoBehaviour
{
    /// <summary>
    /// Scaled uniformly to the skill's atkDistance; for the rifle it starts at 1 and Update grows
    /// it back to atkDistance.
    /// </summary>
    public GameObject skillRnage;
    /// <summary>
    /// Holds line and the cloned prompts; init destroys every child except line, and its rotation
    /// follows the actor's heading when no target is found.
    /// </summary>
    public GameObject dirParent;
    /// <summary>
    /// Template that CreateDirPrompt clones under dirParent for each prompt.
    /// </summary>
    public GameObject dirTextureClone;
    public GameObject scope;
    public GameObject line;

    private SkillInfoData skillInfo;
    /// <summary>
    /// True only while the rifle's disc and line are growing in Update.
    /// </summary>
    private bool isScale;
    private bool _isCanMoveScope;
    /// <summary>
    /// Set by InitSkillAssistInfo and true only for the atkRange 5 layout.
    /// </summary>
    public bool IsCanMoveScope
    {
        get
        {
            return _isCanMoveScope;
        }
        set
        {
            _isCanMoveScope = value;
        }
    }

    // Use this for initialization
    void Start()
	{
		
	}



    public void InitSkillAssistInfo(SkillInfoData data)
    {
        skillInfo = data;
        isScale = false;
        // Destroy is deferred to the end of the frame, so childCount and the child indices stay
        // stable while this loop runs.
        for (int c = 0; c < dirParent.transform.childCount; c++)
        {
            if (dirParent.transform.GetChild(c).gameObject != line.gameObject)
            {
                Destroy(dirParent.transform.GetChild(c).gameObject);
            }
        }

        skillRnage.transform.localScale = new Vector3(data.atkDistance, data.atkDistance, data.atkDistance);
        line.gameObject.SetActive(false);
        if (skillInfo.atkRange == 5)
        {
            IsCanMoveScope = true;
            scope.gameObject.SetActive(true);
            // The scope's diameter is twice atkRangeVar, e.g. an atkRangeVar of 1.5 gives a scale
            // of 3.
            scope.transform.localScale = new Vector3(2* data.atkRangeVar, 2 * data.atkRangeVar, 2 * data.atkRangeVar);
            SetFirstAttackTarget(data);
        }
        else
        {
            IsCanMoveScope = false;
            scope.gameObject.SetActive(false);
            
            if(skillInfo.id == (int)EnumSkillType.SkillRifle)
            {
                isScale = true;
                // The disc and line restart at 1 so that Update can animate them up to
                // atkDistance.
                skillRnage.transform.localScale = Vector3.one;
                line.transform.localScale = Vector3.one;
                line.gameObject.SetActive(true);
                float rotationY = -GameMain.Instance.localPlayerActor.actor.transform.localEulerAngles.y;
                // The 90 degrees about X lays the guide flat, and the actor's yaw goes into Z
                // negated, e.g. a yaw of 30 gives Euler(90, 0, -30).
                dirParent.transform.rotation = Quaternion.Euler(90, 0, rotationY);
            }
            else {
                // An odd count gets a centre prompt at angle 0.
                if (data.count % 2 == 1)
                {
                    CreateDirPrompt(data, 0);
                }
                if (data.count > 1)
                {
                    // Prompts are added in mirrored pairs that step by atkRangeVar degrees: count
                    // 5 with atkRangeVar 15 gives 0, ±15 and ±30, while count 4 gives only ±15 and
                    // ±30.
                    for (int i = 0; i < data.count / 2; i++)
                    {
                        CreateDirPrompt(data, (i + 1) * data.atkRangeVar);
                        CreateDirPrompt(data, (i + 1) * -data.atkRangeVar);
                    }
                }
                SetFirstAttackTarget(data);
            }
        }
        
    }
    private void SetFirstAttackTarget(SkillInfoData data)
    {
        bool isContainEnemy = false;

        // -1 marks that no candidate has been taken yet.
        float distance = -1;
        Vector3 enemyPos = Vector3.zero;
        foreach (Role role in GameMain.Instance.serverPlayerActorDict.Values)
        {
            if (role == null)
                continue;
            if (role == GameMain.Instance.localPlayerActor)
                continue;
            // A role standing in grass (GrassID not -1) is skipped unless the local player is in
            // the same grass.
            if (role.GrassID != -1 && GameMain.Instance.localPlayerActor.GrassID != role.GrassID)
                continue;

            float d = Vector3.Distance(GameMain.Instance.localPlayerActor.transform.position, role.transform.position);
            if (d <= data.atkDistance)
            {
                // Keeps the closest role within atkDistance, measured between world positions.
                if (distance == -1)
                {
                    distance = d;
                    enemyPos = role.transform.position;
                    isContainEnemy = true;
                }
                else if (d < distance)
                {
                    distance = d;
                    enemyPos = role.transform.position;
                    isContainEnemy = true;
                }
            }
        }
        // A target standing exactly at the world origin is treated as no target here.
        if (isContainEnemy && enemyPos != Vector3.zero)
        {
            if (data.id == (int)EnumSkillType.Grenade)
            {
                Vector3 oriVec = (GameMain.Instance.localPlayerActor.transform.position - enemyPos).normalized;
                // This equals enemy minus player position, e.g. player (1,0,1) and enemy (4,0,5)
                // give (3,0,4), which is placed at the scope's local (3,4,0).
                Vector3 targetPos = -oriVec * Vector3.Distance(GameMain.Instance.localPlayerActor.transform.position, enemyPos);
                scope.transform.localPosition = new Vector3(targetPos.x, targetPos.z, 0);
            }
            else
            {
                Vector3 oriVec = (GameMain.Instance.localPlayerActor.transform.position- enemyPos).normalized;
                // For other skills the player is turned toward the enemy, and the enemy-aim mode
                // and bullet direction are set.
                GameMain.Instance.SetSkillAssistDir(Quaternion.LookRotation(-oriVec), false);
                GameMain.Instance.localPlayerActor.opModel = EnumAttackDir.Enemy;
                GameMain.Instance.localPlayerActor.bulletDir = -oriVec;
            }
        }
        // Without a target the guide simply faces the actor's current heading.
        if(!isContainEnemy)
        {
            float rotationY = -GameMain.Instance.localPlayerActor.actor.transform.localEulerAngles.y;
            dirParent.transform.rotation = Quaternion.Euler(90, 0, rotationY);
        }
    }
    private void CreateDirPrompt(SkillInfoData data,float angle)
    {
        // Items with itemId "fist" get no direction prompt.
        if(data.itemId == "fist")
        {
            return;
        }
        GameObject dirTexture = EldaTec.UITools.AddChild(dirParent.gameObject, dirTextureClone.gameObject);
        dirTexture.SetActive(true);
        // The Y scale stretches the prompt to atkDistance, and the Z angle fans it out.
        dirTexture.transform.localScale = new Vector3(1,data.atkDistance,1);
        dirTexture.transform.localEulerAngles = new Vector3(0,0,angle);
    }

    /// <summary>
    /// 移动准心的位置
    /// </summary>
    public void MoveScope(Vector3 pos)
    {
        // pos is multiplied by atkDistance, so an input of (0.5,0,0) with atkDistance 8 puts the
        // scope at local (4,0,0); skillInfo must already be set.
        scope.transform.localPosition = pos *skillInfo.atkDistance;
    }
    /// <summary>
    /// 获取准心的位置
    /// </summary>
    public Vector3 GetScopePosition()
    {
        return scope.transform.position;
    }
    
    public float SniperRanage()
    {
        // The range is twice the line's Y scale, so it grows during the rifle animation.
        return line.transform.localScale.y*2.0f;
    }
    // Update is called once per frame
    void Update () {
        if(isScale)
        {
            // Per second the disc gains 12 on each axis and the line gains 6 in Y, so after t
            // seconds the disc is 1+12t and SniperRanage reads 2+12t.
            skillRnage.transform.localScale += new Vector3(Time.deltaTime * 3 * 2 * 2, Time.deltaTime * 3 * 2 * 2, Time.deltaTime * 3 * 2 * 2);
            line.transform.localScale += new Vector3(0, Time.deltaTime * 1.5f*2 * 2, 0);
            // Once the disc reaches atkDistance it is clamped, growth stops and the camera stretch
            // is ended; the line is not clamped.
            if (skillRnage.transform.localScale.x >= skillInfo.atkDistance)
            {
                skillRnage.transform.localScale = new Vector3(skillInfo.atkDistance, skillInfo.atkDistance, skillInfo.atkDistance);
                isScale = false;
                GameMain.Instance.cameraStretch.StopStretch();
            }
        }
    }
}
