/*
 * Makes bushes hide players. Each bush has an id: a role entering takes it as GrassID, and leaving
 * sets GrassID to -1. Other players in a bush are invisible unless the local player shares that
 * bush, in which case they show translucent. When the local player enters, the bush switches to a
 * translucent shader and those sharing it are revealed. On exit the original shaders come back and
 * others still in any bush are hidden again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Grass : MonoBehaviour
{
    public int id;
    public Shader originShader;
    public List<MeshRenderer> meshRendererList = new List<MeshRenderer>();
    /// <summary>
    /// Holds the first-material shaders of meshRendererList in list order, so OnTriggerExit can
    /// restore them by index.
    /// </summary>
    List<Shader> originShaderList = new List<Shader>();

    void Start()
    {
        if (GetComponent<MeshRenderer>() != null)
        {
            // Renderer.materials returns this renderer's own material instances, so the swap
            // changes only this bush.
            originShader = GetComponent<MeshRenderer>().materials[0].shader;
        }
        foreach (MeshRenderer mr in meshRendererList)
        {
            originShaderList.Add(mr.materials[0].shader);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Role playerRole = other.GetComponent<Role>();
        if (playerRole != null)
        {
            // GrassID is set before the comparison, so a remote player entering the local player's
            // bush matches and is shown translucent.
            playerRole.GrassID = id;
            if (playerRole != GameMain.Instance.localPlayerActor)
            {
                if (playerRole.GrassID != GameMain.Instance.localPlayerActor.GrassID)
                {
                    playerRole.actor.SetShader(EnumDisplayType.InVisible);
                    playerRole.roleInfo.gameObject.SetActive(false);
                    playerRole.shadow.SetActive(false);
                }
                else
                {
                    playerRole.actor.SetShader(EnumDisplayType.Translucent);
                    playerRole.roleInfo.gameObject.SetActive(playerRole.isShowRoleInfo);
                    playerRole.shadow.SetActive(true);
                }
            }
            else
            {
                playerRole.actor.SetShader(EnumDisplayType.Translucent);
                playerRole.roleInfo.gameObject.SetActive(true);
                playerRole.shadow.SetActive(true);
                if (GetComponent<MeshRenderer>() != null)
                {
                    gameObject.GetComponent<MeshRenderer>().materials[0].shader = GameMain.Instance.translucentShader;
                }

                foreach (MeshRenderer mr in meshRendererList)
                {
                    mr.materials[0].shader = GameMain.Instance.translucentShader;
                }

                // Null entries in the player dictionary are logged and skipped.
                foreach (Role _role in GameMain.Instance.serverPlayerActorDict.Values)
                {
                    if (_role != null)
                    {
                        if (_role == GameMain.Instance.localPlayerActor)
                        {
                            continue;
                        }
                        // Only players in this same bush are revealed; those in other bushes stay
                        // hidden.
                        if (_role.GrassID == playerRole.GrassID)
                        {
                            _role.actor.SetShader(EnumDisplayType.Translucent);
                            _role.roleInfo.gameObject.SetActive(_role.isShowRoleInfo);
                            _role.shadow.SetActive(true);
                        }
                    }
                    else
                    {
                        Debug.Log("playerRole is null");
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        Role playerRole = other.GetComponent<Role>();
        if (playerRole != null)
        {
            playerRole.GrassID = -1;
            // Leaving always makes the role fully visible with a shadow, local or remote.
            playerRole.actor.SetShader(EnumDisplayType.Visibile);
            playerRole.shadow.SetActive(true);
            if (playerRole != GameMain.Instance.localPlayerActor)
            {
                playerRole.roleInfo.gameObject.SetActive(playerRole.isShowRoleInfo);
            }
            else
            {
                if (GetComponent<MeshRenderer>() != null)
                {
                    gameObject.GetComponent<MeshRenderer>().materials[0].shader = originShader;
                }
                int i = 0;
                foreach (MeshRenderer mr in meshRendererList)
                {
                    // This relies on meshRendererList having the same count and order as in Start.
                    mr.materials[0].shader = originShaderList[i];
                    i++;
                }
                foreach (Role _role in GameMain.Instance.serverPlayerActorDict.Values)
                {
                    if (_role != null)
                    {
                        if (_role == GameMain.Instance.localPlayerActor)
                        {
                            continue;
                        }
                        // Any remote player with a GrassID other than -1 is still in a bush, so
                        // they are hidden again now that the local player is out.
                        if (_role.GrassID != -1)
                        {
                            _role.actor.SetShader(EnumDisplayType.InVisible);
                            _role.roleInfo.gameObject.SetActive(false);
                            _role.shadow.SetActive(false);
                        }
                        else
                        {
                            _role.roleInfo.gameObject.SetActive(_role.isShowRoleInfo);
                            _role.shadow.SetActive(true);
                        }
                    }
                }
            }
        }
    }
}
