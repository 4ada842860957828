/*
 * Shows only the child suite made for the character the player is currently using. Awake maps each
 * child's ParticularCharacterSpecificSuite character to its object. While enabled, the component
 * listens to PlaySystem.CharacterChangeNotify and swaps the visible child when the character
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSpecificSuite : MonoBehaviour
{
    private Dictionary<Player.CharacterType, GameObject> ParticularCharacterSuites = null;
    private Player.CharacterType currentCharacter = Player.CharacterType.Unoffered;

    #region Lifecycle
    private void Awake()
    {
        // With no children, the object switches itself off and the map is never built.
        if (transform.childCount == 0) // 배치된 파티컬러 캐릭터 스위트가 하나도 없을 경우
        {
            gameObject.SetActive(false);
            return;
        }

        ParticularCharacterSuites = new Dictionary<Player.CharacterType, GameObject>();
        ParticularCharacterSpecificSuite particularSuite;
        for (int i = 0; i < transform.childCount; i++)
        {
            particularSuite = transform.GetChild(i).GetComponent<ParticularCharacterSpecificSuite>();
            // Each character may own one child; a repeat makes Add throw.
            ParticularCharacterSuites.Add(particularSuite.particularCharacter, particularSuite.gameObject);
        }
    }
    void OnEnable()
    {
        currentCharacter = PlaySystem.Component.CurrentCharacterType;
        foreach (Player.CharacterType character in ParticularCharacterSuites.Keys)
        {
            if (character != currentCharacter)
                ParticularCharacterSuites[character].SetActive(false);
            else
                ParticularCharacterSuites[character].SetActive(true);
        }
        // Subscribing here and unsubscribing in OnDisable means only enabled suites react, and
        // re-enabling never adds a second handler.
        PlaySystem.CharacterChangeNotify += CharacterValidation;
    }
    void OnDisable()
    {
        PlaySystem.CharacterChangeNotify -= CharacterValidation;
    }
    #endregion

    #region Call Back Function
    private void CharacterValidation() // New Character valiation
    {
        if (PlaySystem.Component.CurrentCharacterType == currentCharacter)
            return;
        // TryGetValue covers characters that have no suite, including the starting Unoffered
        // value, in which case nothing is hidden or shown.
        if (ParticularCharacterSuites.TryGetValue(currentCharacter, out GameObject prevSuite))
            prevSuite.SetActive(false);
        if (ParticularCharacterSuites.TryGetValue(PlaySystem.Component.CurrentCharacterType, out GameObject newSuite))
            newSuite.SetActive(true);
        currentCharacter = PlaySystem.Component.CurrentCharacterType;
    }
    #endregion
}
