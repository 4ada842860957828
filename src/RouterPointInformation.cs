/*
 * Serializable record of whether a router point is released, and of its side server.
 */
using System;

[Serializable]
public struct RouterPointInformation
{
    public bool release;
    public ServerSystem.ServerTable sideServer;

    public RouterPointInformation(bool release = false, ServerSystem.ServerTable sideServer = ServerSystem.ServerTable.공)
    {
        this.release = release;
        this.sideServer = sideServer;
    }
}
