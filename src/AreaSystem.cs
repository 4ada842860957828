/*
 * Keeps only the group of connected rooms around the player switched on, and in edit mode builds
 * the room table. In play mode, Awake indexes every child Area by ID, hides them all and lights
 * the start group. TryUpdateActiveArea then hides the current group and flood-fills the new one
 * through neighbours that share its areaNum. GetAreasInfo places the child areas on a grid by
 * their centres, links each to its neighbours and returns every record keyed by ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaSystem : MonoBehaviour
{
    #region Data
    public int startAreaID;
    private Dictionary<int, Area> Areas;
    private List<int> CurrentActiveArea;
    #endregion

    #region Lifecycle
    public static AreaSystem Component;
    void Awake()
    {
        // In edit mode nothing is indexed or hidden, so rooms stay as placed; Component is set in
        // both modes.
        if (!EditSystem.EditAndSaveBit)
        {
            Areas = new Dictionary<int, Area>();
            CurrentActiveArea = new List<int>();
            Area[] areaArray = GetComponentsInChildren<Area>();
            foreach (Area area in areaArray)
            {
                // Area IDs must be unique among the children, since Add throws on a repeated key.
                Areas.Add(area.ID, area);
                area.gameObject.SetActive(false);
            }
            TryUpdateActiveArea(startAreaID);
        }
        Component = this;
    }
    #endregion

    #region In Lift
    public void TryUpdateActiveArea(int areaID)
    {
        // Moving into a room of the group already shown changes nothing; only entering another
        // group rebuilds the set.
        if (CurrentActiveArea.Contains(areaID))
            return;

        Player.OnActive = false;
        for (int i = 0; i < CurrentActiveArea.Count; i++)
            Areas[CurrentActiveArea[i]].gameObject.SetActive(false);

        CurrentActiveArea.Clear();
        RecursiveActiveArea(areaID, 0);
        Player.OnActive = true;
    }
    /// <summary>
    /// Walks through every neighbour sharing the same areaNum, skipping rooms already switched on.
    /// The weight records the direction of arrival (1 left, 2 right, 3 down, 4 up) so the walk
    /// never steps straight back.
    /// </summary>
    void RecursiveActiveArea(int areaID, int directionWeight)
    {
        if (CurrentActiveArea.Contains(areaID))
            return;
        Area area = Areas[areaID];
        area.gameObject.SetActive(true);
        CurrentActiveArea.Add(areaID);

        // A neighbour ID of 0 means no room on that side. Rooms with a different areaNum stay off,
        // so a group is every room reachable through same-numbered neighbours.
        if (directionWeight != 2 && area.Information.leftAreaID != 0 &&
            area.Information.areaNum == Areas[area.Information.leftAreaID].Information.areaNum)
        {
            RecursiveActiveArea(area.Information.leftAreaID, 1);
        }
        if (directionWeight != 1 && area.Information.rightAreaID != 0 &&
            area.Information.areaNum == Areas[area.Information.rightAreaID].Information.areaNum)
        {
            RecursiveActiveArea(area.Information.rightAreaID, 2);
        }
        if (directionWeight != 4 && area.Information.downAreaID != 0 &&
            area.Information.areaNum == Areas[area.Information.downAreaID].Information.areaNum)
        {
            RecursiveActiveArea(area.Information.downAreaID, 3);
        }
        if (directionWeight != 3 && area.Information.upAreaID != 0 &&
            area.Information.areaNum == Areas[area.Information.upAreaID].Information.areaNum)
        {
            RecursiveActiveArea(area.Information.upAreaID, 4);
        }
    }
    #endregion

    #region Edit Scene
    public Dictionary<int, AreaInformation> GetAreasInfo()
    {
        Dictionary<int, AreaInformation> retInfo = new Dictionary<int, AreaInformation>();
        Area[] areaArray = GetComponentsInChildren<Area>();
        Dictionary<int, int> arrayIndexMatch = new Dictionary<int, int>();
        Dictionary<LVector2, int> arrangedID = new Dictionary<LVector2, int>();

        // The first child's centre is the grid origin; every other area is placed by its offset
        // from it, counted in whole room sizes.
        LVector2 arrangeStartPoint = areaArray[0].Information.areaCenter;
        // Key 0 holds a zero-filled record that neighbour ID 0 can resolve to; an Area with ID 0
        // would make the later Add throw.
        retInfo.Add(0, new AreaInformation());
        for (int i = 0; i < areaArray.Length; i++)
        {
            arrayIndexMatch.Add(areaArray[i].ID, i);
            // The 1.01 factor lets an offset slightly short of a full room still count as one
            // step: 35.9 gives 35.9*1.01/36 = 1.007, which is cell 1, where 35.9/36 alone would
            // truncate to 0.
            LVector2 newContrast = new LVector2(
                ((int)(((areaArray[i].Information.areaCenter.x - arrangeStartPoint.x) * 1.01f) / Area.Width)),
                ((int)(((areaArray[i].Information.areaCenter.y - arrangeStartPoint.y) * 1.01f) / Area.Height)));
            // Two areas falling into the same cell make this Add throw.
            arrangedID.Add(newContrast, areaArray[i].ID);
        }

        foreach (LVector2 keys in arrangedID.Keys)
        {
            LVector2 testVec = keys;
            int areaPointID = arrangedID[keys];
            testVec.x -= 1.0f;
            int matchID;
            // Each matched pair is linked from both sides, and again with the same values when the
            // loop reaches the other cell. A side with no match keeps whatever ID the area already
            // had.
            if (arrangedID.TryGetValue(testVec, out matchID))
            {
                areaArray[arrayIndexMatch[areaPointID]].SetLeftAreaID(matchID);
                areaArray[arrayIndexMatch[matchID]].SetRightAreaID(areaPointID);
            }

            testVec = keys;
            testVec.x += 1.0f;
            if (arrangedID.TryGetValue(testVec, out matchID))
            {
                areaArray[arrayIndexMatch[areaPointID]].SetRightAreaID(matchID);
                areaArray[arrayIndexMatch[matchID]].SetLeftAreaID(areaPointID);
            }

            testVec = keys;
            testVec.y -= 1.0f;
            if (arrangedID.TryGetValue(testVec, out matchID))
            {
                areaArray[arrayIndexMatch[areaPointID]].SetDownAreaID(matchID);
                areaArray[arrayIndexMatch[matchID]].SetUpAreaID(areaPointID);
            }

            testVec = keys;
            testVec.y += 1.0f;
            if (arrangedID.TryGetValue(testVec, out matchID))
            {
                areaArray[arrayIndexMatch[areaPointID]].SetUpAreaID(matchID);
                areaArray[arrayIndexMatch[matchID]].SetDownAreaID(areaPointID);
            }
        }

        foreach (Area area in areaArray)
        {
            retInfo.Add(area.ID, area.Information);
        }
        return retInfo;
    }
    #endregion
}
