/*
 * Keeps the per-server icon state for the current file and mirrors it to a binary file. On Awake,
 * the instance that is kept becomes the static Component, copies the standard file into a folder
 * named after SinabroSystem.Component.CurrentFile if that copy is absent, and reads every record
 * with FileOpen. FileOpen leaves the stream open, so FileModify can later seek to a stored offset
 * and reserialize only that record, and OnDestroy closes it. Each record is a 4-byte ServerTable
 * id from BitConverter followed by a ServerIconInformation serialized with BinaryFormatter.
 * FileSave instead rebuilds the whole standard file, merging in one edited entry.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class ServerSystem : MonoBehaviour
{
    public enum ServerTable
    {
        하123, 하135,
        나214, 나246,
        주345, 주357,
        바436, 바468,
        아713, 아781,
        연824, 연872,
        다571, 다567,
        루682, 루658,
        /// <summary>
        /// The seventeenth value, and the only one without a paired partner;
        /// ServerToRepresentCharacter maps it to Unoffered.
        /// </summary>
        공
    }

    //Key: ServerTable value
    //Value: ServerName
    public static readonly Dictionary<ServerSystem.ServerTable, string> ServerName = new Dictionary<ServerSystem.ServerTable, string>()
    {
        {ServerSystem.ServerTable.하123, "하123" }, {ServerSystem.ServerTable.하135, "하135" },
        {ServerSystem.ServerTable.나214, "나214" }, {ServerSystem.ServerTable.나246, "나246" },
        {ServerSystem.ServerTable.주345, "주345" }, {ServerSystem.ServerTable.주357, "주357" },
        {ServerSystem.ServerTable.바436, "바436" }, {ServerSystem.ServerTable.바468, "바468" },
        {ServerSystem.ServerTable.아713, "아713" }, {ServerSystem.ServerTable.아781, "아781" },
        {ServerSystem.ServerTable.연824, "연824" }, {ServerSystem.ServerTable.연872, "연872" },
        {ServerSystem.ServerTable.다571, "다571" }, {ServerSystem.ServerTable.다567, "다567" },
        {ServerSystem.ServerTable.루682, "루682" }, {ServerSystem.ServerTable.루658, "루658" },
        {ServerSystem.ServerTable.공, "공" }
    };

    //Key: ServerTable value
    //Value: RepresentCharacter at ServerTable
    public static readonly Dictionary<ServerSystem.ServerTable, Player.CharacterType> ServerToRepresentCharacter = new Dictionary<ServerSystem.ServerTable, Player.CharacterType>()
    {
        {ServerSystem.ServerTable.하123, Player.CharacterType.Skyblue }, {ServerSystem.ServerTable.하135, Player.CharacterType.Skyblue },
        {ServerSystem.ServerTable.나214, Player.CharacterType.Emerald }, {ServerSystem.ServerTable.나246, Player.CharacterType.Emerald },
        {ServerSystem.ServerTable.주345, Player.CharacterType.Coralpink }, {ServerSystem.ServerTable.주357, Player.CharacterType.Coralpink },
        {ServerSystem.ServerTable.바436, Player.CharacterType.Pink }, {ServerSystem.ServerTable.바468, Player.CharacterType.Pink },
        {ServerSystem.ServerTable.아713, Player.CharacterType.Jadeblue }, {ServerSystem.ServerTable.아781, Player.CharacterType.Jadeblue },
        {ServerSystem.ServerTable.연824, Player.CharacterType.Ivory }, {ServerSystem.ServerTable.연872, Player.CharacterType.Ivory },
        {ServerSystem.ServerTable.다571, Player.CharacterType.LightBrown }, {ServerSystem.ServerTable.다567, Player.CharacterType.LightBrown },
        {ServerSystem.ServerTable.루682, Player.CharacterType.Dandelion }, {ServerSystem.ServerTable.루658, Player.CharacterType.Dandelion },
        {ServerSystem.ServerTable.공, Player.CharacterType.Unoffered }
    };

    /// <summary>
    /// One stream shared by FileOpen, FileModify, FileSave and FileClose; after FileOpen it stays
    /// open on the customer copy until OnDestroy.
    /// </summary>
    private FileStream ServerIconInformationsFile;
    /// <summary>
    /// FilePath sets these four paths: the standard copy under Unity's streamingAssetsPath, and the
    /// customer copy under persistentDataPath plus the current file name. FilePath recomputes them
    /// at the start of FileOpen, TryFileCreate and FileSave.
    /// </summary>
    public string StandardDirectoryPath;        //readOnly
    public string StandardFilePath;             //readOnly
    public string CustomerDirectoryPath;        //readOnly
    public string CustomerFilePath;             //readOnly

    /// <summary>
    /// For each table, the stream position just after its 4-byte id, which is where its serialized
    /// struct starts; FileModify seeks here to overwrite that record in place.
    /// </summary>
    public Dictionary<ServerTable, long> ServerIconInformationCursor;       //readOnly
    /// <summary>
    /// In-memory copy of every record; FileModify updates an entry here first and then writes it
    /// through to the file.
    /// </summary>
    public Dictionary<ServerTable, ServerIconInformation> ServerIconInformations;  //readOnly

    public static ServerSystem Component;   //readOnly

    /// <summary>
    /// SelectServer updates this, and both FileModify overloads use it to choose which record to
    /// rewrite.
    /// </summary>
    public ServerTable CurrentServer { get; set; }                  //readOnly
    public string CurrentServerName { get; set; }                   //readOnly
    public Player.CharacterType CurrentServerRepresentCharacter { get; set; }       //readOnly

    void Awake()
    {
        // A false result means this instance is not kept: it destroys itself and returns before
        // creating the dictionaries or touching any files.
        if (SceneSystem.Component.TryReservationObject(SceneSystem.SceneType.SelectServerScene, this.gameObject) == true)
        {
            Component = this;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }

        // The stream stays null when EditAndSaveBit is true, so FileModify logs and returns
        // instead of writing.
        ServerIconInformationsFile = null;
        ServerIconInformationCursor = new Dictionary<ServerTable, long>();
        ServerIconInformations = new Dictionary<ServerTable, ServerIconInformation>();

        //Initialize Server information
        CurrentServer = ServerSystem.ServerTable.하123;
        CurrentServerName = ServerName[CurrentServer];
        // This matches the ServerToRepresentCharacter entry for the default server 하123.
        CurrentServerRepresentCharacter = Player.CharacterType.Skyblue;

        if (EditSystem.EditAndSaveBit == false)
        {
            // Order matters: TryFileCreate must put the customer copy in place before FileOpen
            // opens it with FileMode.Open, which throws if the file is missing.
            TryFileCreate();
            FileOpen();

            if (EditSystem.PlayAndTestBit == true)
            {
                // Overrides the loaded data in memory only; nothing here is written back to the
                // file.
                SetPlayAndTestFormula();
            }
        }
    }

    void OnDestroy()
    {
        if (EditSystem.EditAndSaveBit == false)
        {
            // Releases the stream FileOpen left open; skipped in edit mode, where Awake never
            // opened it.
            FileClose();
        }
    }

    public void SelectServer(ServerTable currentServer, Player.CharacterType representCharacter)
    {
        // Ignored entirely in edit mode. The represent character comes from the caller, not from
        // ServerToRepresentCharacter, and all three properties are set before the scene switch.
        if (EditSystem.EditAndSaveBit == false)
        {
            CurrentServer = currentServer;
            CurrentServerName = ServerName[currentServer];
            CurrentServerRepresentCharacter = representCharacter;

            SceneSystem.Component.SwitchScene(SceneSystem.SceneType.ServerScene);
        }
    }

    public void FilePath()
    {
        StandardDirectoryPath = Application.streamingAssetsPath + "\\Files\\PlayInformation\\ServerManager";
        StandardFilePath = StandardDirectoryPath + "\\ServerIconsInformation";
        // The customer path embeds SinabroSystem.Component.CurrentFile, so each value of it gets
        // its own ServerManager folder and file; that component must exist whenever FilePath runs.
        CustomerDirectoryPath = Application.persistentDataPath + "\\Files\\PlayInformation\\" + SinabroSystem.Component.CurrentFile.ToString() + "\\ServerManager";
        CustomerFilePath = CustomerDirectoryPath + "\\ServerIconsInformation";
    }

    public void TryFileCreate()
    {
        FilePath();

        if (Directory.Exists(CustomerDirectoryPath) == false)
        {
            Directory.CreateDirectory(CustomerDirectoryPath);
        }

        // Copies only when the standard file exists and the customer file does not. An existing
        // customer file is never overwritten, and with no standard file, only the directory is
        // created.
        if (File.Exists(StandardFilePath) == false)
        {
            UnityEngine.Debug.Log("Create standard file first");
        }
        else if (File.Exists(CustomerFilePath) == false)
        {
            File.Copy(StandardFilePath, CustomerFilePath, false);
        }
    }

    public void FileOpen()
    {
        FilePath();

        // This checks the standard file, not the customer file. Without a standard file, it
        // returns with the stream still null even if a customer copy exists, and later FileModify
        // calls only log.
        if (File.Exists(StandardFilePath) == false)
        {
            UnityEngine.Debug.Log("Create standard file first");
            return;
        }

        // Stays open for ReadWrite after this method returns, so FileModify can seek and overwrite
        // records; FileClose in OnDestroy releases it.
        ServerIconInformationsFile = new FileStream(CustomerFilePath, FileMode.Open, FileAccess.ReadWrite);
        BinaryFormatter formatter = new BinaryFormatter();
        byte[] tableBytes = new byte[4];

        // Each pass reads the 4-byte id, remembers the offset of the record body, and lets
        // BinaryFormatter consume exactly one struct, so the next pass starts at the next id. Add
        // throws if an id repeats in the file or is already in the dictionaries, so FileOpen must
        // run only once per instance.
        while (ServerIconInformationsFile.Position < ServerIconInformationsFile.Length)
        {
            ServerIconInformationsFile.Read(tableBytes, 0, 4);
            ServerTable table = (ServerTable)BitConverter.ToInt32(tableBytes, 0);
            ServerIconInformationCursor.Add(table, ServerIconInformationsFile.Position);
            ServerIconInformations.Add(table, (ServerIconInformation)formatter.Deserialize(ServerIconInformationsFile));
        }
    }

    public void FileModify()
    {
        if (ServerIconInformationsFile == null)
        {
            UnityEngine.Debug.Log("File Not Open");
            return;
        }

        BinaryFormatter formatter = new BinaryFormatter();
        ServerIconInformation serverIconInfo = ServerIconInformations[CurrentServer];

        // Rebuilds the collected list from scratch: the count restarts at 0, and each collected
        // piece, in the enumeration order of ServerPiecesInfo.Keys, is packed to the front. For
        // example, pieces {0: Unoffered, 1: Pink, 2: Ivory} give collectedCharacters [Pink, Ivory,
        // ...] and a count of 2, while slots past the count keep their old values. The array needs
        // a slot for every collected piece, or the index throws.
        serverIconInfo.currentServerPieceCount = 0;
        foreach (int pieceID in PlaySystem.Component.ServerPiecesInfo.Keys)
        {
            Player.CharacterType collectCharacter = PlaySystem.Component.ServerPiecesInfo[pieceID].collectCharacter;

            if (collectCharacter != Player.CharacterType.Unoffered)
            {
                serverIconInfo.collectedCharacters[serverIconInfo.currentServerPieceCount++] = collectCharacter;
            }
        }
        // Stored back because serverIconInfo is a struct copy; the array itself is shared with the
        // stored entry.
        ServerIconInformations[CurrentServer] = serverIconInfo;

        // Overwrites only this server's body at its recorded offset and leaves the id bytes before
        // it unchanged.
        ServerIconInformationsFile.Seek(ServerIconInformationCursor[CurrentServer], SeekOrigin.Begin);
        formatter.Serialize(ServerIconInformationsFile, serverIconInfo);

        // Next, unlocks each neighbour reached through a released router point. Servers missing
        // from ServerIconInformations are skipped, and servers that are already accessible are not
        // rewritten.
        foreach (int routerID in PlaySystem.Component.RouterPointsInfo.Keys)
        {
            if (PlaySystem.Component.RouterPointsInfo[routerID].release == false)
            {
                continue;
            }

            ServerTable sideServer = PlaySystem.Component.RouterPointsInfo[routerID].sideServer;

            // serverIconInfo is reused as the out target, so from here on it holds the side
            // server's copy, not the current server's.
            if (ServerIconInformations.TryGetValue(sideServer, out serverIconInfo))
            {
                if (ServerIconInformations[sideServer].isAccessible == false)
                {
                    serverIconInfo.isAccessible = true;
                    ServerIconInformations[sideServer] = serverIconInfo;
                    ServerIconInformationsFile.Seek(ServerIconInformationCursor[sideServer], SeekOrigin.Begin);
                    formatter.Serialize(ServerIconInformationsFile, serverIconInfo);
                }
            }
        }
    }

    /// <summary>
    /// Single-change variant that applies one event instead of rebuilding from PlaySystem.
    /// modifyData is resolved at runtime, so it must convert to Player.CharacterType for
    /// ServerPiece and to ServerTable for RouterPoint.
    /// </summary>
    public void FileModify(ServerIconInformation.OffsetType offsetType, dynamic modifyData)
    {
        if (ServerIconInformationsFile == null)
        {
            UnityEngine.Debug.Log("File Not Open");
            return;
        }

        BinaryFormatter formatter = new BinaryFormatter();
        ServerIconInformation serverIconInfo = ServerIconInformations[CurrentServer];

        switch (offsetType)
        {
            case ServerIconInformation.OffsetType.ServerPiece:
                // Appends at the current count and advances it; for example, a count of 1 writes
                // slot 1 and becomes 2. Calling this twice for the same piece records it twice.
                serverIconInfo.collectedCharacters[serverIconInfo.currentServerPieceCount++] = (Player.CharacterType)modifyData;
                ServerIconInformations[CurrentServer] = serverIconInfo;
                ServerIconInformationsFile.Seek(ServerIconInformationCursor[CurrentServer], SeekOrigin.Begin);
                formatter.Serialize(ServerIconInformationsFile, serverIconInfo);
                break;

            case ServerIconInformation.OffsetType.RouterPoint:
                ServerTable sideServer = (ServerTable)modifyData;

                if (ServerIconInformations.TryGetValue(sideServer, out serverIconInfo))
                {
                    // Only a locked server is flipped and written; an already accessible one
                    // causes no file write.
                    if (ServerIconInformations[sideServer].isAccessible == false)
                    {
                        serverIconInfo.isAccessible = true;
                        ServerIconInformations[sideServer] = serverIconInfo;
                        ServerIconInformationsFile.Seek(ServerIconInformationCursor[sideServer], SeekOrigin.Begin);
                        formatter.Serialize(ServerIconInformationsFile, serverIconInfo);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Rebuilds the standard file: reads any existing records into the dictionaries, replaces or
    /// adds the entry for currentSavableServer, then truncates the file and writes every entry
    /// back.
    /// </summary>
    public void FileSave(ServerTable currentSavableServer, ServerIconInformation ServerIconInfo)
    {
        FilePath();

        BinaryFormatter formatter = new BinaryFormatter();
        byte[] tableBytes = new byte[4];

        // When no standard file exists yet, the output holds only what the dictionaries already
        // contained plus the new entry.
        if (File.Exists(StandardFilePath) == true)
        {
            ServerIconInformationsFile = new FileStream(StandardFilePath, FileMode.Open, FileAccess.ReadWrite);

            while (ServerIconInformationsFile.Position < ServerIconInformationsFile.Length)
            {
                ServerIconInformationsFile.Read(tableBytes, 0, 4);
                ServerTable table = (ServerTable)BitConverter.ToInt32(tableBytes, 0);
                // Indexer assignment rather than Add, so entries already in memory are overwritten
                // by the file's values instead of throwing.
                ServerIconInformationCursor[table] = ServerIconInformationsFile.Position;
                ServerIconInformations[table] = (ServerIconInformation)formatter.Deserialize(ServerIconInformationsFile);
            }

            // Closes the read stream before the same path is reopened for writing below.
            FileClose();
        }

        if (ServerIconInformations.ContainsKey(currentSavableServer) == false)
        {
            ServerIconInformations.Add(currentSavableServer, ServerIconInfo);
        }
        else
        {
            ServerIconInformations[currentSavableServer] = ServerIconInfo;
        }

        if (Directory.Exists(StandardDirectoryPath) == false)
        {
            Directory.CreateDirectory(StandardDirectoryPath);
        }

        // FileMode.Create empties any existing file, so the loop must write every entry, each as a
        // 4-byte id followed by the serialized struct: the layout FileOpen expects.
        ServerIconInformationsFile = new FileStream(StandardFilePath, FileMode.Create, FileAccess.Write);

        foreach (ServerTable table in ServerIconInformations.Keys)
        {
            tableBytes = BitConverter.GetBytes((int)table);
            ServerIconInformationsFile.Write(tableBytes, 0, 4);
            formatter.Serialize(ServerIconInformationsFile, ServerIconInformations[table]);
        }

        ServerIconInformationsFile.Close();
    }

    /// <summary>
    /// Test setup over every ServerTable value: each server becomes accessible with three slots.
    /// Existing entries get a fresh array of three Unoffered slots but keep their represent
    /// character and currentServerPieceCount. Missing entries are created with Unoffered and a
    /// count of 0, and the constructor fills their three slots with Unoffered.
    /// </summary>
    private void SetPlayAndTestFormula()
    {
        ServerIconInformation temp;

        foreach (ServerTable table in Enum.GetValues(typeof(ServerTable)))
        {
            if (ServerIconInformations.ContainsKey(table) == true)
            {
                temp = ServerIconInformations[table];
                temp.isAccessible = true;
                temp.serverPieceCount = 3;
                temp.collectedCharacters = new Player.CharacterType[] { Player.CharacterType.Unoffered,
                                                                        Player.CharacterType.Unoffered,
                                                                        Player.CharacterType.Unoffered };
                ServerIconInformations[table] = temp;
            }
            else
            {
                temp = new ServerIconInformation(true, Player.CharacterType.Unoffered, 3, 0, null);
                ServerIconInformations.Add(table, temp);
            }
        }
    }

    public void FileClose()
    {
        // A null stream, as in edit mode or when the standard file is missing, is skipped.
        if (ServerIconInformationsFile != null)
        {
            ServerIconInformationsFile.Close();
        }
    }
}
