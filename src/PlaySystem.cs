/*
 * Runs play in a server scene: it enables one of eight Player components on PlayerObject, lets
 * interaction objects claim the Space key, and keeps a save state (position, character, area, gaze
 * and gravity axes) that RetryPlay restores. When EditSystem.EditAndSaveBit is false, Awake opens
 * the server file named by ServerSystem, loads the piece and router-point dictionaries and places
 * the player at the stored start, and OnDestroy closes that file. ServerInformationModify changes
 * the dictionaries in memory, SetSaveState hands them to the server file at a save point, and
 * ServerInformationRecord commits them along with the ServerSystem and SinabroSystem files.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlaySystem : MonoBehaviour
{
    /// <summary>
    /// Listeners are raised only by a real character change, not during Awake and not when the
    /// requested character is already current.
    /// </summary>
    public delegate void CharacterChangeNotifyFunction();
    public static event CharacterChangeNotifyFunction CharacterChangeNotify;

    public GameObject PlayerObject;
    /// <summary>
    /// Maps each of the eight colour types to its Player component on PlayerObject; CharacterChange
    /// switches characters by toggling enabled on these entries.
    /// </summary>
    private Dictionary<Player.CharacterType, Player> PlayerCharacterComponent;
    public Server ServerComponent;
    public ServerSceneCamera Camera;
    /// <summary>
    /// Works as a stack: the object registered last is the one InteractionObjectActive triggers.
    /// </summary>
    List<IInteractionableObject> OnInteractionObjects;

    public Dictionary<int, ServerPieceInformation> ServerPiecesInfo;
    public Dictionary<int, RouterPointInformation> RouterPointsInfo;

    /// <summary>
    /// Becomes true at the first successful SetSaveState and is never reset here; RetryPlay reads
    /// it to decide whether to drop the pending-modification flag.
    /// </summary>
    bool savePointPass;    
    /// <summary>
    /// True only while Awake runs, so CharacterChange just applies the colour, with no sound,
    /// effect, notification or event.
    /// </summary>
    bool initLoad;

    public static PlaySystem Component;

    private void Awake()
    {
        // Must be set before the CharacterChange calls below.
        initLoad = true;
        // The dictionary must exist before CharacterChange or GetEnableCharacter index it.
        SetPlayerComponents();
        OnInteractionObjects = new List<IInteractionableObject>();
        AxisFixGazeDirection = new sbyte[] { Player.DirSbyteNone, Player.DirSbyteNone };
        AxisGravityDirection = new sbyte[] { Player.DirSbyteNone, Player.DirSbyteNone };
        CurrentNewCollectPieceCount = 0;
        NewCollectPieceCount = 0;
        ServerPiecesInfo = new Dictionary<int, ServerPieceInformation>();
        RouterPointsInfo = new Dictionary<int, RouterPointInformation>();
        ServerInformationModifyReady = false;
        savePointPass = false;
        SavePointActiveReady = true;


        Component = this;        
        if (!EditSystem.EditAndSaveBit)
        {
            ServerSystem server = ServerSystem.Component;
            // The file is created if needed and then stays open until OnDestroy closes it.
            ServerComponent.TryFileCreate(server.CurrentServerName);
            ServerComponent.FileOpen(server.CurrentServerName);

            //SaveData
            SavePosition = new Vector2(ServerComponent.Information.StartPosition.x, ServerComponent.Information.StartPosition.y);
            SaveAreaID = ServerComponent.Information.StartAreaID;
            ServerComponent.GetFileData(ServerInformation.OffsetType.ServerPiece, ServerPiecesInfo);
            ServerComponent.GetFileData(ServerInformation.OffsetType.RouterPoint, RouterPointsInfo);

            // The mismatch is only logged; the character stored in the file is the one used.
            if (ServerComponent.Information.RepresentCharacter != server.CurrentServerRepresentCharacter)
            {
                Debug.Log("Difference Between Select Scene And File");
            }

            // With initLoad true, CharacterChange returns before it assigns CurrentCharacterType,
            // so the two lines below set it by hand.
            CharacterChange(ServerComponent.Information.RepresentCharacter);
            Player.CharacterType chr = ServerComponent.Information.RepresentCharacter;
            SaveCharacterType = chr;
            CurrentCharacterType = chr;

            PlayerObject.transform.position = SavePosition;


        }
        else
        {
            // In edit mode the player's scene position becomes the save point, and the character
            // is whichever component the scene already has enabled.
            SavePosition = PlayerObject.transform.position;
            Player.CharacterType chr = GetEnableCharacter();
            SaveCharacterType = chr;
            CurrentCharacterType = chr;

            CharacterChange(CurrentCharacterType);
            
        }


        
        initLoad = false;
    }

    /// <summary>
    /// Uses the same condition as Awake, so the file is closed only when Awake opened it.
    /// </summary>
    private void OnDestroy()
    {
        if (!EditSystem.EditAndSaveBit)
        {
            ServerComponent.FileClose();
        }
    }

    public void SetPlayerComponents()
    {
        PlayerCharacterComponent = new ();
        PlayerCharacterComponent.Add(Player.CharacterType.Skyblue, PlayerObject.GetComponent<Player1>());
        PlayerCharacterComponent.Add(Player.CharacterType.Emerald, PlayerObject.GetComponent<Player2>());
        PlayerCharacterComponent.Add(Player.CharacterType.Coralpink, PlayerObject.GetComponent<Player3>());
        PlayerCharacterComponent.Add(Player.CharacterType.Pink, PlayerObject.GetComponent<Player4>());
        PlayerCharacterComponent.Add(Player.CharacterType.LightBrown, PlayerObject.GetComponent<Player5>());
        PlayerCharacterComponent.Add(Player.CharacterType.Dandelion, PlayerObject.GetComponent<Player6>());
        PlayerCharacterComponent.Add(Player.CharacterType.Jadeblue, PlayerObject.GetComponent<Player7>());
        PlayerCharacterComponent.Add(Player.CharacterType.Ivory, PlayerObject.GetComponent<Player8>());
    }

    /// <summary>
    /// Returns the first enabled component in key enumeration order, or Unoffered when none is
    /// enabled.
    /// </summary>
    Player.CharacterType GetEnableCharacter()
    {
        foreach (Player.CharacterType chr in PlayerCharacterComponent.Keys)
        {
            if (PlayerCharacterComponent[chr].enabled == true)
            {
                return chr;
            }
        }
        return Player.CharacterType.Unoffered;
    }

    /// <summary>
    /// While any object is registered, Space is blocked for the player. With two overlapping
    /// objects registered, leaving one keeps Space blocked until the second is also removed.
    /// </summary>
    public void RegisterOrClearInteractionObject(IInteractionableObject InteractionObject, bool isRegister)
    {
        if (isRegister == true)
        {
            OnInteractionObjects.Add(InteractionObject);
            Player.ableKey[KeyCode.Space] = false;
        }
        else
        {
            OnInteractionObjects.Remove(InteractionObject);
            if (OnInteractionObjects.Count <= 0)
            {
                Player.ableKey[KeyCode.Space] = true;
            }
        }
    }
    public void InteractionObjectActive()
    {
        if (OnInteractionObjects.Count > 0)
        {
            // Only the most recently registered object receives the event.
            OnInteractionObjects[OnInteractionObjects.Count - 1].InteractionEvent();
        }
    }
    //캐릭터 변경시 Effect
    public void CharacterChange(Player.CharacterType changeCharacter)
    {

        // Old off first, new on second, so if both types are the same the component ends up
        // enabled.
        PlayerCharacterComponent[CurrentCharacterType].enabled = false;
        PlayerCharacterComponent[changeCharacter].enabled = true;
        
        if (initLoad == true)
        {
            PlayerCharacterComponent[changeCharacter].ChangeColorReflect();
            return;
        }

        // An identical request gives a notification (not during a retry) and returns without
        // raising the event or re-arming SavePointActiveReady.
        if (changeCharacter == CurrentCharacterType)
        {
            Debug.Log("Character Is Identical");
            if (Player.IsRetrying == false)
            {
                UISystem.Component.EventOperation(UISystem.Type.Notification,
                NotificationUISystem.NotificationType.IdenticalCharacter);              
            }
            return;
        }
      
        CurrentCharacterType = changeCharacter;
        
        // A retry restores the character silently, applying only its colour.
        if (Player.IsRetrying == false)
        {
            AudioSystem.Component.AudioAllocation(AudioSystem.ChannelType.SFX_Other,
            AudioSystem.SourceType.ChangePointActive);
            CurrentCharacterComponent.ChanracterChangeEffect();
        }
        else
        {
            CurrentCharacterComponent.ChangeColorReflect();
        }
        
        if (CharacterChangeNotify != null)
        {
            CharacterChangeNotify();
        }

        // After a real change the save point can be activated again.
        SavePointActiveReady = true;
    }
    
    /// <summary>
    /// Does nothing while the play formula is Elevation. Pieces collected since the last save move
    /// into the saved total: with 3 current and 2 saved, the result is 0 current and 5 saved.
    /// </summary>
    public void SetSaveState(Vector2 ChangePosition)
    {
        if (SinabroSystem.Component.CurrentPlayFormula != SinabroSystem.PlayFormulaType.Elevation)
        {
            SavePosition = ChangePosition;
            SaveCharacterType = CurrentCharacterType;
            SetSaveDirectionAndAxis();
            if (!EditSystem.EditAndSaveBit)
            {
                SaveAreaID = Camera.CurrentAreaID;
                NewCollectPieceCount += CurrentNewCollectPieceCount;
                CurrentNewCollectPieceCount = 0;

                ServerComponent.SetFileData(ServerInformation.OffsetType.ServerPiece, ServerPiecesInfo);
                ServerComponent.SetFileData(ServerInformation.OffsetType.RouterPoint, RouterPointsInfo);
            }

            savePointPass = true;
            SavePointActiveReady = false;
        }
    }

    /// <summary>
    /// CopyTo copies the elements, so later changes to Player's arrays do not change the saved
    /// ones.
    /// </summary>
    public void SetSaveDirectionAndAxis()
    {
        Player.AxisFixGazeDirection.CopyTo(AxisFixGazeDirection, 0);
        Player.AxisGravityDirection.CopyTo(AxisGravityDirection, 0);
        MoveAxis = Player.MoveAxis;
        GravityAxis = Player.GravityAxis;
    }

    //재시도시 사후 상태 설정
    public void RetryPlay()
    {
        // The position is restored before the character so the character change happens at the
        // save point.
        PlayerObject.transform.position = SavePosition;
        CharacterChange(SaveCharacterType);
        if (!EditSystem.EditAndSaveBit)
        {
            Camera.SwitchArea(SaveAreaID);
            CurrentNewCollectPieceCount = 0;
            // Reloading from the server file drops dictionary changes made since the last
            // SetSaveState, together with the zeroed piece count.
            ServerComponent.GetFileData(ServerInformation.OffsetType.ServerPiece, ServerPiecesInfo);
            ServerComponent.GetFileData(ServerInformation.OffsetType.RouterPoint, RouterPointsInfo);
        }
        
        // Before any save point has been passed, a retry also clears the pending-modification flag
        // set by ServerInformationModify.
        if (!savePointPass)
        {
            ServerInformationModifyReady = false;
        }
        SavePointActiveReady = false;

    }

    /// <summary>
    /// Saved copies of Player's axis state, written by SetSaveDirectionAndAxis; both arrays are
    /// created with two elements in Awake.
    /// </summary>
    public sbyte[] AxisFixGazeDirection { get; private set; }
    public sbyte[] AxisGravityDirection { get; private set; }
    public sbyte MoveAxis { get; private set; }
    public sbyte GravityAxis { get; private set; }
    /// <summary>
    /// Pieces confirmed at save points but not yet added to the SinabroSystem file total;
    /// CurrentNewCollectPieceCount holds those collected since the last save point.
    /// </summary>
    public int NewCollectPieceCount { get; private set; }
    public bool ServerInformationModifyReady { get; private set; }
    public bool SavePointActiveReady { get; private set; }
    private int CurrentNewCollectPieceCount { get; set; }

    /// <summary>
    /// Throws if CurrentCharacterType has no entry in the dictionary.
    /// </summary>
    public Player CurrentCharacterComponent
    {
        get { return PlayerCharacterComponent[CurrentCharacterType]; }
    }
    public Player.CharacterType CurrentCharacterType { get; private set; }
    public Vector2 SavePosition { get; private set; }
    public Player.CharacterType SaveCharacterType { get; private set; }
    public int SaveAreaID { get; private set; }

    /// <summary>
    /// modifyData must be the information type that matches type, or the cast throws. The indexer
    /// adds or replaces, and each ServerPiece call counts one piece, even for an id that was
    /// already set.
    /// </summary>
    public void ServerInformationModify(ServerInformation.OffsetType type, int id, object modifyData)
    {
        switch (type)
        {
            case ServerInformation.OffsetType.ServerPiece:
                ServerPiecesInfo[id] = (ServerPieceInformation)modifyData;
                CurrentNewCollectPieceCount += 1;
                break;
            case ServerInformation.OffsetType.RouterPoint:
                RouterPointsInfo[id] = (RouterPointInformation)modifyData;
                break;
        }
        ServerInformationModifyReady = true;
        SavePointActiveReady = true;
    }
    /// <summary>
    /// Writes both dictionaries to the server file and commits it, then commits the ServerSystem
    /// file, then adds the saved piece count to the current Sinabro slot and rewrites that slot.
    /// </summary>
    public void ServerInformationRecord()
    {
        //Server
        ServerComponent.SetFileData(ServerInformation.OffsetType.ServerPiece, ServerPiecesInfo);
        ServerComponent.SetFileData(ServerInformation.OffsetType.RouterPoint, RouterPointsInfo);
        ServerComponent.FileModify();

        //ServerSystem
        ServerSystem.Component.FileModify();

        //Sinabro        
        SinabroSystem.Component.CurrentFileInformation.collectPieceCount += NewCollectPieceCount;
        // Zeroed right after it is added, so the next record does not count the same pieces twice:
        // with a slot total of 10 and 5 new, the slot becomes 15 and the counter 0.
        NewCollectPieceCount = 0;
        SinabroSystem.Component.FileModifyToFileInformation();


        ServerInformationModifyReady = false;
        SavePointActiveReady = true;
    }

    /// <summary>
    /// Builds a new ServerInformation from the live scene instead of the loaded dictionaries. It
    /// needs an object named "ServerContent", and two children of one kind sharing an ID make
    /// Dictionary.Add throw.
    /// </summary>
    public void SaveServerInformation(ServerSystem.ServerTable currentSavableServer, Server.ServerForm currentServerForm, bool isAccessible)
    {
        GameObject ServerContent = GameObject.Find("ServerContent");

        //ServerInformation
        ServerInformation information = new ServerInformation();
        information.ServerForm = currentServerForm;
        information.RepresentCharacter = CurrentCharacterType;
        information.StartPosition = new LVector2(PlayerObject.transform.position.x, PlayerObject.transform.position.y);
        information.StartAreaID = AreaSystem.Component.startAreaID;
        information.AreasInfo = AreaSystem.Component.GetAreasInfo();
        foreach (ServerPiece piece in ServerContent.GetComponentsInChildren<ServerPiece>())
        {
            information.ServerPiecesInfo.Add(piece.ID, piece.Information);
        }
        foreach (ChangePoint point in ServerContent.GetComponentsInChildren<ChangePoint>())
        {
            information.ChangePointsInfo.Add(point.ID, point.Information);
        }
        foreach (RouterPoint point in ServerContent.GetComponentsInChildren<RouterPoint>())
        {
            information.RouterPointsInfo.Add(point.ID, point.Information);
        }
        ServerComponent.FileSave(ServerSystem.ServerName[currentSavableServer], information);

        //ServerIconInformation
        ServerIconInformation iconInformation = new ServerIconInformation(isAccessible, CurrentCharacterType, information.ServerPiecesInfo.Count, 0, null);
        // The icon records the accessibility flag, the current character and the number of pieces
        // found under ServerContent.
        ServerSystem.Component.FileSave(currentSavableServer, iconInformation);
    }
}
