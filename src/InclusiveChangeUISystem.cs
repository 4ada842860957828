/*
 * Offers a window of character icons, one for each CharacterType except Unoffered, for changing
 * the played character. Awake gathers the CharacterIcon components from IconListTransform's
 * children in child order. Start then gives each icon its type and colour in enum order and hides
 * the window. A click on an icon asks PlaySystem to change character and closes the window through
 * UISystem. While the window is open, the static OnActive is true and Player.OnActive is false;
 * closing swaps both back.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterIcon : SelectOptionUI
{
    public Player.CharacterType OfferedCharacter { get; set; }
    public Image CharacterImage;

    public GameObject SelectEffect;

    public override void OnSelectEvent()
    {
        SelectEffect.SetActive(true);
    }

    public override void OffSelectEvent()
    {
        SelectEffect.SetActive(false);
    }

    public override void OnClickEvent()
    {
        // The change runs before the close, so OnActive is still true while CharacterChange runs.
        PlaySystem.Component.CharacterChange(OfferedCharacter);
        UISystem.Component.EventOperation(UISystem.Type.InclusiveChange, false);
    }
}

public class InclusiveChangeUISystem : ParticularUISystem
{
    public static bool OnActive { get; set; }
    public Transform IconListTransform;

    private GameObject CharacterWindow;
    private CharacterIcon[] CharacterIcons;

    void Awake()
    {
        CharacterWindow = transform.GetChild(0).gameObject;

        CharacterIcons = new CharacterIcon[IconListTransform.childCount];

        // Both checks only log, and Awake goes on with whatever icons it found.
        if (CharacterIcons.Length == 0)
        {
            Debug.Log("CharacterIconList has problem");
        }

        if (CharacterIcons.Length != Player.CharacterCount)
        {
            Debug.Log("All characters not reflected");
        }

        for (int i = 0; i < CharacterIcons.Length; i++)
        {
            CharacterIcons[i] = IconListTransform.GetChild(i).gameObject.GetComponent<CharacterIcon>();
        }
    }

    private void Start()
    {
        int index;

        index = 0;

        // Icons are matched to enum values by position: the first icon child gets the first type
        // after Unoffered is skipped, the second child gets the next type, and so on.
        foreach(Player.CharacterType type in System.Enum.GetValues(typeof(Player.CharacterType)))
        {
            if(type == Player.CharacterType.Unoffered)
            {
                continue;
            }

            CharacterIcons[index].OfferedCharacter = type;
            CharacterIcons[index].CharacterImage.color = Player.CharacterColor[type]; 
            index += 1;
        }

        CharacterWindow.SetActive(false);
    }

    public override void EventOperation()
    {

    }

    public override void EventOperation(dynamic arg)
    {
        bool SystemActiveCheck = arg;

        if (SystemActiveCheck)
        {
            SystemActive();
        }
        else
        {
            SystemUnActive();
        }
    }

    public override void EventOperation(object[] args)
    {
    }

    private void SystemActive()
    {
        OnActive = true;
        Player.OnActive = false;
        CharacterWindow.SetActive(true);
        SelectionInitialize();
    }

    private void SystemUnActive()
    {
        OnActive = false;
        Player.OnActive = true;
        CharacterWindow.SetActive(false);
    }
}
