/*
 * Tags a child suite with the character it belongs to.
 */
using UnityEngine;

public class ParticularCharacterSpecificSuite : MonoBehaviour
{
    public Player.CharacterType particularCharacter;
}
