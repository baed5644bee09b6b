/*
 * Checks car and track pieces in races run through RaceTest: wheels spin and lift on curbs, skid
 * marks outlive drifts, coins are taken once, garage parts change the car, and the menu show car
 * bobs. RaceWith picks parts in a Garage built from JSON, saves and races level 1, and Turned
 * measures how far a transform's forward axis rotates in one 0.02 s frame. JSON strings here pass
 * through Json before Engine.Build gets them.
 */
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class CarBehaviourTests : RaceTest
{
    /// <summary>
    /// Target sits at (1,2,3), Follower at (0,1,0) follows it through FollowTransform, and Markings
    /// starts at z 19.
    /// </summary>
    private const string Pieces = "{'name':'Rig','children':[{'name':'Target','position':[1,2,3]},{'name':'Follower','position':[0,1,0],'components':[{'type':'FollowTransform','_transform':'Target'}]},{'name':'Markings','position':[0,0,19],'components':[{'type':'UIScrollStreetMarkings'}]}]}";

    /// <summary>
    /// Each name starts with its slot, Car or Topper, which RaceWith turns into the SetCar or
    /// SetTopper message.
    /// </summary>
    private static readonly string[] Parts = { "Car-TankTreads", "Car-Crates", "Topper-Suitcases" };

    /// <summary>
    /// Adds one button per part, an Image with a UIGarageItem whose _image names that button's own
    /// object.
    /// </summary>
    private static readonly string Garage = "{'name':'Garage','components':[{'type':'UIGarageManager','_defaultCar':{'resource':'Blueprints/DefaultCar'},'_coinsAmount':'Coins','_gemsAmount':'Gems','_watchAdButton':'Ad','_purchaseInProgress':'Busy'}],'children':[<Coins>,<Gems>,{Ad},{Busy}," +
        string.Join(",", Parts.Select(part => "{'name':'" + part + "','components':[{'type':'Image'},{'type':'UIGarageItem','_garageManager':'','_image':'" + part + "'}]}")) + "]}";

    /// <summary>
    /// Taps the owned parts' buttons in the garage (SetCar or SetTopper), saves on the way out and races level 1.
    /// </summary>
    private static void RaceWith(params string[] parts)
    {
        // The 0.2 s runs let the Garage load and, after SaveAndQuit, let the way out finish before
        // level 1 loads.
        Game.UI.Transition("Garage");
        Engine.Run(0.2f);
        UIGarageManager garage = Object.FindObjectOfType<UIGarageManager>();
        foreach (string part in parts)
        {
            // "Car-TankTreads".Split('-')[0] is "Car", so that button receives SetCar.
            garage.transform.Find(part).gameObject.SendMessage("Set" + part.Split('-')[0]);
        }
        garage.SaveAndQuit();
        Engine.Run(0.2f);
        LoadTrack(1);
    }

    /// <summary>
    /// Vector3.Angle gives 0 to 180 degrees and ignores roll about the forward axis, so a turn over
    /// 180 degrees in one frame, or a pure roll, reads wrong; 20 degrees here means 1000 degrees a
    /// second.
    /// </summary>
    private static float Turned(Transform wheel)
    {
        Quaternion before = wheel.localRotation;
        Engine.Frame(0.02f);
        return Vector3.Angle(before * Vector3.forward, wheel.localRotation * Vector3.forward);
    }

    [Fact]
    public void TheRaceCarSpinsItsWheelsLiftsThemOnCurbsLeavesSkidMarksAndPicksUpCoins()
    {
        StartRacing();
        LoadTrack(1);
        Transform wheel = Car.transform.Find("Wheel FL");
        // Race wheels turn 20 degrees a frame, twice the menu car's 10.
        Assert.Equal(20f, Turned(wheel), 0.1f);
        Transform model = wheel.GetComponentInChildren<AttributeWheel>().transform.Find("Model");
        // Entering the Curb trigger lifts the wheel model to 0.12, and leaving it drops the model
        // back to 0.
        model.parent.gameObject.SendMessage("OnTriggerEnter", Trigger("Curb"));
        Assert.Equal(0.12f, model.localPosition.y);
        model.parent.gameObject.SendMessage("OnTriggerExit", Trigger("Curb"));
        Assert.Equal(0f, model.localPosition.y);

        // A drift lays a mark under each skid mount; they stay behind when it ends and go once 100 units away.
        Input.PressKey(KeyCode.LeftArrow);
        Engine.Run(0.5f);
        Input.ReleaseKey(KeyCode.LeftArrow);
        RemoveInactiveEffect[] marks = Object.FindObjectsOfType<RemoveInactiveEffect>();
        // The check expects Skid L to be found before Skid R.
        Assert.Equal(new[] { "Skid L", "Skid R" }, marks.Select(m => m.transform.parent.name));
        Engine.Run(2f);
        Assert.All(marks, m => Assert.Null(m.transform.parent));
        // Assert.True and False on a Unity object test whether it still exists, as a destroyed
        // object compares equal to null.
        Assert.True(marks[0]);
        Engine.Run(4f);
        Assert.False(marks[0]);

        // A coin spins until the car takes it (once), then rises faster and goes after a second.
        GameObject coin = Object.Instantiate(Resources.Load<GameObject>("Obstacles/Coin"), new Vector3(0, 0, 60), Quaternion.identity);
        Transform face = coin.transform.Find("Coin");
        // An idle coin turns 10 degrees a frame with its face one unit above the coin's origin.
        Assert.Equal(10f, Turned(face), 0.1f);
        Assert.Equal(new Vector3(0, 1, 60), face.position);
        // The car is given a Collider here; the second enter from that same collider must not
        // grant again.
        coin.SendMessage("OnTriggerEnter", Car.AddComponent<Collider>());
        coin.SendMessage("OnTriggerEnter", Car.GetComponent<Collider>());
        // Once taken, the coin turns three times as fast, 30 degrees a frame, and its face has
        // risen to 1.5.
        Assert.Equal(30f, Turned(face), 0.1f);
        Assert.Equal(1.5f, face.position.y, 0.01f);
        // Two enters still send a single Grant_Coins of 1 coin.
        Assert.Equal(new long?[] { 1 }, Sent("Grant_Coins").Select(e => e.GetLong("Coins")));
        Engine.Run(1f);
        Assert.False(coin);
    }

    /// <summary>
    /// Each part is added to the backend goods with its dash made an underscore, as in
    /// Car_TankTreads, and marked owned so the garage can pick it.
    /// </summary>
    [Fact]
    public void TrackAndCarPiecesDoTheirPart()
    {
        foreach (string part in Parts)
        {
            GSBackend.AddGood(part.Replace('-', '_'), part, part, currency6Cost: 1);
            GSBackend.OwnedGoods[part.Replace('-', '_')] = 1;
        }
        StartRacing();
        Engine.Scene("Garage", () => Engine.Build(Json(Garage)));
        RaceWith("Car-TankTreads", "Topper-Suitcases");
        for (int i = 0; i < 10; i++)
        {
            // Ten fresh Straight-Obstacle chunks each have exactly one active variation.
            Assert.Single(Object.Instantiate(Resources.Load<GameObject>("City/Straight-Obstacle")).GetComponent<LevelChunkData>().Variations, v => v.activeSelf);
        }

        Transform rig = Engine.Build(Json(Pieces)).transform;
        // One frame runs before Target moves and one after, so Follower ends at (5,1,0), one unit
        // above Target's new place.
        Engine.Frame(0.02f);
        rig.Find("Target").position = new Vector3(5, 0, 0);
        Engine.Frame(0.02f);
        Assert.Equal(new Vector3(5, 1, 0), rig.Find("Follower").position);
        // Markings, built at z 19, are below z 1 after these two frames.
        Assert.True(rig.Find("Markings").position.z < 1f);
        // material gives the renderer its own copy, so the offset read is the car's treads alone;
        // it must fall by 3.5 in one second, as from 0 to -3.5.
        Material treads = Car.GetComponentInChildren<MeshRenderer>().material;
        float offset = treads.GetTextureOffset("_MainTex").y;
        Engine.Run(1f);
        Assert.Equal(offset - 3.5f, treads.GetTextureOffset("_MainTex").y, 0.01f);

        // Suitcases swing against the drift; the crate car drops a crate each time its course turns over 20 degrees.
        Input.PressKey(KeyCode.LeftArrow);
        Engine.Run(0.5f);
        // The expected Position is -1 when the signed drift angle passes 40 degrees after half a
        // second of left steering, otherwise 1.
        Assert.Equal(Game.Car.CarControl.DriftAngleSigned > 40f ? -1 : 1, Car.GetComponentInChildren<Animator>().GetInteger("Position"));
        Input.ReleaseKey(KeyCode.LeftArrow);
        // With the crate car no crate exists before turning; after a second of left steering the
        // first crate moves 20 to 25 degrees off straight ahead.
        RaceWith("Car-Crates");
        Assert.DoesNotContain(Object.FindObjectsOfType<Rigidbody>(), b => b.name == "Crate(Clone)");
        Input.PressKey(KeyCode.LeftArrow);
        Engine.Run(1f);
        Assert.InRange(Vector3.Angle(Vector3.forward, Object.FindObjectsOfType<Rigidbody>().First(b => b.name == "Crate(Clone)").velocity), 20f, 25f);
    }

    /// <summary>
    /// The menu car is kinematic, so only its animation moves it: the body's drop must equal the
    /// wheel's local rise to four decimals, keeping the wheels at ground height while they turn 10
    /// degrees a frame.
    /// </summary>
    [Fact]
    public void TheMenuShowCarBobsWithItsWheelsKeptOnTheGroundAndSpinsThemSlower()
    {
        Engine.Scene("Menu", () => Engine.Build(Json("{'name':'Show Car','components':[{'type':'CarGenerator','Blueprint':{'resource':'Blueprints/DefaultCar'}}]}")));
        StartGame();
        Transform car = Object.FindObjectOfType<CarAnimation>().transform;
        Transform wheel = car.Find("Wheel FL");
        Vector3 body = car.position;
        Vector3 rest = wheel.localPosition;
        Assert.Equal(10f, Turned(wheel), 0.1f);
        Engine.Run(0.2f);
        Assert.True(car.GetComponent<Rigidbody>().isKinematic);
        Assert.NotEqual(body.y, car.position.y);
        Assert.Equal(body.y - car.position.y, wheel.localPosition.y - rest.y, 4);
    }

    /// <summary>
    /// Three seconds of left steering make a full spin, sending Rotate_360 once with driver assist
    /// off and never with it on. Either way, hitting the wall in the desert with the Chariot and
    /// skipping the continue sends Driftwood once.
    /// </summary>
    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 0)]
    public void AFullSpinWithoutDriverAssistEarnsRotate360AndACrashInTheDesertWithTheChariotEarnsDriftwood(bool assist, int spins)
    {
        PlayerPrefs.SetInt("DriverAssist", assist ? 1 : 0);
        // The saved car choice is JSON in the Car pref; its Chariot body becomes the object
        // Car-Chariot(Clone).
        PlayerPrefs.SetString("Car", Json("{'Car':'Car-Chariot','Wheel':'Wheel-A','Topper':'Topper-Police-Lights','Hood':'Hood-Police-BumperSpots'}"));
        StartRacing();
        // Track 2 is in the desert, which the Driftwood award needs here.
        LoadTrack(2);
        Assert.Equal(Enums.Environment.Desert, Game.Level.CurrentEnvironment);
        Assert.Equal("Car-Chariot(Clone)", Car.name);
        Assert.Equal(assist, Game.Car.DriverAssist);

        Input.PressKey(KeyCode.LeftArrow);
        Engine.Run(3f);
        Assert.Equal(spins, GSBackend.Events.Count(e => e.GetString("Achievement") == "Rotate_360"));
        HitWall();
        HUD.SkipContinue();
        Assert.Single(GSBackend.Events, e => e.GetString("Achievement") == "Driftwood");
    }
}
