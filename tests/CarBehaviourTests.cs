using System.Linq;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class CarBehaviourTests : RaceTest
{
    [Fact]
    public void TheRaceCarSpinsItsWheelsLiftsThemOnCurbsAndLeavesSkidMarksThatGoWhenFarBehind()
    {
        StartRacing();
        LoadTrack(1);
        Transform wheel = Car.transform.Find("Wheel FL");
        Quaternion spin = wheel.localRotation;
        Engine.Frame(0.02f);
        Assert.Equal(20f, Vector3.Angle(spin * Vector3.forward, wheel.localRotation * Vector3.forward), 0.1f);

        Collider curb = Trigger("Curb");
        Transform model = wheel.GetComponentInChildren<AttributeWheel>().transform.Find("Model");
        model.parent.gameObject.SendMessage("OnTriggerEnter", curb);
        Assert.Equal(0.12f, model.localPosition.y);
        model.parent.gameObject.SendMessage("OnTriggerExit", curb);
        Assert.Equal(0f, model.localPosition.y);

        Input.PressKey(KeyCode.LeftArrow);
        Engine.Run(0.5f);
        Input.ReleaseKey(KeyCode.LeftArrow);
        RemoveInactiveEffect[] marks = Object.FindObjectsOfType<RemoveInactiveEffect>();
        Assert.Equal(new[] { "Skid L", "Skid R" }, marks.Select(m => m.transform.parent.name));
        Engine.Run(2f);
        Assert.All(marks, m => Assert.Null(m.transform.parent));
        Assert.True(marks[0]);
        Engine.Run(4f);
        Assert.False(marks[0]);
    }

    [Fact]
    public void ACoinSpinsUntilTheCarTakesItThenRisesAndGoes()
    {
        StartRacing();
        LoadTrack(1);
        GameObject coin = Object.Instantiate(Resources.Load<GameObject>("Obstacles/Coin"), new Vector3(0, 0, 60), Quaternion.identity);
        Transform face = coin.transform.Find("Coin");
        Engine.Frame(0.02f);
        Assert.Equal(new Vector3(0, 1, 60), face.position);
        Assert.Equal(10f, face.localRotation.eulerAngles.y, 0.1f);

        Collider car = Car.AddComponent<Collider>();
        coin.SendMessage("OnTriggerEnter", car);
        coin.SendMessage("OnTriggerEnter", car);
        Engine.Frame(0.02f);
        Assert.Equal(1.5f, face.position.y, 0.01f);
        Assert.Equal(new long?[] { 1 }, GSBackend.Events.Where(e => e.GetString("eventKey") == "Grant_Coins").Select(e => e.GetLong("Coins")));
        Engine.Run(1f);
        Assert.False(coin);
    }

    [Fact]
    public void TrackAndCarPiecesDoTheirPart()
    {
        StartRacing();
        LoadTrack(1);

        // A chunk shows one of its variations.
        for (int i = 0; i < 20; i++)
        {
            GameObject chunk = Object.Instantiate(Resources.Load<GameObject>("City/Straight-Obstacle"));
            Assert.Single(chunk.GetComponent<LevelChunkData>().Variations, v => v.activeSelf);
        }

        GameObject rig = Engine.Build("{\"name\": \"Rig\", \"children\": [{\"name\": \"Target\", \"position\": [1, 2, 3]}, {\"name\": \"Follower\", \"components\": [{\"type\": \"FollowTransform\", \"_transform\": \"Target\"}]}, {\"name\": \"Markings\", \"position\": [0, 0, 19], \"components\": [{\"type\": \"UIScrollStreetMarkings\"}]}, " +
            "{\"name\": \"Suitcases\", \"components\": [{\"type\": \"AttributeSuitcases\", \"_animator\": \"Suitcases\"}, {\"type\": \"Animator\"}]}, {\"name\": \"Treads\", \"components\": [{\"type\": \"AttributeTankTreads\", \"_renderer\": \"Treads\"}, {\"type\": \"MeshRenderer\"}]}, " +
            "{\"name\": \"Trailer\", \"components\": [{\"type\": \"Rigidbody\", \"isKinematic\": true, \"velocity\": [0, 0, 10]}, {\"type\": \"SpawnItemsFromCar\", \"_spawnPosition\": \"Trailer\", \"_spawnPrefab\": \"Item\"}]}, {\"name\": \"Item\", \"components\": [{\"type\": \"Rigidbody\"}]}]}");
        Engine.Frame(0.02f);
        Transform target = rig.transform.Find("Target");
        target.position = new Vector3(5, 0, 0);
        Engine.Frame(0.02f);
        Assert.Equal(new Vector3(6, 2, 3), rig.transform.Find("Follower").position);
        Assert.True(rig.transform.Find("Markings").position.z < 1f);
        Material treads = rig.GetComponentInChildren<MeshRenderer>().material;
        float offset = treads.GetTextureOffset("_MainTex").y;
        Engine.Run(1f);
        Assert.Equal(offset - 3.5f, treads.GetTextureOffset("_MainTex").y, 0.01f);

        // Suitcases swing to the side opposite the drift.
        Input.PressKey(KeyCode.LeftArrow);
        Engine.Run(0.5f);
        Assert.Equal(GameManager.Instance.Car.CarControl.DriftAngleSigned > 40f ? -1 : 1, rig.GetComponentInChildren<Animator>().GetInteger("Position"));

        // The trailer drops an item each time its course turns more than 20 degrees.
        Rigidbody trailer = rig.transform.Find("Trailer").GetComponent<Rigidbody>();
        trailer.velocity = new Vector3(1, 0, 10);
        Engine.Frame(0.02f);
        trailer.velocity = new Vector3(10, 0, 10);
        Engine.Frame(0.02f);
        trailer.velocity = new Vector3(10, 0, 8);
        Engine.Frame(0.02f);
        Assert.Equal(new Vector3(10, 0, 10), Object.FindObjectsOfType<Rigidbody>().Single(b => b.name == "Item(Clone)").velocity);
    }

    [Fact]
    public void TheMenuShowCarBobsWithItsWheelsKeptOnTheGroundAndSpinsThemSlower()
    {
        Engine.Scene("Menu", () => Engine.Build("{\"name\": \"Show Car\", \"components\": [{\"type\": \"CarGenerator\", \"Blueprint\": {\"resource\": \"Blueprints/DefaultCar\"}}]}"));
        StartGame();
        Transform car = Object.FindObjectOfType<CarAnimation>().transform;
        Transform wheel = car.Find("Wheel FL");
        Vector3 body = car.position;
        Vector3 rest = wheel.localPosition;
        Quaternion spin = wheel.localRotation;
        Engine.Frame(0.02f);
        Assert.Equal(10f, Vector3.Angle(spin * Vector3.forward, wheel.localRotation * Vector3.forward), 0.1f);
        Engine.Run(0.2f);

        Assert.True(car.GetComponent<Rigidbody>().isKinematic);
        Assert.NotEqual(body.y, car.position.y);
        Assert.Equal(body.y - car.position.y, wheel.localPosition.y - rest.y, 4);
    }

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 0)]
    public void AFullSpinWithoutDriverAssistEarnsRotate360AndACrashInTheDesertWithTheChariotEarnsDriftwood(bool assist, int spins)
    {
        PlayerPrefs.SetInt("DriverAssist", assist ? 1 : 0);
        PlayerPrefs.SetString("Car", "{\"Car\": \"Car-Chariot\", \"Wheel\": \"Wheel-A\", \"Topper\": \"Topper-Police-Lights\", \"Hood\": \"Hood-Police-BumperSpots\"}");
        StartRacing();
        LoadTrack(2);
        Assert.Equal(Enums.Environment.Desert, GameManager.Instance.Level.CurrentEnvironment);
        Assert.Equal("Car-Chariot(Clone)", Car.name);
        Assert.Equal(assist, GameManager.Instance.Car.DriverAssist);

        Input.PressKey(KeyCode.LeftArrow);
        Engine.Run(3f);
        Assert.Equal(spins, GSBackend.Events.Count(e => e.GetString("Achievement") == "Rotate_360"));

        HitWall();
        HUD.SkipContinue();
        Assert.Equal(1, GSBackend.Events.Count(e => e.GetString("Achievement") == "Driftwood"));
    }
}
