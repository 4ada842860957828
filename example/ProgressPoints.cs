// Progress objects of the server scenes: pieces, router, save, record and change points, suites, skill zones.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>Along the floor of room 2, left to right, with the IDs of the standard server files.</summary>
    static partial void ProgressPoints(Transform area1, Transform area2)
    {
        // Room 1, right of the start: shown only while the slot's formula is Standard or lower.
        var formula = Make<PlayFormulaSpecificSuite>("PlayFormulaSpecificSuite", area1, 10, -6);
        formula.particularPlayFormula = SinabroSystem.PlayFormulaType.Standard;
        Make<SpriteRenderer>("Block", formula.transform).sprite = Blank("Block");

        // Room 2 (x 18..54): local x = world x - 36.
        Piece(area2, 1, -15);
        Serialized(Zone<RouterPoint>("RouterPoint", area2, -12, -8.5f, 1, 1), "rpID", 1);
        Zone<SavePoint>("SavePoint", area2, -9, -8.5f, 1, 1);
        Piece(area2, 2, -6);
        Zone<RecordPoint>("RecordPoint", area2, -2, -8.5f, 3, 1);

        var change = Zone<ChangePoint>("ChangePoint", area2, 3, -8.5f, 2, 1);
        Serialized(change, "cpID", 1);
        change.CharacterSprite = Make<SpriteRenderer>("Character", change.transform);
        change.CharacterSprite.sprite = Blank("Character");

        var suite = Make<CharacterSpecificSuite>("CharacterSpecificSuite", area2, 3, -5);
        foreach (Player.CharacterType character in new[] { Player.CharacterType.Skyblue, Player.CharacterType.Emerald, Player.CharacterType.Coralpink })
        {
            var particular = Make<ParticularCharacterSpecificSuite>(character + "Suite", suite.transform);
            particular.particularCharacter = character;
            particular.gameObject.AddComponent<SpriteRenderer>().sprite = Blank(character + "Suite");
        }

        // Two overlapping skill zones (x 43..48) under one present-skill ray.
        Zone<SkillPoint>("SkillPointA", area2, 8.5f, -7, 3, 3);
        Zone<SkillPoint>("SkillPointB", area2, 10.5f, -7, 3, 3);
        Box("PresentSkillRay", area2, 9.5f, -7, 5, 3, "Untagged", true).AddComponent<PresentSkillRay>();

        Piece(area2, 3, 15);
    }

    static void Piece(Transform area, int id, float x)
    {
        Serialized(Zone<ServerPiece>("ServerPiece" + id, area, x, -8.5f, 1, 1), "spID", id);
    }
}
