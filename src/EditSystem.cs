/*
 * Edit-mode helper: pressing S saves the server type, form and accessibility set in the inspector
 * through PlaySystem. When EditAndSaveBit is false, it destroys its own GameObject in Awake.
 */
using UnityEngine;

public class EditSystem : MonoBehaviour
{
    /// <summary>
    /// ServerSystem, ServerPiece and this class read these flags to switch their edit and test
    /// paths on or off.
    /// </summary>
    public static readonly bool PlayAndTestBit = false;
    public static readonly bool EditAndSaveBit = false;
    
    [SerializeField]
    private ServerSystem.ServerTable currentServerType;
    [SerializeField]
    private Server.ServerForm currentServerForm;
    [SerializeField]
    private bool currentServerAccessible;

    void Awake()
    {
        if (EditSystem.EditAndSaveBit == false)
        {
            Destroy(this.gameObject);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            PlaySystem.Component.SaveServerInformation(currentServerType, currentServerForm, currentServerAccessible);
        }
    }
}
