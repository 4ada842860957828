/*
 * Reads and writes a binary server file in two copies: a standard copy under streaming assets,
 * written by FileSave, and a per-save copy under persistent data, which TryFileCreate seeds from
 * the standard copy. FileOpen loads the per-save copy into a ServerInformation and keeps the
 * stream open. While loading, it records the stream position of each server piece, change point
 * and router point entry. FileModify then seeks to those positions and reserializes the entries in
 * place, and FileClose releases the stream. The file is a sequence of raw ints and BinaryFormatter
 * objects, so FileSave and FileOpen must handle the fields in the same order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;


using static Player;

using static SinabroSystem;


public class Server : MonoBehaviour
{
    public enum ServerForm { 시, 나, 브, 로, };

    // 직렬화된 객체 처리(?) 하는데 사용하는 스트림.
    FileStream ServerFile;

    // 관리도구 파일의 기준(standard) 경로
    public string StandardDirectoryPath;
    /// <summary>
    /// The per-save directory. FilePath sets it together with the other three paths.
    /// </summary>
    public string CustomerDirectoryPath;

    // 관리도구 파일의 경로
    public string StandardFilePath;
    public string CustomerFilePath;

    /// <summary>
    /// This field has no initializer, so Information returns null until FileOpen or another
    /// assignment fills it.
    /// </summary>
    ServerInformation CurrentServerInformation;
    public ServerInformation Information
    {
        get
        {
            return CurrentServerInformation;
        }
    }



    /// <summary>
    /// Save Directory Path
    /// </summary>
    /// <param name="serverName">* serverName = "Server"</param>
    public void FilePath(string serverName)
    {
        // Paths are joined with backslashes. The customer path also includes SinabroSystem's
        // current file, which gives a separate folder for each CurrentFile value.
        StandardDirectoryPath =
            Application.streamingAssetsPath + "\\Files\\PlayInformation\\Server";
        CustomerDirectoryPath =
            Application.persistentDataPath + "\\Files\\PlayInformation\\" + SinabroSystem.Component.CurrentFile.ToString() + "\\Server";

        StandardFilePath =
            StandardDirectoryPath + '\\' + serverName;
        CustomerFilePath =
            CustomerDirectoryPath + '\\' + serverName;
    }


    public void TryFileCreate(string serverName)
    {
        // FilePath must run first, because every check below uses the paths it sets.
        FilePath(serverName);

        // 폴더 없으면 만듦.
        if (!Directory.Exists(CustomerDirectoryPath))
        {
            Directory.CreateDirectory(CustomerDirectoryPath);
        }


        // init 체크
        if (!File.Exists(StandardFilePath))
        {
            // Without a standard file nothing is copied, and FileOpen will throw on the per-save
            // path if that file is also absent.
            Debug.Log("Create standard file first");
            return;
        }


        // 파일이 없다면.
        if (!File.Exists(CustomerFilePath))
        {
            // The copy happens only when the per-save file is missing, so an existing per-save
            // file is never overwritten by this method.
            File.Copy(StandardFilePath, CustomerFilePath);
        }
    }



    public void FileOpen(string serverName)
    {
        FilePath(serverName);
        // A fresh ServerInformation replaces the previous one. Its constructor supplies the empty
        // dictionaries that the loops below fill.
        CurrentServerInformation = new ServerInformation();

        // The stream is opened read-write and left open after loading, so FileModify can write
        // back into it. FileClose has to be called to release it.
        ServerFile = new FileStream(CustomerFilePath, FileMode.Open, FileAccess.ReadWrite);
        BinaryFormatter bf = new BinaryFormatter();


        int AreasCount;
        int ServerPiecesCount;
        int ChangePointsCount;
        int RouterPointsCount;

        int size = sizeof(int);
        byte[] Tmpbytes = new byte[size];

        Tmpbytes.Initialize();
        ServerFile.Read(Tmpbytes, 0, size);
        // Each header int is read as four bytes in BitConverter's machine byte order, which
        // matches the GetBytes calls in FileSave.
        CurrentServerInformation.ServerForm = (ServerForm)BitConverter.ToInt32(Tmpbytes, 0);

        Tmpbytes.Initialize();
        ServerFile.Read(Tmpbytes, 0, size);
        CurrentServerInformation.RepresentCharacter = (CharacterType)BitConverter.ToInt32(Tmpbytes, 0);

        // ServerInformation marks StartPosition as NonSerialized, but here it is read back as its
        // own BinaryFormatter object between the two header ints.
        CurrentServerInformation.StartPosition = (LVector2)bf.Deserialize(ServerFile);

        Tmpbytes.Initialize();
        ServerFile.Read(Tmpbytes, 0, size);
        CurrentServerInformation.StartAreaID = BitConverter.ToInt32(Tmpbytes, 0);

        // Area
        Tmpbytes.Initialize();
        ServerFile.Read(Tmpbytes, 0, size);
        AreasCount = BitConverter.ToInt32(Tmpbytes, 0);
        // Each area entry is an int key followed by a serialized AreaInformation. The count read
        // just before sets the number of entries, and Add throws on a duplicate key.
        for (int i = 0; i < AreasCount; i++)
        {
            Tmpbytes.Initialize();
            ServerFile.Read(Tmpbytes, 0, size);
            int AreaKey = BitConverter.ToInt32(Tmpbytes, 0);

            CurrentServerInformation.AreasInfo.Add(AreaKey,
                (AreaInformation)bf.Deserialize(ServerFile));
        }


        // Server Piece, 질량체의 row, column 정보 처리
        Tmpbytes.Initialize();
        ServerFile.Read(Tmpbytes, 0, size);
        ServerPiecesCount = BitConverter.ToInt32(Tmpbytes, 0);
        for (int i = 0; i < ServerPiecesCount; i++)
        {
            Tmpbytes.Initialize();
            ServerFile.Read(Tmpbytes, 0, size);
            int ObjectID = BitConverter.ToInt32(Tmpbytes, 0);

            // The position is taken after the key and before the object, so FileModify can seek
            // straight to the object and overwrite it. For example, if the key ends at byte 200,
            // the cursor stores 200 and the object starts there.
            CurrentServerInformation.ServerPiecesCursor.Add(ObjectID, ServerFile.Position);
            CurrentServerInformation.ServerPiecesInfo.Add(ObjectID,
                (ServerPieceInformation)bf.Deserialize(ServerFile));
        }


        // Change Point
        Tmpbytes.Initialize();
        ServerFile.Read(Tmpbytes, 0, size);
        ChangePointsCount = BitConverter.ToInt32(Tmpbytes, 0);
        for (int i = 0; i < ChangePointsCount; i++)
        {
            Tmpbytes.Initialize();
            ServerFile.Read(Tmpbytes, 0, size);
            int ObjectID = BitConverter.ToInt32(Tmpbytes, 0);

            // Change point positions are recorded the same way as server piece positions, between
            // each key and its object.
            CurrentServerInformation.ChangePointsCursor.Add(ObjectID, ServerFile.Position);
            CurrentServerInformation.ChangePointsInfo.Add(ObjectID,
                (ChangePointInformation)bf.Deserialize(ServerFile));
        }

        // Router Point
        Tmpbytes.Initialize();
        ServerFile.Read(Tmpbytes, 0, size);
        RouterPointsCount = BitConverter.ToInt32(Tmpbytes, 0);
        for (int i = 0; i < RouterPointsCount; i++)
        {
            Tmpbytes.Initialize();
            ServerFile.Read(Tmpbytes, 0, size);
            int ObjectID = BitConverter.ToInt32(Tmpbytes, 0);

            // Router point cursors are the ones used by RouterPoint's FileModify call to rewrite a
            // single released point.
            CurrentServerInformation.RouterPointsCursor.Add(ObjectID, ServerFile.Position);
            CurrentServerInformation.RouterPointsInfo.Add(ObjectID,
                (RouterPointInformation)bf.Deserialize(ServerFile));
        }
    }


    /// <summary>
    /// Clears the caller's dictionary and copies in either the server piece entries or the router
    /// point entries. The parameter is dynamic, so one method accepts either dictionary type and
    /// its members are resolved at run time. For any other offset type the caller's dictionary is
    /// left empty.
    /// </summary>
    public void GetFileData(ServerInformation.OffsetType offsetType, dynamic DataInfo)
    {
        DataInfo.Clear();

        switch (offsetType)
        {
            case ServerInformation.OffsetType.ServerPiece:
                foreach (int sid in CurrentServerInformation.ServerPiecesInfo.Keys)
                {
                    DataInfo.Add(sid, CurrentServerInformation.ServerPiecesInfo[sid]);
                }
                break;

            case ServerInformation.OffsetType.RouterPoint:
                foreach (int rid in CurrentServerInformation.RouterPointsInfo.Keys)
                {
                    DataInfo.Add(rid, CurrentServerInformation.RouterPointsInfo[rid]);
                }
                break;
        }
    }

    /// <summary>
    /// Overwrites each loaded server piece or router point entry with the caller's value for the
    /// same key. A key missing from DataInfo throws, and extra keys in DataInfo are ignored.
    /// </summary>
    public void SetFileData(ServerInformation.OffsetType offsetType, dynamic DataInfo)
    {
        switch (offsetType)
        {
            case ServerInformation.OffsetType.ServerPiece:
                int[] sids = new int[CurrentServerInformation.ServerPiecesInfo.Keys.Count];
                // The keys are copied into an array first, so the dictionary is not being
                // enumerated while its values are written.
                CurrentServerInformation.ServerPiecesInfo.Keys.CopyTo(sids, 0);
                for (int i = 0; i < sids.Length; ++i)
                {
                    CurrentServerInformation.ServerPiecesInfo[sids[i]] =
                        DataInfo[sids[i]];
                }
                break;

            case ServerInformation.OffsetType.RouterPoint:
                int[] rids = new int[CurrentServerInformation.RouterPointsInfo.Keys.Count];
                CurrentServerInformation.RouterPointsInfo.Keys.CopyTo(rids, 0);
                for (int i = 0; i < rids.Length; ++i)
                {
                    CurrentServerInformation.RouterPointsInfo[rids[i]] =
                        DataInfo[rids[i]];
                }
                break;
        }
    }

    /// <summary>
    /// 파일을 열어서 수정후 세이브했다면 File close
    /// </summary>
    public void FileModify()
    {
        // Writes every server piece and router point back at the positions recorded by FileOpen,
        // and leaves the stream open. Each in-place write depends on the entry serializing to the
        // same byte length it had when it was read; a longer entry would spill into the next key.
        if (ServerFile == null)
        {
            Debug.Log("File Not Open");
            return;
        }

        BinaryFormatter bf = new BinaryFormatter();


        // Cheker, Unly editor and save system
        foreach (int key in CurrentServerInformation.ServerPiecesInfo.Keys)
        {
            ServerFile.Seek(CurrentServerInformation.ServerPiecesCursor[key], SeekOrigin.Begin);
            bf.Serialize(ServerFile, CurrentServerInformation.ServerPiecesInfo[key]);
        }
        foreach (int key in CurrentServerInformation.RouterPointsInfo.Keys)
        {
            ServerFile.Seek(CurrentServerInformation.RouterPointsCursor[key], SeekOrigin.Begin);
            bf.Serialize(ServerFile, CurrentServerInformation.RouterPointsInfo[key]);
        }
    }

    /// <summary>
    /// Rewrites a single entry. It seeks to the position FileOpen recorded for objectID and
    /// serializes ModifyData there. An ID that FileOpen never read is missing from the cursor
    /// dictionary, so the lookup throws.
    /// </summary>
    public void FileModify<T>(ServerInformation.OffsetType offsetType, int objectID, T ModifyData) where T : struct
    {
        if (ServerFile == null)
        {
            Debug.Log("File Not Open");
            return;
        }

        BinaryFormatter bf = new BinaryFormatter();
        

        switch (offsetType)
        {
            case ServerInformation.OffsetType.ServerPiece:
                ServerFile.Seek(CurrentServerInformation.ServerPiecesCursor[objectID], SeekOrigin.Begin);
                break;

            case ServerInformation.OffsetType.RouterPoint:
                ServerFile.Seek(CurrentServerInformation.RouterPointsCursor[objectID], SeekOrigin.Begin);
                break;
        }
        bf.Serialize(ServerFile, ModifyData);



    }

    // 파일 저장 컴포넌트 사용후 FileClose로 닫을 것.
    public void FileSave(string serverName, ServerInformation ServerInfo)
    {
        FilePath(serverName);


        // 파일 경로 없으면 만듦.
        if (!Directory.Exists(StandardDirectoryPath))
        {
            Directory.CreateDirectory(StandardDirectoryPath);
        }

        // FileMode.Create truncates any existing standard file, so every call writes the whole
        // layout from scratch.
        ServerFile = new FileStream(StandardFilePath, FileMode.Create, FileAccess.Write);
        BinaryFormatter bf = new BinaryFormatter();


        // Each section begins with its entry count, which FileOpen uses as its loop bound, so the
        // counts are taken from the same dictionaries that are written below.
        int AreasCount = ServerInfo.AreasInfo.Count;
        int ServerPiecesCount = ServerInfo.ServerPiecesInfo.Count;
        int ChangePointsCount = ServerInfo.ChangePointsInfo.Count;
        int RouterPointsCount = ServerInfo.RouterPointsInfo.Count;


        int size = sizeof(int);
        byte[] Tmpbytes = new byte[size];


        Tmpbytes.Initialize();
        // GetBytes returns a new four-byte array that replaces the buffer. The enum is cast to int
        // so that it fills exactly the four-byte slot FileOpen reads.
        Tmpbytes = BitConverter.GetBytes((int)ServerInfo.ServerForm);
        ServerFile.Write(Tmpbytes, 0, size);

        Tmpbytes.Initialize();
        Tmpbytes = BitConverter.GetBytes((int)ServerInfo.RepresentCharacter);
        ServerFile.Write(Tmpbytes, 0, size);

        // StartPosition is written between the representative character and StartAreaID, the same
        // place where FileOpen deserializes it.
        bf.Serialize(ServerFile, ServerInfo.StartPosition);

        Tmpbytes.Initialize();
        Tmpbytes = BitConverter.GetBytes(ServerInfo.StartAreaID);
        ServerFile.Write(Tmpbytes, 0, size);

        // Server Area
        Tmpbytes.Initialize();
        Tmpbytes = BitConverter.GetBytes(AreasCount);
        ServerFile.Write(Tmpbytes, 0, size);
        // Entries are written in dictionary order. FileOpen keys each entry by its stored int, so
        // that order has no effect on reading.
        foreach (int key in ServerInfo.AreasInfo.Keys)
        {
            Tmpbytes.Initialize();
            Tmpbytes = BitConverter.GetBytes(key);
            ServerFile.Write(Tmpbytes, 0, size);
            bf.Serialize(ServerFile, ServerInfo.AreasInfo[key]);
        }

        // Server Piece, 질량체의 row, column 정보 처리
        Tmpbytes.Initialize();
        Tmpbytes = BitConverter.GetBytes(ServerPiecesCount);
        ServerFile.Write(Tmpbytes, 0, size);
        foreach (int key in ServerInfo.ServerPiecesInfo.Keys)
        {
            Tmpbytes.Initialize();
            Tmpbytes = BitConverter.GetBytes(key);
            ServerFile.Write(Tmpbytes, 0, size);
            bf.Serialize(ServerFile, ServerInfo.ServerPiecesInfo[key]);
        }


        // Change Point
        Tmpbytes.Initialize();
        Tmpbytes = BitConverter.GetBytes(ChangePointsCount);
        ServerFile.Write(Tmpbytes, 0, size);
        foreach (int key in ServerInfo.ChangePointsInfo.Keys)
        {
            Tmpbytes.Initialize();
            Tmpbytes = BitConverter.GetBytes(key);
            ServerFile.Write(Tmpbytes, 0, size);
            bf.Serialize(ServerFile, ServerInfo.ChangePointsInfo[key]);
        }

        // Router Point
        Tmpbytes.Initialize();
        Tmpbytes = BitConverter.GetBytes(RouterPointsCount);
        ServerFile.Write(Tmpbytes, 0, size);
        // Router points come last; after them the stream is closed, so this method does not leave
        // a stream open for FileModify.
        foreach (int key in ServerInfo.RouterPointsInfo.Keys)
        {
            Tmpbytes.Initialize();
            Tmpbytes = BitConverter.GetBytes(key);
            ServerFile.Write(Tmpbytes, 0, size);
            bf.Serialize(ServerFile, ServerInfo.RouterPointsInfo[key]);
        }

        // 스트림 닫기.
        ServerFile.Close();
    }

    public void FileClose()
    {
        // Does nothing when no stream has been assigned yet.
        if (ServerFile != null)
            ServerFile.Close();
    }
}
