/*
 * Decides whether one garage part is owned, dims it when it is not, and on click either equips it
 * through the UIGarageManager or opens the store for it. The part is identified only by its
 * GameObject name, which is compared against virtual-good short codes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIGarageItem : MonoBehaviour
{
	[SerializeField]
	private UIGarageManager _garageManager;

	[SerializeField]
	private Image _image;

	[SerializeField]
	private bool _defaultItem;

	private bool _available;

	private void Awake () 
	{
		SetAvailability();
	}

	/// <summary>
	/// Called from Awake and again by the manager after a purchase. Opacity is reset first, so an
	/// item that has just been bought loses its dimmed look.
	/// </summary>
	public void SetAvailability()
	{
		_image.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		// An item counts as owned when any of the user's virtual goods has a short code equal to
		// this GameObject's name.
		_available = GameManager.Instance.User.VirtualGoods.Where(x => x.ShortCode == gameObject.name).Count() > 0;

		// The unlock-everything setting or the default flag overrides ownership, so default parts
		// are never dimmed.
		if (GameSettings.UnlockEverything || _defaultItem)
		{
			_available = true;
		}

		if (!_available)
		{
			_image.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
		}
	}

	public void SetCar()
	{
		if (_available)
		{
			_garageManager.SetCar(gameObject.name);
		}
		else
		{
			_garageManager.ShowStore(gameObject.name);
		}

		// Records the slot after either branch, so that RescanAndHideStore knows which setter to
		// call if the store purchase succeeds.
		_garageManager.LastItemType = "Car";
	}

	public void SetWheels()
	{
		if (_available)
		{
			_garageManager.SetWheels(gameObject.name);
		}
		else
		{
			_garageManager.ShowStore(gameObject.name);
		}

		_garageManager.LastItemType = "Wheels";
	}

	public void SetTopper()
	{
		if (_available)
		{
			_garageManager.SetTopper(gameObject.name);
		}
		else
		{
			_garageManager.ShowStore(gameObject.name);
		}

		_garageManager.LastItemType = "Topper";
	}

	public void SetHood()
	{
		if (_available)
		{
			_garageManager.SetHood(gameObject.name);
		}
		else
		{
			_garageManager.ShowStore(gameObject.name);
		}

		_garageManager.LastItemType = "Hood";
	}
}
