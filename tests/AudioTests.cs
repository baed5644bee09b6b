/*
 * Follows race audio through one race: the racing track plays, the engine and skid volumes follow
 * the car's motion, music that is stopped restarts on the next frame, and loading Menu switches
 * the same source to the menu track.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AudioTests : GameTest
{
    [Fact]
    public void RaceMusicEngineAndSkidFollowTheCarStoppedMusicRestartsAndTheMenuSwapsBack()
    {
        DailyTests.StartRace();
        // Single requires exactly one source playing a Drifty clip, and that source is kept for
        // the Menu check at the end.
        AudioSource music = Object.FindObjectsOfType<AudioSource>().Single(source => source.clip != null && source.clip.name.StartsWith("Drifty"));
        Assert.Equal("Drifty-Maintrack-Racing", music.clip.name);
        Assert.True(music.isPlaying);
        AudioSource engine = GameObject.Find("Audio").transform.Find("Engine").GetComponent<AudioSource>();
        AudioSource skid = GameObject.Find("Audio").transform.Find("Skid").GetComponent<AudioSource>();
        Engine.Run(0.5f);
        // Driving straight for half a second gives engine volume above 0.9 and skid below 0.1.
        Assert.True(engine.volume > 0.9f && skid.volume < 0.1f);

        GameObject car = GameManager.Instance.Car.Car;
        // The car's velocity is set along its own right axis at 20 units a second for ten frames,
        // a sideways slide that must lift the skid volume above 0.5.
        for (int i = 0; i < 10; i++)
        {
            car.GetComponent<Rigidbody>().velocity = car.transform.right * 20f;
            Engine.Frame();
        }
        Assert.True(skid.volume > 0.5f);
        // After Stop both volumes fall below 0.1 within half a second.
        GameManager.Instance.Car.Stop();
        Engine.Run(0.5f);
        Assert.True(engine.volume < 0.1f && skid.volume < 0.1f);

        music.Stop();
        Engine.Frame();
        Assert.True(music.isPlaying);

        // The music source survives the scene load: the same AudioSource changes clip and keeps
        // playing.
        SceneManager.LoadScene("Menu");
        Engine.Run(0.1f);
        Assert.Equal("Drifty-Maintrack-Menu", music.clip.name);
        Assert.True(music.isPlaying);
    }
}
