/*
 * The top bar: the coin count (refreshed with PalyerCoin), the settings button (opens CfgView),
 * the speed buttons (PauseUI, wired to PauseChange by the start) and the tutorial's mask
 * (ShowMask). Each view puts it on top when it opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopBar : MonoBehaviour
{
    public static TopBar Instance;

    public Text CoinText;
    public Button CfgButton;
    public GameObject Mask;

    private void Awake()
    {
        Instance = this;
        CfgButton.onClick.AddListener(OnCfgClick);
        Mask.SetActive(false);
    }

    private void Start()
    {
        PlayerData.Instance.NotifyWhenDataChange(Eu_PlayerData.PalyerCoin, FlushCoin);
        FlushCoin();
    }

    private void FlushCoin()
    {
        CoinText.text = PlayerData.Instance.GetPlayerData(Eu_PlayerData.PalyerCoin).ToString();
    }

    private void OnCfgClick()
    {
        ViewManager.Open(Eu_ViewName.CfgView);
    }

    /// <summary>
    /// 新手关的遮罩, 手指引导点掉后关闭
    /// </summary>
    public void ShowMask(bool show)
    {
        Mask.SetActive(show);
    }
}
