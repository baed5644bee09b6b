/*
 * Builds the player's car from a saved or default blueprint and exposes start, stop, finish and a
 * single continue per run through its CarControl, with the driver-assist setting restored from
 * player prefs.
 */
using UnityEngine;

public class CarManager : Manager {

	public GameObject Car;
	public CarControl CarControl;
	public string CarPrefab;

	public bool ContinueAvailable;
    public bool DriverAssist = true;

    public CarManager()
	{
        if (GameManager.Instance.Stats.HasPlayerPref("DriverAssist"))
        {
            DriverAssist = GameManager.Instance.Stats.GetPlayerPrefBool("DriverAssist");
        }
        else
        {
            DriverAssist = true;
        }
    }

	public void SpawnCar()
	{
        CarBlueprint defaultBlueprint = Resources.Load<CarBlueprint>("Blueprints/DefaultCar");

        if (PlayerPrefs.HasKey("Car"))
		{
			var blueprint = ScriptableObject.CreateInstance<CarBlueprint>();

			// The saved JSON fills a fresh blueprint in place, so fields missing from the JSON
			// keep the instance's defaults.
			JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString("Car"), blueprint);
			Car = CarBuilder.Build(blueprint, true);

            CarPrefab = blueprint.Car;
        }
		else
		{
            Car = CarBuilder.Build(defaultBlueprint, true);

            CarPrefab = defaultBlueprint.Car;
        }

		CarControl = Car.GetComponent<CarControl>();
	}

	public void Restart()
	{
		// Spawns lazily on the first restart; later restarts reuse the same car and only move it
		// back to the start pose.
		if(Car == null)
        { 
            SpawnCar();
        }

		Car.transform.position = new Vector3(0, -0.12f, 0);
		Car.transform.localRotation = Quaternion.identity;

		CarControl.StartCar();

		ContinueAvailable = true;
	}

	public void Stop()
	{
		CarControl.StopCar();
	}

	public void Finish()
	{
		CarControl.StopCamera();
	}

	public void Continue()
	{
		// Cleared before rewinding, so each Restart allows one Continue.
		ContinueAvailable = false;
		 
		CarControl.RewindToCheckPoint();
	}


}
