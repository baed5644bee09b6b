using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Unlock scene: hands over the lowest-tier item the player lacks, bought with coins for an Item unlock or
/// granted as a prize for a reward level or the daily reward, shows it, and goes on as UnlockPath says.
/// </summary>
public class UIUnlock : MonoBehaviour
{
    [SerializeField] private Text _itemName;
    [SerializeField] private Image _itemImage;

    private VirtualGood _item;

    private void Start()
    {
        UserManager user = Singleton<GameManager>.Instance.User;
        UIManager ui = Singleton<GameManager>.Instance.UI;

        // The reward is recorded even when nothing is left, so the next level opens instead of coming back here.
        if (ui.UnlockType == Enums.UnlockType.RewardLevel)
        {
            user.SetRewardCollected(Singleton<GameManager>.Instance.Level.CurrentLevel);
        }

        _item = user.AllVirtualGoods.Except(user.VirtualGoods).OrderBy(x => x.Tier).FirstOrDefault();

        if (_item == null)
        {
            ui.ShowDialog(LocalizationManager.GetTermTranslation("Menu/Dialog-NothingToUnlock"), false, Continue);
        }
        else
        {
            user.BuyVirtualGood(_item.ShortCode, ShowItem,
                error => ui.ShowDialog(ScriptLocalization.Menu.Error + ": " + error, false, Continue),
                ui.UnlockType == Enums.UnlockType.Item ? 1 : 3);
        }
    }

    private void ShowItem(string success)
    {
        _itemName.text = _item.Name;
        _itemImage.sprite = Resources.Load<Sprite>("UI/Items/" + _item.ShortCode);
    }

    public void Continue()
    {
        switch (Singleton<GameManager>.Instance.UI.UnlockPath)
        {
            case Enums.UnlockPath.PreviousScene:
                Singleton<GameManager>.Instance.UI.Transition(Singleton<GameManager>.Instance.UI.PreviousScene);
                break;
            case Enums.UnlockPath.NextLevel:
                Singleton<GameManager>.Instance.Level.LoadNextLevel();
                break;
            case Enums.UnlockPath.LevelSelection:
                Singleton<GameManager>.Instance.UI.Transition("Level Selection");
                break;
            case Enums.UnlockPath.Garage:
                Singleton<GameManager>.Instance.UI.Transition("Garage");
                break;
        }
    }
}
