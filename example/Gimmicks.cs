// One of each gimmick in the server scenes, with what each looks up. The floor path (y = -8.5) holds
// only harmless triggers; the rest stands in the upper halves of the rooms.
//   Room 1: lamps and gate, indicator light, boxes for Pink, perceive plates, pulsar, transmitter,
//           repeater and temporary wall, two laser pads, a spike for Emerald.
//   Room 2: plate switch and colplates, sequence counters (one with a gate, three more for the timers).
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using static Build;

public static partial class Scenes
{
    static partial void Gimmicks(Transform area1, Transform area2)
    {
        // Lamps on the path left and right of the start; their gate high by the left wall.
        Transform lamps = Make("LampGate", area1).transform;
        Solid("Gate", lamps, -15, 1.5f, 1, 3, "Obstacle").AddComponent<Gate>();
        foreach (var (name, x) in new[] { ("LampA", -14f), ("LampB", -10f) })
        {
            var lamp = Sensor(name, lamps, x, -8.5f, 1, 1).AddComponent<Lamp>();
            lamp.BarTransform = Make("Bar", lamp.transform, 0, 0.7f).transform;
            lamp.maxLampOnCount = 60;
        }

        Zone<IndicatorLight>("IndicatorLight", area1, -7, -8.5f, 1, 1);

        // Pink (picked at the start) lands on the first box; the second is half in the wall.
        Zone<TeleportBox>("PinkBox", area1, -14, -6, 1, 1, "TeleportBox");
        Zone<TeleportBox>("PinkWallBox", area1, -16.7f, -6, 1, 1, "TeleportBox");

        var suite = Make<PerceivePlateSuite>("PerceivePlateSuite", area1, -15, 6);
        Transform plates = Make("Plates", suite.transform).transform;
        foreach (var (name, x, direction) in new[] { ("RightPlate", -1f, Player.Direction.RightOrUp), ("LeftPlate", 1f, Player.Direction.LeftOrDown) })
        {
            var plate = Solid(name, plates, x, 0, 1, 1, "Obstacle").AddComponent<PerceivePlate>();
            plate.perceiveDirection = direction;
            plate.perceiveAxis = Player.Axis.X;
            plate.PerceiveArrowSR = Make<SpriteRenderer>("Arrow", plate.transform);
        }

        GameObject block = Solid("PerceivePulsar", area1, 4, 4, 1, 1, "Obstacle");
        block.AddComponent<Rigidbody2D>();
        var pulsar = block.AddComponent<PerceivePulsar>();
        pulsar.PulsarArrow = Make("Arrow", block.transform).transform;
        pulsar.moveDirection = Player.Direction.RightOrUp;
        pulsar.moveAxis = Player.Axis.Y;
        pulsar.moveVelocity = 2;
        pulsar.moveDistance = 3;

        // A transmitter sends right to a repeater, which sends up through a temporary wall and
        // right into a platform.
        var transmitter = Device<Transmitter>("Transmitter", area1, -9, 7, right: true);
        transmitter.sendVelocity = 3;
        transmitter.startDelay = 0.5f;
        transmitter.sendDelay = 0.5f;
        transmitter.SendPattern = new[] { true, true, false };
        var repeater = Device<Repeater>("Repeater", area1, -3, 7, up: true, right: true);
        repeater.repeatWeight = 2;
        Sensor("ReceiveRay", repeater.transform, 0, 0, 1.5f, 1.5f).AddComponent<ReceiveRay>();
        Solid("TemporaryWall", area1, -3, 9, 2, 0.5f, "Obstacle").AddComponent<TemporaryWall>();
        Platform(area1, "PacketStop", 1, 7, 1, 1);

        // Laser pads by the right wall, both firing left into a platform.
        var unicycle = LaserPad<UnicycleLaserLaunchPad>("UnicycleLaserLaunchPad", area1, 16, -2, 10);
        unicycle.startDelay = 0.5f;
        unicycle.rayDelay = 1;
        Platform(area1, "UnicycleStop", 9, -2, 1, 1);
        var induced = LaserPad<InducedLaserLaunchPad>("InducedLaserLaunchPad", area1, 16, 6, 10);
        induced.PlayerDetectionRay = Sensor("DetectionRay", area1, 12, 3, 4, 4).AddComponent<DetectionRay>();
        Platform(area1, "InducedStop", 9, 5, 1, 3);

        GameObject spike = Box("EmeraldSpike", area1, 13, 9.25f, 1, 0.5f, "Spike");
        spike.AddComponent<Tilemap>();
        spike.AddComponent<Spike>().particularCharacter = Player.CharacterType.Emerald;

        // Room 2 (local x = world x - 36): the switch on a flight row at y = 0, its plates above.
        Transform switchSet = Make("PlateSwitchSet", area2).transform;
        Zone<PlateSwitch>("PlateSwitch", switchSet, -9, 0, 1, 1);
        foreach (var (name, x) in new[] { ("ColplateA", -6f), ("ColplateB", -2f) })
        {
            var colplate = Solid(name, switchSet, x, 3, 2, 0.5f, "Obstacle").AddComponent<Colplate>();
            colplate.BarTransform = Make("Bar", colplate.transform, 0, 0.5f).transform;
            colplate.maxPlateColCount = 60;
        }

        // A run of three plates and its gate at y = 6; two runs of two up the column x = 23 fill the
        // other timers, and a fourth run past the gate takes a timer after they close.
        var sequence = Sequence("SequenceCounter", area2, (-9, 6, 0), (-5, 6, 180), (-1, 6, 120));
        Solid("SequenceGate", sequence.transform, 3, 6, 1, 3, "Obstacle").AddComponent<SequenceGate>();
        Sequence("SequenceCounterA", area2, (-13, 2, 0), (-15, 9, 600));
        Sequence("SequenceCounterB", area2, (-13, 4, 0), (-13, 9, 600));
        Sequence("SequenceCounterC", area2, (9, 6, 0), (13, 6, 600));
    }

