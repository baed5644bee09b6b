using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Fills one gem-pack tile from the store product's localized metadata and the configured gem
/// amount. The gem count comes from GameSettings, so it still appears when no product is returned.
/// </summary>
public class UIGemPack : MonoBehaviour
{
	[SerializeField]
	private string _gemPackId;

	[SerializeField]
	private Text _title;

	[SerializeField]
	private Text _description;

	[SerializeField]
	private Text _price;

	[SerializeField]
	private Text _gems;

	private Product _product;

	private void Start () 
	{
		_product = GameManager.Instance.Store.GetProduct(_gemPackId);

        if (_product != null)
        {
            // All texts are upper-cased. The fixed suffix is removed from the title only after
            // upper-casing, so it has to be matched in capitals.
            _title.text = _product.metadata.localizedTitle.ToUpper().Replace(" (DRIFTY)", string.Empty);
            _description.text = _product.metadata.localizedDescription.ToUpper();
            _price.text = _product.metadata.localizedPriceString.ToUpper();
        }

		if (GameSettings.GemPacks.ContainsKey(_gemPackId))
		{
		    _gems.text = GameSettings.GemPacks[_gemPackId].ToString();
		}
	}
}
