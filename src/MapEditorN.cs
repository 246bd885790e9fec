/*
 * Holds two scene object references and runs in edit mode, with no behaviour of its own.
 */
using System.Xml.Serialization;
using UnityEngine;

[ExecuteInEditMode]
public class MapEditorN : MonoBehaviour
{
    public GameObject airdropRoot;
    public GameObject parentOBJ;
}
