using System.Linq;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class CarBehaviourTests : RaceTest
{
    private const string Pieces = "{'name':'Rig','children':[{'name':'Target','position':[1,2,3]},{'name':'Follower','components':[{'type':'FollowTransform','_transform':'Target'}]},{'name':'Markings','position':[0,0,19],'components':[{'type':'UIScrollStreetMarkings'}]}," +
        "{'name':'Cases','components':[{'type':'AttributeSuitcases','_animator':'Cases'},{'type':'Animator'}]},{'name':'Treads','components':[{'type':'AttributeTankTreads','_renderer':'Treads'},{'type':'MeshRenderer'}]}," +
        "{'name':'Trailer','components':[{'type':'Rigidbody','isKinematic':true,'velocity':[0,0,10]},{'type':'SpawnItemsFromCar','_spawnPosition':'Trailer','_spawnPrefab':'Item'}]},<Item:Rigidbody>]}";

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
        Assert.Equal(20f, Turned(wheel), 0.1f);
        Transform model = wheel.GetComponentInChildren<AttributeWheel>().transform.Find("Model");
        model.parent.gameObject.SendMessage("OnTriggerEnter", Trigger("Curb"));
        Assert.Equal(0.12f, model.localPosition.y);
        model.parent.gameObject.SendMessage("OnTriggerExit", Trigger("Curb"));
        Assert.Equal(0f, model.localPosition.y);

        // A drift lays a mark under each skid mount; they stay behind when it ends and go once 100 units away.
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

        // A coin spins until the car takes it (once), then rises faster and goes after a second.
        GameObject coin = Object.Instantiate(Resources.Load<GameObject>("Obstacles/Coin"), new Vector3(0, 0, 60), Quaternion.identity);
        Transform face = coin.transform.Find("Coin");
        Assert.Equal(10f, Turned(face), 0.1f);
        Assert.Equal(new Vector3(0, 1, 60), face.position);
        coin.SendMessage("OnTriggerEnter", Car.AddComponent<Collider>());
        coin.SendMessage("OnTriggerEnter", Car.GetComponent<Collider>());
        Assert.Equal(30f, Turned(face), 0.1f);
        Assert.Equal(1.5f, face.position.y, 0.01f);
        Assert.Equal(new long?[] { 1 }, Sent("Grant_Coins").Select(e => e.GetLong("Coins")));
        Engine.Run(1f);
        Assert.False(coin);
    }

    [Fact]
    public void TrackAndCarPiecesDoTheirPart()
    {
        StartRacing();
        LoadTrack(1);
        for (int i = 0; i < 10; i++)
        {
            Assert.Single(Object.Instantiate(Resources.Load<GameObject>("City/Straight-Obstacle")).GetComponent<LevelChunkData>().Variations, v => v.activeSelf);
        }

        Transform rig = Engine.Build(Json(Pieces)).transform;
        Engine.Frame(0.02f);
        rig.Find("Target").position = new Vector3(5, 0, 0);
        Engine.Frame(0.02f);
        Assert.Equal(new Vector3(6, 2, 3), rig.Find("Follower").position);
        Assert.True(rig.Find("Markings").position.z < 1f);
        Material treads = rig.GetComponentInChildren<MeshRenderer>().material;
        float offset = treads.GetTextureOffset("_MainTex").y;
        Engine.Run(1f);
        Assert.Equal(offset - 3.5f, treads.GetTextureOffset("_MainTex").y, 0.01f);

        // Suitcases swing against the drift; the trailer drops an item each time its course turns over 20 degrees.
        Input.PressKey(KeyCode.LeftArrow);
        Engine.Run(0.5f);
        Assert.Equal(Game.Car.CarControl.DriftAngleSigned > 40f ? -1 : 1, rig.GetComponentInChildren<Animator>().GetInteger("Position"));
        Rigidbody trailer = rig.Find("Trailer").GetComponent<Rigidbody>();
        foreach (Vector3 velocity in new[] { new Vector3(1, 0, 10), new Vector3(10, 0, 10), new Vector3(10, 0, 8) })
        {
            trailer.velocity = velocity;
            Engine.Frame(0.02f);
        }
        Assert.Equal(new Vector3(10, 0, 10), Object.FindObjectsOfType<Rigidbody>().Single(b => b.name == "Item(Clone)").velocity);
    }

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

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 0)]
    public void AFullSpinWithoutDriverAssistEarnsRotate360AndACrashInTheDesertWithTheChariotEarnsDriftwood(bool assist, int spins)
    {
        PlayerPrefs.SetInt("DriverAssist", assist ? 1 : 0);
        PlayerPrefs.SetString("Car", Json("{'Car':'Car-Chariot','Wheel':'Wheel-A','Topper':'Topper-Police-Lights','Hood':'Hood-Police-BumperSpots'}"));
        StartRacing();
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
