/*
 * Shows the end-of-stage result. StateCase picks the win or fail layout, plays a sound 0.2 s later
 * and, on a win, pays coins scaled by the remaining wall HP. A win also sets a bonus of twice that
 * payment, paid at once when NOAD is 1 or later through a rewarded ad. The Next button closes this
 * view and opens the menu after 0.4 s.
 */
using UnityEngine;
using UnityEngine.UI;


public class StateFinalView : BaseView
{
    public Text PassReward;
    public GameObject PassRewardGameObject;
    public GameObject[] Result;//0 win,1 fail

    public Button NextButton;

    private int reward_coin;

    public GameObject CoinCount;
    public Text[] CoinCountText;

    public Text TripleReward1;
    public Text TripleReward2;


    public Button AdsButton;
    public GameObject[] AdStaget;

    public Text Tips;
    public Text Tips2;
    public GameObject TipsView;
    public GameObject CoinIcon;

    private void ShowTips(string str, bool showCoin = false,string str2="")
    {
        Tips.text = str;
        // Turning the panel off then on restarts its activation even if it is already showing.
        TipsView.SetActive(false);
        TipsView.SetActive(true);
        CoinIcon.SetActive(showCoin);
        Tips2.gameObject.SetActive(showCoin);
        if(showCoin)
        {
            Tips2.text = str2;
        }
    }

    internal override void OpenCallBack()
    {
        TipsView.SetActive(false);
        CameraManager.Instance.Zoom(-1, 0.35f);
    }

    void Awake()
    {
        NextButton.onClick.AddListener(OnNextClick);
        AdsButton.onClick.AddListener(OnAdsClick);
    }

    public void OnNextClick()
    {
        ViewManager.SwitchView(Eu_ViewName.StateFinalView, Eu_ViewName.MenuView, 0.4f, 0.6f);
    }

    public void OnAdsClick()
    {
        // With no network a tip is shown; if ShowAd returns false, a no-ad tip is shown instead.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            bool ret = ADManager.Instance.ShowAd(OnAdsResult);

            if (!ret)
            {
                ShowTips(ConfigManager.Instance.GetLanguageText(Eu_Text.NoADTips, -1), false);
            }
        }
        else
        {
            ShowTips(ConfigManager.Instance.GetLanguageText(Eu_Text.NetworkTips, -1), false);
        }
    }

    private void OnAdsResult(bool can_reward)
    {
        // A granted reward disables the button, so the bonus can be paid once per result screen.
        if(can_reward)
        {
            AdsButton.interactable = false;
            PlayerData.Instance.PlayerDataAddValue(Eu_PlayerData.PalyerCoin, reward_coin);
            AdStaget[0].SetActive(false);
            AdStaget[1].SetActive(true);
            Invoke("ShowGetCoin", 0.2f);
        }
    }

    private void ShowGetCoin()
    {
        ShowTips(ConfigManager.Instance.GetLanguageText(Eu_Text.GetCoinTips, -1), true, reward_coin.ToString());
    }

    public void StateCase(bool is_win)
    {
        CoinCount.SetActive(is_win);
        if (is_win)
        {
            Invoke("PlayWin", 0.2f);
            AdsButton.gameObject.SetActive(true);

            Result[0].SetActive(true);
            Result[1].SetActive(false);
            // Payment is StateCoin times the wall HP fraction, truncated. For example, 100 coins
            // at 0.75 HP shows "100  x" and "75% =" and adds 75 coins, while reward_coin becomes
            // 150.
            int bonus = ConfigManager.Instance.StateCoin;
            CoinCountText[0].text = string.Format("{0}  x", bonus);
            int wall_hxp = (int)(Wall.Instance.GetWallHPPercent() * 100);
            CoinCountText[1].text = string.Format("{0}% =", wall_hxp);
            
            bonus = (int)(bonus * Wall.Instance.GetWallHPPercent());
   
            PlayerData.Instance.PlayerDataAddValue(Eu_PlayerData.PalyerCoin, bonus);
            PassRewardGameObject.gameObject.SetActive(true);
            PassReward.text = bonus.ToString();
            reward_coin = bonus * 2;
            TripleReward1.text = TripleReward2.text = reward_coin.ToString(); 

            // With NOAD set to 1, the bonus is added immediately and the ad button shows the
            // claimed state.
            if (PlayerData.Instance.GetPlayerData(Eu_PlayerData.NOAD) == 1)
            {
                AdsButton.interactable = false;
                AdStaget[1].SetActive(true);
                AdStaget[0].SetActive(false);
                PlayerData.Instance.PlayerDataAddValue(Eu_PlayerData.PalyerCoin, reward_coin);
            }
            else
            {
                AdsButton.interactable = true;
                AdStaget[0].SetActive(true);
                AdStaget[1].SetActive(false);
            }
        }
        else
        {
            Invoke("PlayFail", 0.2f);
            Result[0].SetActive(false);
            Result[1].SetActive(true);
            PassRewardGameObject.gameObject.SetActive(false);
            AdsButton.gameObject.SetActive(false);
        }


    }

    private void PlayWin()
    {
        SoundManager.Instance.PlayClip(Eu_SoundEff.Win);
    }
    private void PlayFail()
    {
        SoundManager.Instance.PlayClip(Eu_SoundEff.Fail);
    }
}
