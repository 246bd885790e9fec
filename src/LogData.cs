/*
 * Plain record of one hit: who attacked whom with which skill, plus hp and durability before and
 * after.
 */
using UnityEngine;

public class LogData
{
    public int id;
    public string time;
    public string atkName;
    public string hitName;
    public string skillName;
    public int curHp;
    public int prvHp;
    public int prvDurability;
    public int curDurability;
}
