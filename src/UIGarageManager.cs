/*
 * Runs the garage screen. It keeps an editable car blueprint, rebuilds a preview car each time a
 * part changes, and saves the blueprint to PlayerPrefs before leaving. UIGarageItem clicks feed
 * SetCar, SetWheels, SetTopper, SetHood or ShowStore. BuyItem then buys through the user object,
 * and its success callback RescanAndHideStore equips the new part and refreshes every item's
 * availability. Gem buying goes through free gems, the store, or a platform-link panel. Each store
 * callback receives _lastItemViewed so the item offer can reopen.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIGarageManager : MonoBehaviour 
{
	[SerializeField]
	private CarBlueprint _defaultCar;

	/// <summary>
	/// This working copy is what the setters edit and what gets saved as JSON. It is created
	/// separately so changes never write into the _defaultCar asset.
	/// </summary>
	private CarBlueprint _car;
	private GameObject _carGameObject;

	[SerializeField]
	private Text _coinsAmount;

	[SerializeField]
	private Text _gemsAmount;

	[SerializeField]
	private GameObject _watchAdButton;


	[SerializeField]
	private GameObject _storePanel;

	[SerializeField]
	private GameObject _storeItemPanel;

	[SerializeField]
	private GameObject _storeGemPanel;

	[SerializeField]
	private GameObject _storeLinkPlatformPanel;

	[SerializeField]
	private Image _storeItem;

	[SerializeField]
	private Text _storePrice;

	[SerializeField]
	private Text _storeButton;

	[SerializeField]
	private Sprite _spriteGemPack1000;

	[SerializeField]
	private GameObject _purchaseInProgress;

	/// <summary>
	/// Holds "Car", "Wheels", "Topper" or "Hood", set by UIGarageItem. It selects which setter runs
	/// after a successful purchase.
	/// </summary>
	public string LastItemType;

	/// <summary>
	/// Holds the short code of the item last sent to BuyItem. It is returned through the gem and
	/// purchase callbacks.
	/// </summary>
	private string _lastItemViewed;

	private void Start () 
	{
	    // The car starts as a copy of the default blueprint. Any saved JSON is then overlaid on
	    // it, so fields absent from the saved data keep their default values.
	    _car = ScriptableObject.CreateInstance<CarBlueprint>();
	    _car.Car = _defaultCar.Car;
	    _car.Material = _defaultCar.Material;
	    _car.Topper = _defaultCar.Topper;
	    _car.Wheel = _defaultCar.Wheel;
	    _car.Hood = _defaultCar.Hood;

	    if (PlayerPrefs.HasKey("Car"))
	    {
	    	JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString("Car"), _car);
	    }

		RegenerateCar();
	}

	/// <summary>
	/// Values are polled every frame, so the balances, the ad button and the purchase spinner
	/// follow changes made by asynchronous callbacks.
	/// </summary>
	private void Update()
	{
		_coinsAmount.text = GameManager.Instance.User.Coins.ToString();
		_gemsAmount.text = GameManager.Instance.User.Gems.ToString();
        _watchAdButton.SetActive(GameManager.Instance.Ads.IsRewardedVideoAvailable());

        _purchaseInProgress.SetActive(GameManager.Instance.Store.PurchaseInProgress);
	}
	
	private void RegenerateCar()
    {
        // Only one preview car exists at a time. The previous one is destroyed before its
        // replacement is built.
        if (_carGameObject != null)
        {
            Destroy(_carGameObject);
        }
        
        _carGameObject = CarBuilder.Build(_car);

        // Every rebuilt car gets the same pose: turned 180 degrees about Y and placed 0.8 units
        // back.
        _carGameObject.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
        _carGameObject.transform.localPosition = new Vector3(0, 0.0f, -0.8f);

        GameManager.Instance.Audio.PlaySound(Enums.Sound.Garage);
    }

	public void SetCar(string item)
	{
        _car.Car = item;
        RegenerateCar();
	}

	public void SetWheels(string item)
	{
		_car.Wheel = item;
		RegenerateCar();
	}

	public void SetTopper(string item)
	{
		_car.Topper = item;
		RegenerateCar();
	}

	public void SetHood(string item)
	{
		_car.Hood = item;
		RegenerateCar();
	}

	public void SaveAndQuit()
	{
		// The blueprint is saved before each scene transition so the next screen reads the current
		// choice.
		PlayerPrefs.SetString("Car", JsonUtility.ToJson(_car));
		PlayerPrefs.Save();

		GameManager.Instance.UI.Transition("Menu");
	}

	public void Share()
	{
		PlayerPrefs.SetString("Car", JsonUtility.ToJson(_car));
		PlayerPrefs.Save();

		GameManager.Instance.UI.Transition("Share");
	}

	public void Drift()
	{
		PlayerPrefs.SetString("Car", JsonUtility.ToJson(_car));
		PlayerPrefs.Save();

		// Players who have not completed the tutorial go there instead of level selection.
		if (!GameManager.Instance.Stats.GetPlayerPrefBool("TutorialCompleted"))
		{
			GameManager.Instance.UI.Transition("Tutorial");
		}
		else
		{
			GameManager.Instance.UI.Transition("Level Selection");
		}	
	}

	public void UnlockItem()
	{
		GameManager.Instance.UI.UnlockType = Enums.UnlockType.Item;
		GameManager.Instance.UI.UnlockPath = Enums.UnlockPath.Garage;
		GameManager.Instance.UI.Transition("Unlock");
	}

	public void GetDailyCoins()
	{
		// Stores today's date under "DailyCoins" and then grants the same 20-coin reward as a
		// rewarded ad.
		GameManager.Instance.Stats.SetPlayerPref("DailyCoins", DateTime.Now.ToShortDateString());
		RewardPlayer();
	}

	public void ShowRewardedAd()
	{
		GameManager.Instance.Ads.ShowRewardedVideo(RewardPlayer);
	}

	private void RewardPlayer()
	{
		GameManager.Instance.User.AddCoins(20, GameManager.Instance.User.CheckUnlock);
	}

	public void ShowStore(string item)
	{
		// If the short code is unknown or null, the store is hidden instead of showing an empty
		// offer.
		var virtualGood = GameManager.Instance.User.AllVirtualGoods.Where(x => x.ShortCode == item).FirstOrDefault();

		if (virtualGood != null && virtualGood.ShortCode != null)
		{
			_storePanel.SetActive(true);
			_storeItemPanel.SetActive(true);
			_storeGemPanel.SetActive(false);

			_storePrice.text = "x " + virtualGood.Price.ToString();
			_storeItem.sprite = GameManager.Instance.Resources.Thumbnails[item];

			// The button text follows affordability. For example, a price of 50 with 30 gems
			// offers to buy gems rather than the item.
			if (GameManager.Instance.User.Gems < virtualGood.Price)
			{
				_storeButton.text = I2.Loc.ScriptLocalization.Garage.BuyGems.ToUpper();
			}
			else
			{
				_storeButton.text = I2.Loc.ScriptLocalization.Garage.BuyItem.ToUpper();
			}
		}
		else
		{
			HideStore();
		}
	}

	public void HideStore(string errorString = null)
	{
		if (!string.IsNullOrEmpty(errorString))
		{
			GameManager.Instance.UI.ShowDialog(errorString);
		}

		_storePanel.SetActive(false);
	}

	public void ShowGemStore()
	{
		_storePanel.SetActive(true);
		_storeItemPanel.SetActive(false);
		_storeGemPanel.SetActive(true);
	}

	public void BuyGemPack(string pack)
	{
		// With free gems on, an unknown pack name adds 0 gems. Both this path and the store path
		// pass _lastItemViewed to ShowStore, which reopens the item offer afterwards.
		if (GameSettings.FreeGems)
		{
			var amount = 0;
			if (GameSettings.GemPacks.ContainsKey(pack))
			{
				amount = GameSettings.GemPacks[pack];
			}

			GameManager.Instance.User.AddGems(amount, ShowStore, _lastItemViewed);
		}
		else
		{
			if (GameManager.Instance.User.HasLinkedPlatform())
			{
				GameManager.Instance.Store.BuyGemPack(pack, ShowStore, _lastItemViewed);
			}
			else
			{
				// Buying real gem packs requires a linked platform, so the link panel replaces the
				// gem panel.
				_storeLinkPlatformPanel.SetActive(true);
				_storeGemPanel.SetActive(false);
			}
		}
	}

	public void RescanAndHideStore(string equipItem = null)
	{
		// The callback argument is a string flag, and only the exact text "true" equips the item.
		// The store is hidden and availability rescanned in every case.
		if (equipItem == "true")
		{
			if (LastItemType == "Car")
			{
				SetCar(_lastItemViewed);
			}

			if (LastItemType == "Wheels")
			{
				SetWheels(_lastItemViewed);
			}

			if (LastItemType == "Topper")
			{
				SetTopper(_lastItemViewed);
			}

			if (LastItemType == "Hood")
			{
				SetHood(_lastItemViewed);
			}
		}

		_storePanel.SetActive(false);

		// Only UIGarageItem components under this manager's transform are refreshed.
		foreach (UIGarageItem item in transform.GetComponentsInChildren<UIGarageItem>())
		{
			item.SetAvailability();
		}
	}

	public void BuyItem(Image item)
	{
		// The virtual good is found by the displayed sprite's name, so that name must equal a
		// short code.
		var virtualGood = GameManager.Instance.User.AllVirtualGoods.Where(x => x.ShortCode == item.sprite.name).FirstOrDefault();

		if (virtualGood != null && virtualGood.ShortCode != null)
		{
			_lastItemViewed = virtualGood.ShortCode;


            if (GameManager.Instance.User.Gems >= virtualGood.Price)
            {
                // On success RescanAndHideStore runs; on failure HideStore receives the error text
                // and shows it as a dialog.
                GameManager.Instance.User.BuyVirtualGood(virtualGood.ShortCode, RescanAndHideStore, HideStore, 2);
            }
            else
            {
                // Without enough gems the item offer is closed and the gem store is opened in its
                // place.
                HideStore();
                ShowGemStore();
            }

		}
	}
}
