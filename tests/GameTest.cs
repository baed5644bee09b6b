using System;
using System.IO;
using GameSparks.Core;
using UnityEngine;

/// <summary>
/// Base of every test: a cleared engine world, a fresh back end and player prefs in a temporary folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const string IntroScene = "{\"name\": \"Intro\", \"components\": [{\"type\": \"UIIntro\", \"_consentPopup\": \"Consent Popup\"}], \"children\": [{\"name\": \"Consent Popup\", \"active\": false}]}";

    private readonly string _dataPath = Directory.CreateTempSubdirectory("game-test").FullName;

    protected GameTest()
    {
        Application.persistentDataPath = _dataPath;
        Engine.Reset();
        GSBackend.Reset();
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(_dataPath, true);
    }
}
