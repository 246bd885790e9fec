/*
 * Hides a house's roof while the local player is inside. Entering adds the house id to the
 * player's houseIDList and hides the roof. Leaving removes the id and shows the roof again unless
 * the player is still inside a listed brother house, so joined buildings keep it hidden. Other
 * roles are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class House : MonoBehaviour
{
    public GameObject roof;
    public int id;
    public List<int> brotherIDList = new List<int>();

    void OnTriggerEnter(Collider other)
    {
        Role playerRole = other.GetComponent<Role>();
        if (playerRole != null && playerRole == GameMain.Instance.localPlayerActor)
        {
            GameMain.Instance.localPlayerActor.houseIDList.Add(id);
            if (roof != null)
            {
                roof.SetActive(false);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        Role playerRole = other.GetComponent<Role>();
        if (playerRole != null && playerRole == GameMain.Instance.localPlayerActor)
        {
            if (GameMain.Instance.localPlayerActor.houseIDList.Contains(id))
            {
                GameMain.Instance.localPlayerActor.houseIDList.Remove(id);
            }
            if (brotherIDList.Count == 0)
            {
                if (roof != null)
                {
                    roof.SetActive(true);
                }
            }
            else
            {
                bool isShow = true;
                // Any brother id still in the list keeps the roof hidden. For example, with
                // brothers [3], stepping from house 2 into 3 before leaving 2 leaves 3 in the
                // list, so the roof stays off.
                foreach (int _id in brotherIDList)
                {
                    if (GameMain.Instance.localPlayerActor.houseIDList.Contains(_id))
                    {
                        isShow = false;
                        break;
                    }
                }
                if (roof != null)
                {
                    roof.SetActive(isShow);
                }
            }
        }
    }
}
