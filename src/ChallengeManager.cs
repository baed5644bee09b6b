/*
 * Connects GameSparks turn-based challenges to the game: it creates challenges, submits scores,
 * lists, forfeits and removes them, and reacts to server push messages. Incoming messages and
 * several API outcomes lead to UpdateChallengesEvent, which raises ChallengesUpdated so listeners
 * can refresh; some handlers also show a notification that opens the Challenge screen. API methods
 * chain requests inside response callbacks, so each later step runs only after the previous
 * response arrives, and the caller's callback fires at the end of the chain. Time.time stamps
 * drive a delayed refresh after an issued challenge and silence turn-taken notifications right
 * after a score is submitted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using GameSparks.Api.Messages;
using GameSparks.Core;
using UnityEngine;
using I2.Loc;

public class ChallengeManager : Manager, IUpdate {

	public Challenge CurrentChallenge;

	/// <summary>
	/// Raised with empty args whenever challenge data may have changed; null when nobody has
	/// subscribed.
	/// </summary>
	public EventHandler ChallengesUpdated;
    /// <summary>
    /// Set when this client submits a score, so turn-taken pushes arriving within 3 seconds of that
    /// show no notification and trigger no refresh.
    /// </summary>
    private float _lastTurnTakenTime;
	/// <summary>
	/// Time of a pending delayed refresh; 0 means none is pending.
	/// </summary>
	private float _nextUpdateTime;

    /// <summary>
    /// Subscribes to the static GameSparks listeners for won, issued, turn-taken, lost and changed
    /// messages.
    /// </summary>
    public ChallengeManager() 
	{
		//gamesparks challenge listners
		ChallengeWonMessage.Listener += ChallengeWonHandler;
		ChallengeIssuedMessage.Listener += ChallengeIssuedHandler;
		ChallengeTurnTakenMessage.Listener += ChallengeTurnTakenHandler;
		ChallengeLostMessage.Listener += ChallengeLostHandler;
		ChallengeChangedMessage.Listener += ChallengeChangedHandler;
	}

	public void ChallengeWonHandler(ChallengeWonMessage message)
	{
		GameManager.Instance.User.UnlockAchievement("Win_Challenge");
		GameManager.Instance.UI.ShowNotification(message.Title, message.Summary, GoToChallengeScreen);
		UpdateChallengesEvent ();
	}

	public void ChallengeLostHandler(ChallengeLostMessage message)
	{
		UpdateChallengesEvent ();
	}

	public void ChallengeChangedHandler(ChallengeChangedMessage message)
	{
		UpdateChallengesEvent ();
	}

	public void ChallengeIssuedHandler(ChallengeIssuedMessage message)
	{
		GameManager.Instance.UI.ShowNotification(message.Title, message.Summary, GoToChallengeScreen);
        // Refreshes five seconds later through OnUpdate instead of raising the update right away.
        _nextUpdateTime = Time.time + 5f;
	}

	public void ChallengeTurnTakenHandler(ChallengeTurnTakenMessage message)
	{
		Debug.Log("Turn Taken: " + message.Summary);

        //Damn onmessage is too quick, throttling to prevent spam
        if (Time.time > _lastTurnTakenTime + 3)
        {
            GameManager.Instance.UI.ShowNotification(message.Title, message.Summary, GoToChallengeScreen);
            UpdateChallengesEvent();
        }
	}

	private void GoToChallengeScreen()
	{
		GameManager.Instance.UI.Transition("Challenge");
	}

	private void UpdateChallengesEvent()
	{
		if(ChallengesUpdated != null)
		{
			ChallengesUpdated(this, new System.EventArgs());
		}
	}

    public void OnUpdate()
    {
		// The nonzero check stops repeated firing: after firing once, the time is reset to 0 until
		// another issued message arrives.
		if (Time.time > _nextUpdateTime && _nextUpdateTime != 0f)
		{
			UpdateChallengesEvent ();
			_nextUpdateTime = 0f;
		}
	}

    #region API
    public void CreateChallenge(Challenge challenge, int score, Action callBack)
    {
        Debug.Log("Creating Challenge");
        // End and expiry are set 100 years ahead in UTC: created at 12:00 local time in UTC+2,
        // both become 10:00 UTC a century later.
        DateTime date = DateTime.Now;
        date = date.ToUniversalTime();
        date = date.AddYears(100);  //100 years expiry, lol

        // Level, difficulty and environment are packed as script data and attached in the second
        // request, once the challenge instance exists.
        GSRequestData challengeData = new GSRequestData()
			.AddStringList("Level", challenge.Level)
			.AddString("Difficulty", challenge.Difficulty.ToString())
			.AddString("Environment", challenge.Environment.ToString());

        new CreateChallengeRequest()
            .SetChallengeShortCode("Challenge_Turn")
            .SetEndTime(date)
            .SetExpiryTime(date)
            .SetUsersToChallenge(new List<string> { challenge.Challengee.ID })
            .Send((response) =>
            {
                if (response.HasErrors)
                {
                    // A creation error ends the chain here, so callBack is not called.
                    GameManager.Instance.UI.ShowDialog(ScriptLocalization.Challenge.Dialog_ErrorCreatingChallenge + ": " + response.Errors.JSON);
                    return;
                }

                new LogEventRequest_Challenge_Set_Data()
                    .Set_ChallengeId(response.ChallengeInstanceId)
                    .Set_ChallengeData(challengeData)
                    .Set_Score(score)
                    .Send((setLevelResponse) =>
                    {
                        if (setLevelResponse.HasErrors)
                        {
                            // A set-data error shows a dialog but does not stop the chain: the
                            // challenge is still marked active and callBack still runs.
                            GameManager.Instance.UI.ShowDialog(ScriptLocalization.Challenge.Dialog_ErrorSettingChallenge + ": " + setLevelResponse.Errors.JSON);
                        }

                        // Its response is ignored, and callBack runs without waiting for it.
                        new LogEventRequest_Properties()
                            .Set_ActiveChallenge(response.ChallengeInstanceId)
                            .Send(propertiesResponse => { });

                        callBack();
                    });
            });
    }

    public void SetScoreForChallenge(Challenge challenge, int score, Action callBack = null)
    {
        new AcceptChallengeRequest()
				.SetChallengeInstanceId (challenge.ID)
				.Send ((acceptResponse) => {
					// Stamped when the accept response arrives, which starts the 3 second window
					// in which ChallengeTurnTakenHandler stays silent.
					_lastTurnTakenTime = Time.time;

					new LogChallengeEventRequest_Challenge_Turn_Score ()
							.SetChallengeInstanceId (challenge.ID)
							.Set_Score (score)
							.Send ((response) => {
								if (response.HasErrors) {
									GameManager.Instance.UI.ShowDialog (ScriptLocalization.Challenge.Dialog_ErrorSettingChallenge + ": " + response.Errors.JSON);
									return;
								}

								// A tie counts as a loss: with challenge.Score 1200, a score of
								// 1200 removes the challenge, while 1201 marks it active instead.
								if (score <= challenge.Score) {
									//player lost challenge, remove.
									RemoveChallenge (challenge);
								} else {
									new LogEventRequest_Properties ()
											.Set_ActiveChallenge (challenge.ID)
											.Send (propertiesResponse => { });
								}

								// Runs after either branch without waiting for the removal or
								// properties request to answer.
								if (callBack != null)
									callBack ();
							});
				});
    }

    public void GetChallenges(Action<List<Challenge>> callback)
    {
        Debug.Log("Getting Challenges");

		var challengeStates = new List<string> ();
		challengeStates.Add ("WAITING");
		challengeStates.Add ("RUNNING");
		challengeStates.Add ("ISSUED");
		challengeStates.Add ("RECEIVED");

		new ListChallengeRequest()
				.SetStates(challengeStates)
				.Send ((response) => {
					if (response.HasErrors) {
						GameManager.Instance.UI.ShowDialog (ScriptLocalization.Challenge.Dialog_ErrorGettingChallenges + ": " + response.Errors.JSON);
						return;
					}
						
					var parsedChallenges = new List<Challenge> (); 

					foreach (var challenge in response.ChallengeInstances) 
					{
                        // Instances lacking a challenged player, a challenger or ChallengeData
                        // script data are skipped rather than parsed.
                        if ((challenge.Challenged.Count() > 0) && (challenge.Challenger != null) && challenge.ScriptData.ContainsKey("ChallengeData"))
                        {
                            Player challenger = new Player(challenge.Challenger.Id, challenge.Challenger.Name, null);
                            // Only the first challenged player is used as the challengee.
                            Player challengee = new Player(challenge.Challenged.FirstOrDefault().Id, challenge.Challenged.FirstOrDefault().Name, null);

                            Player winningPlayer = null;
                            // The winner is matched by ID against both players; an ID matching
                            // neither leaves it null.
                            if (challenge.ScriptData.ContainsKey("WinningPlayer"))
                            {
                                string winningPlayerId = challenge.ScriptData.GetString("WinningPlayer");
                                if (winningPlayerId == challenger.ID)
                                {
                                    winningPlayer = challenger;
                                }

                                if (winningPlayerId == challengee.ID)
                                {
                                    winningPlayer = challengee;
                                }
                            }

                            parsedChallenges.Add(new Challenge(challenge.ChallengeId, challenge.EndDate,
                                challenge.State, challenger, challengee, winningPlayer,
                                challenge.NextPlayer,
                                (int)challenge.ScriptData.GetInt("Score"),
                                challenge.ScriptData.GetGSData("ChallengeData")));
                        }
					}

					//Get Active Challenge
					if (response.ScriptData != null && response.ScriptData.ContainsKey("ActiveChallenges")) {
						// Second source: completed challenges listed in the response's
						// ActiveChallenges script data, parsed from raw GSData with lower-case
						// keys; entries in any other state are ignored.
						var activeChallenges = response.ScriptData.GetGSDataList ("ActiveChallenges");
						if (activeChallenges != null) {
							foreach (var challengeData in activeChallenges) {
								string challengeId = challengeData.GetString ("challengeId");
								if (challengeData.GetString ("state") == "COMPLETE") {
									var challengerJson = challengeData.GetGSData ("challenger");
									Player challenger = new Player (challengerJson.GetString ("id"), challengerJson.GetString ("name"), null);


									var challengeeJson = challengeData.GetGSDataList ("challenged").FirstOrDefault ();
									Player challengee = new Player (challengeeJson.GetString ("id"), challengeeJson.GetString ("name"), null);

									Player winningPlayer = null;
									var scriptData = challengeData.GetGSData ("scriptData");
									if (scriptData.ContainsKey ("WinningPlayer")) {
										string winningPlayerId = scriptData.GetString ("WinningPlayer");
										if (winningPlayerId == challenger.ID) {
											winningPlayer = challenger;
										}

										if (winningPlayerId == challengee.ID) {
											winningPlayer = challengee;
										}
									}

									parsedChallenges.Add (new Challenge (
										challengeId, 
										challengeData.GetDate ("endDate"),
										challengeData.GetString ("state"), 
										challenger, 
										challengee, 
										winningPlayer,
										challengeData.GetString ("nextPlayer"),
										(int)scriptData.GetInt ("Score"),
										scriptData.GetGSData ("ChallengeData")
									)); 
								}
							}
						}
					}

					// Called with the combined list, which may be empty; on an error response the
					// callback is never called.
					callback(parsedChallenges);

				});

    }

    public void ForfeitChallenge(Challenge challenge, Action callBack = null)
    {
        // A challenge still ISSUED is withdrawn; any other state goes through the forfeit event.
        if (challenge.State == "ISSUED") //withdraw the challenge if not started
        {
            new WithdrawChallengeRequest()
                .SetChallengeInstanceId(challenge.ID)
                .Send((response) => {});
        }
        else //forfeit challenge
        {
            new LogEventRequest_Forfeit_Challenge()
                .Set_ChallengeId(challenge.ID)
                .Send((response) => {});
        }

        // Removal is sent at once, not after the withdraw or forfeit response, and callBack waits
        // only for the removal response.
        RemoveChallenge(challenge, callBack);
    }

    public void RemoveChallenge(Challenge challenge, Action callBack = null)
    {
        // Removes the challenge through the properties event; callBack fires on any response, with
        // or without errors.
        new LogEventRequest_Properties()
            .Set_RemoveChallenge(challenge.ID)
            .Send((response) => {
                if (callBack != null)
                {
                    callBack();
                }
            });
    }
    #endregion
}
