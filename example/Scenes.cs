// Scene builders: each makes only the objects and inspector values that the scripts look up.
// Creation order is Awake order.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    public const string Intro = "Intro";

    /// <summary>
    /// Each scene name is mapped to a builder; Host calls the builder when that scene loads.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene(Intro, () => Make<IntroSystem>("IntroSystem"));
        Host.RegisterScene("InitialScene", InitialScene);
        Host.RegisterScene("SelectServer", SelectServer);
        Host.RegisterScene("LoadServer", LoadServer);
        // Every server name shares the ServerScene builder, so all server scenes get the same
        // layout.
        foreach (string server in ServerSystem.ServerName.Values)
            Host.RegisterScene(server, ServerScene);
    }

    /// <summary>SceneSystem, SinabroSystem and AudioSystem: kept across scenes once the first copies are reserved.</summary>
    static void Systems()
    {
        var scene = Make<SceneSystem>("SceneSystem");
        scene.LoadingUI = Make("LoadingUI", scene.transform, ui: true);
        scene.LoadingImage = Make<Image>("LoadingImage", scene.LoadingUI.transform, ui: true);

        Make<SinabroSystem>("SinabroSystem");

        var audio = Make<AudioSystem>("AudioSystem");
        // Each clip is stored at the index of its enum value. The array is filled completely only
        // when the values run from 0 to Length-1.
        Array types = Enum.GetValues(typeof(AudioSystem.SourceType));
        audio.AudioClips = new AudioClip[types.Length];
        foreach (AudioSystem.SourceType type in types)
            audio.AudioClips[(int)type] = Clip(type.ToString());
        foreach (AudioSystem.ChannelType type in Enum.GetValues(typeof(AudioSystem.ChannelType)))
        {
            var channel = Make<AudioChannel>(type.ToString(), audio.transform);
            channel.type = type;
            // Each channel gets three AudioSource children.
            for (int i = 0; i < 3; i++) Make<AudioSource>("Source" + i, channel.transform);
        }
    }

    static void InitialScene()
    {
        // Systems are made first, so under creation-order Awake they wake before the UI that
        // follows.
        Systems();
        Make<KeyReceiveSystem>("KeyReceiveSystem");

        Transform ui = Make<UISystem>("UISystem", ui: true).transform;

        var check = Panel<InitialCheckUISystem>(ui, UISystem.Type.InitialCheck, initialSelect: true);
        Label(Window(check), "Press Space");

        var initial = Panel<InitialSelectUISystem>(ui, UISystem.Type.InitialSelect);
        // Five buttons take the enum values 0 to 4 and are linked in one column.
        Buttons<InitialSelectWindowButton>(initial, 5);

        SettingWindow(ui);

        var files = Panel<FileSelectUISystem>(ui, UISystem.Type.FileSelect);
        files.IconListTransform = Make("IconList", Window(files), ui: true).transform;
        // Eight file icons go in a column under the icon list, each with a text and two images.
        Options<FileIcon>(files, files.IconListTransform, 8, (icon, i) =>
        {
            icon.FileText = Label(icon.transform, "");
            icon.ProgressImage = Make<Image>("Progress", icon.transform, ui: true);
            icon.PlayFomulaImage = Make<Image>("PlayFomula", icon.transform, ui: true);
        });

        var option = Panel<FileOptionSelectUISystem>(ui, UISystem.Type.FileOptionSelect);
        option.FileTypeText = Label(Window(option), "", "FileType");
        option.ButtonListTransform = Make("ButtonList", Window(option), ui: true).transform;
        var optionButtons = Buttons<FileOptionSelectWindowButton>(option, 3, parent: option.ButtonListTransform);
        // Generate stands alone; WriteOn and WriteOff link to each other.
        optionButtons[0].DownSelectOption = null;
        optionButtons[1].UpSelectOption = null;

        var formula = Panel<PlayFomulaSelectUISystem>(ui, UISystem.Type.PlayFomulaSelect);
        Options<PlayFomulaSelectWindowButton>(formula, Window(formula), 3, (b, i) =>
        {
            b.playFomula = (SinabroSystem.PlayFormulaType)i;
            Label(b.transform, b.playFomula.ToString());
        });

        var writeOff = Panel<WriteOffCheckUISystem>(ui, UISystem.Type.WriteOffCheck);
        Buttons<WriteOffCheckWindowButton>(writeOff, 2, column: false);

        var camera = Make<InitialSceneCamera>("InitialSceneCamera");
        // Both sceneries use one cached sprite, keyed "Scenery19.2x10.8". Its texture is 1920x1080
        // pixels at 100 pixels per unit.
        camera.Sceneries = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            var scenery = Make<SpriteRenderer>("Scenery" + i, camera.transform);
            scenery.sprite = Blank("Scenery", 19.2f, 10.8f);
            camera.Sceneries[i] = scenery.transform;
        }
    }

    /// <summary>Property types of the settings buttons, in SettingWindowButton.Option order; Language has none.</summary>
    static readonly Type[] SettingProperties =
        { typeof(MusicVolumeProperty), typeof(SFXVolumeProperty), typeof(WindowModeProperty), typeof(ParticleEffectProperty), typeof(ColorExpressProperty) };

    /// <summary>The settings window: one button per option, each with its property (marker or check box).</summary>
    static void SettingWindow(Transform ui)
    {
        var setting = Panel<SettingUISystem>(ui, UISystem.Type.Setting);
        // Six buttons are made, but only five property types exist. For i = 5 (Language) the
        // button gets its label, and the early return skips the property.
        Options<SettingWindowButton>(setting, Window(setting), 6, (b, i) =>
        {
            b.option = (SettingWindowButton.Option)i;
            Label(b.transform, b.option.ToString());
            if (i >= SettingProperties.Length) return;
            Type type = SettingProperties[i];
            var property = (SettingWindowProperty)Make("Property", b.transform, ui: true).AddComponent(type);
            // GetField without ?. requires every property type to declare SelectEffect.
            // CheckEffect and the marker are set only where the type declares them.
            type.GetField("SelectEffect").SetValue(property, Effect(property.transform));
            type.GetField("CheckEffect")?.SetValue(property, Effect(property.transform, "CheckEffect"));
            type.GetField("VolumeBarNavigation")?.SetValue(property, Make("Marker", property.transform, ui: true).transform);
            b.SettingProperty = property;
        });
    }

    /// <summary>The server map: icons in a row, router lines between neighbours, background strips.</summary>
    static void SelectServer()
    {
        Make<ServerSystem>("ServerSystem");
        Transform ui = Make<UISystem>("UISystem", ui: true).transform;
        // Icons wake before the panel: their Awake clears every highlight, then the panel lights the current one.
        var list = Make("IconList", ui: true).transform;
        // A null panel means Options sets no BasicSelectOption; the selection panel sets it itself
        // below. The icons sit in a row at x = i*200.
        var icons = Options<ServerIcon>(null, list, ServerSystem.ServerName.Count, (icon, i) =>
        {
            icon.currentServer = (ServerSystem.ServerTable)i;
            icon.ServerType = Label(icon.transform, "");
            icon.CollectedCharacters = new Image[3];
            for (int j = 0; j < 3; j++)
                icon.CollectedCharacters[j] = Make<Image>("Piece" + j, icon.transform, j * 30, -60, true);
        }, column: false);
        // The special server keeps its effect as authored: off.
        icons[icons.Count - 1].SelectEffect.SetActive(false);
        // The panel is built by hand, after the icons, instead of through Panel. The icon list is
        // reparented under it, and the panel gets the same fields Panel would set.
        var select = Make<ServerSelectUISystem>("ServerSelect", ui: true);
        list.parent = select.transform;
        select.transform.parent = ui;
        select.UISystemType = UISystem.Type.ServerSelect;
        select.isSelectable = true;
        select.initialSelect = true;
        select.BasicSelectOption = icons[0];

        for (int i = 0; i + 2 < icons.Count; i++)
        {
            var line = Make<RouterLine>("RouterLine" + i, list, i * 200 + 100, 0, true);
            line.TransmitServerType1 = icons[i].currentServer;
            line.TransmitServerType2 = icons[i + 1].currentServer;
            Make<Image>("Line", line.transform, ui: true);
        }

        Make<KeyReceiveSystem>("KeyReceiveSystem");
        Make<SelectServerSceneCamera>("SelectServerSceneCamera");
        var curator = Make<PacketStripCurator>("PacketStripCurator");
        curator.PacketStripModel = Prefab(curator.transform, "PacketStrip", typeof(PacketStrip), typeof(Rigidbody2D), typeof(SpriteRenderer));
    }

    /// <summary>A template object under an inactive Prefabs child, so pools skip it and it stays with its owner.</summary>
    static GameObject Prefab(Transform owner, string name, params Type[] components)
    {
        // An existing Prefabs child is reused, so several templates on one owner share one
        // inactive holder.
        Transform prefabs = owner.Find("Prefabs") ?? Make("Prefabs", owner).transform;
        prefabs.gameObject.SetActive(false);
        GameObject model = Make(name, prefabs);
        foreach (Type type in components) model.AddComponent(type);
        // Template sprites are 0.2 units square, which is a 20x20-pixel texture.
        if (model.GetComponent<SpriteRenderer>() != null) model.GetComponent<SpriteRenderer>().sprite = Blank(name, 0.2f, 0.2f);
        return model;
    }
}