    /// <summary>A trigger box with no tag.</summary>
    static GameObject Sensor(string name, Transform parent, float x, float y, float width, float height)
    {
        GameObject go = Make(name, parent, x, y);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = true;
        return go;
    }

    /// <summary>A solid box with a sprite renderer, for gimmicks that colour themselves.</summary>
    static GameObject Solid(string name, Transform parent, float x, float y, float width, float height, string tag)
    {
        GameObject go = Box(name, parent, x, y, width, height, tag);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>A packet device with its four muzzles; only the given ones are active.</summary>
    static T Device<T>(string name, Transform parent, float x, float y, bool left = false, bool right = false, bool down = false, bool up = false) where T : PacketDevice
    {
        T device = Box(name, parent, x, y, 1, 1, "PacketDevice").AddComponent<T>();
        device.LeftMuzzle = Make("LeftMuzzle", device.transform, -0.5f, 0);
        device.RightMuzzle = Make("RightMuzzle", device.transform, 0.5f, 0);
        device.DownMuzzle = Make("DownMuzzle", device.transform, 0, -0.5f);
        device.UpMuzzle = Make("UpMuzzle", device.transform, 0, 0.5f);
        device.LeftMuzzleActive = left;
        device.RightMuzzleActive = right;
        device.DownMuzzleActive = down;
        device.UpMuzzleActive = up;
        return device;
    }

    /// <summary>A laser pad firing left, with its arrow and its beam (a trigger that hurts, up to length units long).</summary>
    static T LaserPad<T>(string name, Transform parent, float x, float y, float length) where T : LaserLaunchPad
    {
        T pad = Solid(name, parent, x, y, 1, 1, "LaserLaunchPad").AddComponent<T>();
        pad.NormalSprite = Blank(name + "Normal");
        pad.ActiveSprite = Blank(name + "Active");
        pad.LaserArrowTransform = Make("Arrow", pad.transform).transform;
        pad.rayDirection = Player.Direction.LeftOrDown;
        pad.rayAxis = Player.Axis.X;

        GameObject beam = Make("LaserSurface", pad.transform);
        beam.tag = "InteractionObstacle";
        beam.transform.localScale = new Vector3(length, 1, 1);
        beam.AddComponent<SpriteRenderer>().sprite = Blank("LaserSurface");
        var box = beam.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(1, 0.2f);
        box.offset = new Vector2(-0.5f, 0);
        beam.AddComponent<LaserSurface>().EffectTransform = Make("Effect", beam.transform).transform;
        pad.LaserSurfaceObject = beam;
        return pad;
    }

    /// <summary>A sequence counter and its plates (x, y, count), numbered from 1 in order.</summary>
    static SequenceCounter Sequence(string name, Transform parent, params (float x, float y, int count)[] steps)
    {
        var counter = Make<SequenceCounter>(name, parent);
        counter.CountSprites = Enumerable.Range(0, steps.Length + 1).Select(i => Blank("Count" + i)).ToArray();
        for (int i = 0; i < steps.Length; i++)
        {
            var plate = Sensor("SequencePlate" + (i + 1), counter.transform, steps[i].x, steps[i].y, 1, 1).AddComponent<SequencePlate>();
            plate.gameObject.AddComponent<SpriteRenderer>();
            plate.sequence = i + 1;
            plate.maxSequenceOnCount = steps[i].count;
            plate.SequenceCountSR = Make<SpriteRenderer>("Count", plate.transform);
        }
        return counter;
    }
}
