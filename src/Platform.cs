/*
 * Tints the tilemap on this object when it wakes. During play it uses the colour mapped to the
 * RepresentCharacter in PlaySystem's server information; when EditSystem.EditAndSaveBit is set it
 * uses plain white.
 */
using System.Collections.Generic;
using UnityEngine;

public class Platform : MonoBehaviour
{
    /// <summary>
    /// Components are written on a 0–255 scale and divided by 255 into Unity's 0–1 range, so 255
    /// becomes 1. A character type missing from this table makes the lookup in Awake throw
    /// KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<Player.CharacterType, Color> PlatformColor = new Dictionary<Player.CharacterType, Color>()
    {
        {Player.CharacterType.Skyblue, new Color(52, 204, 255, 255) / 255 },
        {Player.CharacterType.Emerald, new Color(0, 208, 162, 255) / 255},
        {Player.CharacterType.Coralpink, new Color(248, 204, 22, 255) / 255 },
        {Player.CharacterType.Pink, new Color(236, 116, 152, 255) / 255 },
        {Player.CharacterType.LightBrown, new Color(162, 74, 28, 255) / 255 },
        {Player.CharacterType.Dandelion, new Color(232, 218, 46, 255) / 255 },
        {Player.CharacterType.Jadeblue, new Color(42, 176, 188, 255) / 255 },
        {Player.CharacterType.Ivory, new Color(248, 248, 232, 255) / 255 },
        {Player.CharacterType.Unoffered, new Color(50, 50, 50, 255) / 255 }
    };

    private void Awake()
    {
        if (!EditSystem.EditAndSaveBit)
        {
            GetComponent<UnityEngine.Tilemaps.Tilemap>().color = PlatformColor[PlaySystem.Component.ServerComponent.Information.RepresentCharacter];
        }
        else
        {
            GetComponent<UnityEngine.Tilemaps.Tilemap>().color = new Color(255, 255, 255, 255) / 255;
        }
    }
}
