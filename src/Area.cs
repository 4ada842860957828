/*
 * Holds one room's layout record, loaded by ID when the object wakes. It also exposes setters that
 * AreaSystem uses to link the four neighbours. Width and Height give every room's size in world
 * units.
 */
using System;
using UnityEngine;

public class Area : MonoBehaviour
{
    #region Information
    [SerializeField] private int areaID;
    public int ID { get { return areaID; } }
    public static float Width = 36.0f;
    public static float Height = 20.0f;
    private AreaInformation AreaInfo;
    public AreaInformation Information { get { return AreaInfo; } }
    #endregion

    #region Lifecycle
    void Awake()
    {
        // If the lookup fails for any reason, such as an ID missing from AreasInfo, the error is
        // logged and the room falls back to a zero-filled record whose neighbour IDs are all 0,
        // meaning no neighbour.
        try { AreaInfo = PlaySystem.Component.ServerComponent.Information.AreasInfo[ID]; }
        catch (Exception) { Debug.Log("ID Match Error"); AreaInfo = new AreaInformation(); }
    }
    #endregion

    #region Property change
    /// <summary>
    /// Information returns a copy of the struct, so neighbour links can only be changed through
    /// these setters, which write the stored field.
    /// </summary>
    public void SetLeftAreaID(int id)
    {
        AreaInfo.leftAreaID = id;
    }
    public void SetRightAreaID(int id)
    {
        AreaInfo.rightAreaID = id;
    }
    public void SetDownAreaID(int id)
    {
        AreaInfo.downAreaID = id;
    }
    public void SetUpAreaID(int id)
    {
        AreaInfo.upAreaID = id;
    }
    #endregion
}

[Serializable]
public struct AreaInformation
{
    public int areaNum;
    public LVector2 areaCenter;
    public LVector2 areaMin;
    public LVector2 areaMax;
    public int leftAreaID;
    public int rightAreaID;
    public int downAreaID;
    public int upAreaID;
    public AreaInformation(int areaNum = 0, LVector2 areaCenter = default(LVector2), LVector2 areaMin = default(LVector2), LVector2 areaMax = default(LVector2),
        int leftAreaID = 0, int rightAreaID = 0, int downAreaID = 0, int upAreaID = 0)
    {
        this.areaNum = areaNum;
        this.areaCenter = areaCenter;
        this.areaMin = areaMin;
        this.areaMax = areaMax;
        this.leftAreaID = leftAreaID;
        this.rightAreaID = rightAreaID;
        this.downAreaID = downAreaID;
        this.upAreaID = upAreaID;
    }
}
