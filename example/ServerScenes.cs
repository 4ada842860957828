// Scene builders for play: LoadServer (kept into the server scene by LoadSystem) and the server scenes.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    /// <summary>Sets a private [SerializeField] field, as the inspector does.</summary>
    static void Serialized(Component component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }

    static void LoadServer()
    {
        Make<LoadSystem>("LoadSystem");
        Make<KeyReceiveSystem>("KeyReceiveSystem").playFirst = true;

        Transform ui = Make<UISystem>("UISystem", ui: true).transform;

        var esc = Panel<EscMenuUISystem>(ui, UISystem.Type.EscMenu);
        Buttons<EscMenuWindowButton>(esc, 3);

        SettingWindow(ui);

        var record = Panel<FileRecordUISystem>(ui, UISystem.Type.FileRecord);
        record.ServerPieceStateText = Label(Window(record), "", "ServerPieceState");
        record.RouterPointStateText = Label(Window(record), "", "RouterPointState");
        Buttons<FileRecordWindowButton>(record, 2, column: false);

        var check = Panel<RecordCheckUISystem>(ui, UISystem.Type.RecordCheck);
        Buttons<RecordCheckWindowButton>(check, 2, column: false);

        var notification = Make<NotificationUISystem>("Notification", ui, ui: true);
        notification.UISystemType = UISystem.Type.Notification;
        foreach (NotificationUISystem.NotificationType type in Enum.GetValues(typeof(NotificationUISystem.NotificationType)))
        {
            var window = Make<NotificationWindow>(type.ToString(), notification.transform, ui: true);
            window.type = type;
            Label(window.transform, type.ToString());
        }

        var timer = Panel<TimerUISystem>(ui, UISystem.Type.Timer, selectable: false);
        Window(timer).gameObject.AddComponent<GridLayoutGroup>();
        for (int i = 0; i < 3; i++)
        {
            var text = Make<Text>("TimerText" + i, Window(timer), ui: true);
            text.gameObject.AddComponent<TimerText>();
        }

        var present = Make<PresentCharacterUISystem>("PresentCharacter", ui, ui: true);
        present.UISystemType = UISystem.Type.PresentCharacter;
        for (int c = 0; c < Player.CharacterCount; c++)
        {
            var window = Make<PresentCharacterWindow>(((Player.CharacterType)c) + "Guide", present.transform, ui: true);
            window.presentType = (Player.CharacterType)c;
            foreach (PresentCharacterPage.PresentPageType type in Enum.GetValues(typeof(PresentCharacterPage.PresentPageType)))
            {
                var page = Make<PresentCharacterPage>(type + "Page", window.transform, ui: true);
                page.pageType = type;
                Make<PresentCharacterElement>("Element", page.transform, ui: true).gameObject.AddComponent<Image>();
            }
        }

        var inclusive = Panel<InclusiveChangeUISystem>(ui, UISystem.Type.InclusiveChange);
        inclusive.IconListTransform = Make("IconList", Window(inclusive), ui: true).transform;
        Options<CharacterIcon>(inclusive, inclusive.IconListTransform, Player.CharacterCount,
            (icon, i) => icon.CharacterImage = Make<Image>("CharacterImage", icon.transform, ui: true), column: false);

        var particles = Make<ParticleSystem>("ParticleSystem");
        particles.ParticleModel = Prefab(particles.transform, "Particle", typeof(Particle), typeof(Rigidbody2D), typeof(SpriteRenderer));
        var packets = Make<PacketCurator>("PacketCurator");
        packets.PacketModel = Prefab(packets.transform, "Packet", typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Packet));
        packets.PacketModel.tag = "Packet";
        packets.PacketModel.GetComponent<BoxCollider2D>().isTrigger = true;
        packets.PacketModel.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
    }

    /// <summary>A solid or trigger box on a tag and layer.</summary>
    static GameObject Box(string name, Transform parent, float x, float y, float width, float height, string tag, bool trigger = false)
    {
        GameObject go = Make(name, parent, x, y);
        go.tag = tag;
        go.layer = LayerMask.NameToLayer(tag);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>A Platform tilemap with a solid collider: characters stand and walk on it.</summary>
    static void Platform(Transform parent, string name, float x, float y, float width, float height)
    {
        GameObject go = Box(name, parent, x, y, width, height, "Platform");
        go.AddComponent<Tilemap>();
        go.AddComponent<Platform>();
    }

    /// <summary>A trigger zone with a sprite and its script; Normal/Active/Unactive sprites are blank placeholders.</summary>
    static T Zone<T>(string name, Transform parent, float x, float y, float width, float height, string tag = "Untagged") where T : Component
    {
        GameObject go = Box(name, parent, x, y, width, height, tag, true);
        go.AddComponent<SpriteRenderer>();
        T component = go.AddComponent<T>();
        foreach (string field in new[] { "NormalSprite", "ActiveSprite", "UnactiveSprite" })
            typeof(T).GetField(field)?.SetValue(component, Blank(name + field.Replace("Sprite", "")));
        return component;
    }

    /// <summary>One builder for every server name; IDs match the standard server files.</summary>
    static void ServerScene()
    {
        GameObject player = Make("Player", null, -12, -8.5f);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<SpriteRenderer>();
        var sprites = player.AddComponent<PlayerSprites>();
        sprites.sprites = new Sprite[10];
        for (int i = 0; i < sprites.sprites.Length; i++) sprites.sprites[i] = Blank("Player" + i);
        player.AddComponent<CollisionDetector>();
        foreach (Type type in new[] { typeof(Player1), typeof(Player2), typeof(Player3), typeof(Player4), typeof(Player5), typeof(Player6), typeof(Player7), typeof(Player8) })
            ((Behaviour)player.AddComponent(type)).enabled = false;
        Make<SpriteRenderer>("ChangeEffect", player.transform).gameObject.AddComponent<ChangeEffect>();
        Make<SpriteRenderer>("SkillEffect", player.transform);
        foreach (BoxRay.RayType type in Enum.GetValues(typeof(BoxRay.RayType)))
        {
            var ray = Make<BoxRay>(type + "BoxRay", player.transform);
            ray.type = type;
            var box = ray.gameObject.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = type == BoxRay.RayType.Push || type == BoxRay.RayType.Pint ? new Vector2(1f, 0.9f) : new Vector2(0.9f, 1f);
        }

        var play = Make<PlaySystem>("PlaySystem");
        play.PlayerObject = player;
        play.ServerComponent = play.gameObject.AddComponent<Server>();

        play.Camera = Make<ServerSceneCamera>("ServerSceneCamera");
        Transform sceneries = Make("Sceneries", play.Camera.transform).transform;
        foreach (Server.ServerForm form in Enum.GetValues(typeof(Server.ServerForm)))
            Make<SpriteRenderer>("Scenery" + form, sceneries).sprite = Blank("Scenery" + form, 36, 20);

        // Rooms 1 and 2 side by side in groups 1 and 2; room 3 above room 2, room 4 right of room 2
        // and room 5 above room 4. Rooms 2 to 5 make one group in 하123; in 하135 room 5 has a group of its own.
        // The rooms are made first so that they wake before AreaSystem, as a script execution order would have it.
        var centres = new (float x, float y)[] { (0, 0), (36, 0), (36, 20), (72, 0), (72, 20) };
        var rooms = new Area[centres.Length];
        for (int id = 1; id <= rooms.Length; id++)
        {
            rooms[id - 1] = Make<Area>("Area" + id, null, centres[id - 1].x, centres[id - 1].y);
            Serialized(rooms[id - 1], "areaID", id);
        }
        var areas = Make<AreaSystem>("AreaSystem");
        areas.startAreaID = 1;
        foreach (Area room in rooms) room.transform.parent = areas.transform;
        Transform area1 = areas.transform.GetChild(0), area2 = areas.transform.GetChild(1);
        Platform(area1, "Floor", 0, -9.5f, 36, 1);
        // A ceiling over the start, for characters that fall upward.
        Platform(area1, "Ceiling", -12, 9.5f, 12, 1);
        Platform(area1, "Wall", -17.5f, 0, 1, 20);
        Platform(area2, "Floor", 0, -9.5f, 36, 1);
        Platform(area2, "Wall", 17.5f, 0, 1, 20);

        // Room 1: the character picker at the start, a skill zone, boxes for Pink, a spike by the wall.
        Zone<InclusiveChangePoint>("InclusiveChangePoint", area1, -12, -8.5f, 1, 1);
        Zone<SkillPoint>("SkillPoint", area1, -2, -6, 4, 6);
        Zone<TeleportBox>("TeleportBox", area1, 3, -6, 1, 1, "TeleportBox");
        Zone<TeleportBox>("TeleportBoxA", area1, -11, -8.5f, 1, 1, "TeleportBox");
        Zone<TeleportBox>("TeleportBoxB", area1, -7, -8.5f, 1, 1, "TeleportBox");
        Zone<TeleportBox>("TeleportBoxC", area1, -3, -8.5f, 1, 1, "TeleportBox");
        // Room 2: a skill zone by the wall, for turning gravity onto the wall.
        Zone<SkillPoint>("WallSkillPoint", area2, 15.5f, -6, 3, 6);
        GameObject spike = Box("Spike", area1, -16, -8.75f, 1, 0.5f, "Spike");
        spike.AddComponent<Tilemap>();
        spike.AddComponent<Spike>().particularCharacter = Player.CharacterType.Unoffered;

        ProgressPoints(area1, area2);
        Gimmicks(area1, area2);
    }

    /// <summary>Save, record, change and router points and server pieces.</summary>
    static partial void ProgressPoints(Transform area1, Transform area2);

    /// <summary>One of each gimmick.</summary>
    static partial void Gimmicks(Transform area1, Transform area2);
}
