/*
 * Drives the camera in server scenes. It follows the player but holds at a room's centre on any
 * axis where the view would cross into a room of another group. It also switches rooms through
 * AreaSystem when the player leaves the current one. Awake takes the room table and start room
 * from the server information and, in a ServerScene, shows the scenery for the server form; in
 * edit mode the camera simply follows the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerSceneCamera : MonoBehaviour
{
    #region Information
    private Transform PlayerTF;
    private Transform CameraTF;
    private Vector3 ConvertCameraPosition;
    private Dictionary<int, AreaInformation> AreaInformations;

    private AreaInformation CurrentAreaInformation;
    public int CurrentAreaID { get; private set; }
    #endregion

    #region Lifecycle
    void Awake()
    {
        PlayerTF = PlaySystem.Component.PlayerObject.transform;
        CameraTF = transform;
        if (!EditSystem.EditAndSaveBit)
        {
            ConvertCameraPosition = new Vector3(0, 0, 0);
            AreaInformations = PlaySystem.Component.ServerComponent.Information.AreasInfo;
            CurrentAreaInformation = AreaInformations[CurrentAreaID = PlaySystem.Component.ServerComponent.Information.StartAreaID];
            if (SceneSystem.Component.CurrentScene == SceneSystem.SceneType.ServerScene)
                ActiveNormalServerScenery(PlaySystem.Component.ServerComponent.Information.ServerForm);
        }
    }

    void Update()
    {
        // While the player is in the damaged state, the camera stays where it is.
        if (Player.IsDamaged)
            return;
        if (EditSystem.EditAndSaveBit)
        {
            ConvertCameraPosition = PlayerTF.position;
            ConvertCameraPosition.z = -10.0f;
            CameraTF.position = ConvertCameraPosition;
            return;
        }
        ConvertCameraPosition = CameraTF.position = PlayerTF.position;
        // Example with width 36 and a room spanning x 0 to 36 with centre 18: a player at x 10
        // puts the view's left edge at -8, past 0, so the camera holds at x 18 unless the left
        // room shares this areaNum. A missing neighbour has ID 0, so key 0 must exist in the
        // table.
        if (CameraTF.position.x - Area.Width / 2.0f < CurrentAreaInformation.areaMin.x &&
            CurrentAreaInformation.areaNum != AreaInformations[CurrentAreaInformation.leftAreaID].areaNum)
            ConvertCameraPosition.x = CurrentAreaInformation.areaCenter.x;
        else if (CameraTF.position.x + Area.Width / 2.0f > CurrentAreaInformation.areaMax.x &&
            CurrentAreaInformation.areaNum != AreaInformations[CurrentAreaInformation.rightAreaID].areaNum)
            ConvertCameraPosition.x = CurrentAreaInformation.areaCenter.x;
        if (CameraTF.position.y - Area.Height / 2.0f < CurrentAreaInformation.areaMin.y &&
            CurrentAreaInformation.areaNum != AreaInformations[CurrentAreaInformation.downAreaID].areaNum)
            ConvertCameraPosition.y = CurrentAreaInformation.areaCenter.y;
        else if (CameraTF.position.y + Area.Height / 2.0f > CurrentAreaInformation.areaMax.y &&
            CurrentAreaInformation.areaNum != AreaInformations[CurrentAreaInformation.upAreaID].areaNum)
            ConvertCameraPosition.y = CurrentAreaInformation.areaCenter.y;
        ConvertCameraPosition.z = -10.0f;
        CameraTF.position = ConvertCameraPosition;
        // Only one crossing is handled per frame, horizontal first; the new room's limits apply
        // from the next frame.
        if (PlayerTF.position.x < CurrentAreaInformation.areaMin.x)
            SwitchArea(CurrentAreaInformation.leftAreaID);
        else if (PlayerTF.position.x > CurrentAreaInformation.areaMax.x)
            SwitchArea(CurrentAreaInformation.rightAreaID);
        else if (PlayerTF.position.y < CurrentAreaInformation.areaMin.y)
            SwitchArea(CurrentAreaInformation.downAreaID);
        else if (PlayerTF.position.y > CurrentAreaInformation.areaMax.y)
            SwitchArea(CurrentAreaInformation.upAreaID);
    }
    #endregion

    #region In a function
    public void SwitchArea(int areaID)
    {
        CurrentAreaInformation = AreaInformations[CurrentAreaID = areaID];
        AreaSystem.Component.TryUpdateActiveArea(areaID);
    }
    private void ActiveNormalServerScenery(Server.ServerForm serverForm)
    {
        Transform normalArea = transform.GetChild(0);
        GameObject[] sceneries = new GameObject[normalArea.childCount];
        for (int i = 0; i < sceneries.Length; i++)
        {
            sceneries[i] = normalArea.GetChild(i).gameObject;
            sceneries[i].SetActive(false);
        }
        // The first child holds one scenery per server form in enum order; all are hidden and the
        // one matching serverForm is shown.
        sceneries[(int)serverForm].SetActive(true);
    }
    #endregion
}
