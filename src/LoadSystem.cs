/*
 * On Awake, passes every root GameObject except its own to SceneSystem's reservation for
 * ServerScene; FindObjectsOfType returns only active objects, so inactive roots are skipped.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class LoadSystem : MonoBehaviour
{
    private int LoadSystemID;

    void Awake()
    {
        LoadSystemID = this.gameObject.GetInstanceID();

        foreach (GameObject i in GameObject.FindObjectsOfType<GameObject>())
        {
            if (i.transform.parent == null && i.GetInstanceID() != LoadSystemID)
            {
                SceneSystem.Component.TryReservationObject(SceneSystem.SceneType.ServerScene, i);
            }
        }
    }
}
