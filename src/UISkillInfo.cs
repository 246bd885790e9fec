/*
 * Holds editor references to a skill node, a layer and an icon list; Start and InitData do
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISkillInfo : UnityEngine.MonoBehaviour
{
	public GameObject skillNode;
    public GameObject skillLayer;
    public List<GameObject> iconList = new List<GameObject>();

    void Start ()
	{
		
	}

	//初始数据
	public void InitData()
	{
        
	}
}
