/*
 * Tints the spike tilemap with the color of the character it is tied to, or with a fixed color
 * when none is set.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class Spike : MonoBehaviour
{
    public Player.CharacterType particularCharacter;

    void Awake()
    {
        if(particularCharacter != Player.CharacterType.Unoffered)
        {
            GetComponent<Tilemap>().color = Player.CharacterColor[particularCharacter];
        }
        else
        {
            GetComponent<Tilemap>().color = new Color(0, 38, 238, 255) / 255.0f;
        }
    }
}
