/*
 * Runs the menu screen. It wires buttons and collects child items once in StartCallBack. On each
 * open it subscribes to equipped-skill changes, loads the first upgrade page, refreshes the stage
 * selector and equipment grid and sets the language flag. The stage selector keeps
 * CurrentGameState between TrueGameState minus 5, floored at 0, and TrueGameState, and shows it
 * 1-based. Closing zooms the camera back and drops the subscriptions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuView : BaseView
{
    public Button btn_play;
    public Text StateText;

    public Toggle[] Toggles;
    public Transform ItemGroup;
    private UpgradeItem[] UpgradeItemList;
    private PrevueItem[] PrevueItemList;

    public Transform GridGroup;
    public Transform PrevueItemGroup;
    private SkillGrid[] sg_list;

    public Button[] LeftRightButtons;

    public Sprite[] Flags;
    public Button FlagButton;
    public GameObject LanguageOption;

    public GameObject ShopView;
    public Button ShopButton;
    public Button NopeButton;

    public GameObject MainPart;
    public bool NoIAP;

    public void UpgradeFlush()
    {
        for (int i = 0; i < UpgradeItemList.Length; i++)
        {
            UpgradeItemList[i].Flush();
        }
    }

    private void FlushEnemyPrevue()
    {
        int[] enemys = SpawnManager.Instance.ConfirmSpawnEnemys();
        for (int i = 0; i < PrevueItemList.Length; i++)
        {
            // Relies on the spawn list having at least one entry per preview slot, matched by
            // index.
            PrevueItemList[i].LoadEnemyImage(enemys[i]);
        }
    }

    private void ShopViewVisable(bool show)
    {
        // Main part and shop panel are shown one at a time.
        MainPart.SetActive(!show);
        ShopView.SetActive(show);
    }

    internal override void StartCallBack()
    {
        btn_play.onClick.AddListener(OnPlayClick);

        // With NoIAP the shop button is hidden and no shop listeners are added. Otherwise the
        // button is shown only while NOAD is not 1.
        if (NoIAP)
        {
            ShopButton.gameObject.SetActive(false);
        }
        else
        {
            if (PlayerData.Instance.GetPlayerData(Eu_PlayerData.NOAD) == 1)
            {
                ShopButton.gameObject.SetActive(false);
            }
            else
            {
                ShopButton.gameObject.SetActive(true);
                ShopButton.onClick.AddListener(() => { ShopViewVisable(true); });
            }

            NopeButton.onClick.AddListener(() => { ShopViewVisable(false); });
        }



        ShopViewVisable(false);

        for (int i = 0; i < Toggles.Length; i++)
        {
            // Copies the loop index so each toggle's listener keeps its own page number rather
            // than the shared loop variable.
            int num = i;
            Toggles[i].onValueChanged.AddListener((bool bo) => SwitchPage(bo, num));
        }

        // Arrays follow child order, and they exist before OpenCallBack runs because Start calls
        // StartCallBack first.
        UpgradeItemList = new UpgradeItem[ItemGroup.childCount];
        for (int i = 0; i < ItemGroup.childCount; i++)
        {
            UpgradeItemList[i] = ItemGroup.GetChild(i).GetComponent<UpgradeItem>();
        }

        sg_list = new SkillGrid[GridGroup.childCount];
        for (int i = 0; i < GridGroup.childCount; i++)
        {
            sg_list[i] = GridGroup.GetChild(i).GetComponent<SkillGrid>();
        }

        PrevueItemList = new PrevueItem[PrevueItemGroup.childCount];
        for (int i = 0; i < PrevueItemGroup.childCount; i++)
        {
            PrevueItemList[i] = PrevueItemGroup.GetChild(i).GetComponent<PrevueItem>();
        }
    }

    private void SwitchPage(bool is_on, int p)
    {
        if (is_on == false)
            return;

        switch (p)
        {
            case 0:
                SetUpgradeItem(Eu_PlayerData.ArrowLevel, Eu_PlayerData.ShuRiKenLevel);
                break;
            case 1:
                SetUpgradeItem(Eu_PlayerData.RockSpineLevel, Eu_PlayerData.ArcaneWallLevel);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Item i gets the enum value start + i while it is at most end, and the remaining items are
    /// hidden. For example, with four items and end equal to start + 1, items 0 and 1 get skills
    /// and items 2 and 3 are hidden.
    /// </summary>
    private void SetUpgradeItem(Eu_PlayerData start, Eu_PlayerData end)
    {
        for (int i = 0; i < UpgradeItemList.Length; i++)
        {//0,1,2,3
            int num = i + (int)start;
            if (num <= (int)end)
            {
                UpgradeItemList[i].SetSkill((Eu_PlayerData)num, this);
            }
            else
                UpgradeItemList[i].gameObject.SetActive(false);
        }
    }

    private void OnPlayClick()
    {
        GameLoader.Instance.StartState();
    }

    private void FlushEquipInfo()
    {
        for (int i = 0; i < UpgradeItemList.Length; i++)
        {
            UpgradeItemList[i].FlushEquipInfo();
        }
    }

    internal override void CloseCallBack()
    {
        CameraManager.Instance.Zoom(1, 0.35f);

        // Mirrors the five subscriptions made in OpenCallBack, so repeated opens do not stack
        // handlers.
        PlayerData.Instance.UnNotifyWhenDataChange(Eu_PlayerData.EquipSkill1, FlushEquipInfo);
        PlayerData.Instance.UnNotifyWhenDataChange(Eu_PlayerData.EquipSkill2, FlushEquipInfo);
        PlayerData.Instance.UnNotifyWhenDataChange(Eu_PlayerData.EquipSkill3, FlushEquipInfo);
        PlayerData.Instance.UnNotifyWhenDataChange(Eu_PlayerData.EquipSkill4, FlushEquipInfo);
        PlayerData.Instance.UnNotifyWhenDataChange(Eu_PlayerData.EquipSkill5, FlushEquipInfo);
    }

    internal override void OpenCallBack()
    {
        CameraManager.Instance.Zoom(-1, 0.35f);

        PlayerData.Instance.NotifyWhenDataChange(Eu_PlayerData.EquipSkill1, FlushEquipInfo);
        PlayerData.Instance.NotifyWhenDataChange(Eu_PlayerData.EquipSkill2, FlushEquipInfo);
        PlayerData.Instance.NotifyWhenDataChange(Eu_PlayerData.EquipSkill3, FlushEquipInfo);
        PlayerData.Instance.NotifyWhenDataChange(Eu_PlayerData.EquipSkill4, FlushEquipInfo);
        PlayerData.Instance.NotifyWhenDataChange(Eu_PlayerData.EquipSkill5, FlushEquipInfo);

        // Setting false then true makes the toggle fire a change even if it was already on, so
        // page 0 is always reloaded on open.
        Toggles[0].isOn = false;
        Toggles[0].isOn = true;

        FlushStateInfo();

        int new_skill_id = ConfigManager.Instance.GetNewSkill();
        if (new_skill_id != -1)
        {
            // A newly unlocked skill goes into equip slot 1, and the first grid shows the new
            // icon.
            PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.EquipSkill1, new_skill_id);
            FlushEquipGrid();
            sg_list[0].ShowNewIcon();
        }
        else
            FlushEquipGrid();

        LanguageOption.SetActive(false);
        // Removing before adding keeps repeated opens from attaching OnFlagClick more than once.
        FlagButton.onClick.RemoveListener(OnFlagClick);
        FlagButton.onClick.AddListener(OnFlagClick);
        int lang_number = PlayerData.Instance.GetPlayerData(Eu_PlayerData.Language);
        FlagButton.GetComponent<Image>().sprite = Flags[lang_number];
    }

    public void ChangeLanguage(int number)
    {
        PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.Language, number);
        int lang_number = PlayerData.Instance.GetPlayerData(Eu_PlayerData.Language);
        FlagButton.GetComponent<Image>().sprite = Flags[lang_number];
        LanguageOption.SetActive(false);
        // Redraws whichever page is active so upgrade items pick up the new language.
        if (Toggles[0].isOn)
            SwitchPage(true, 0);
        else
            SwitchPage(true, 1);
        FlushStageText();

    }

    private void OnFlagClick()
    {
        LanguageOption.SetActive(!LanguageOption.activeSelf);
    }

    /// <summary>
    /// Slots below the grid count load skills numbered from 1, the slot at the count shows a lock,
    /// and later slots are hidden. For example, a count of 2 with four slots loads skills 1 and 2,
    /// locks slot 2 and hides slot 3.
    /// </summary>
    public void FlushEquipGrid()
    {
        float grid_number = ConfigManager.Instance.GetSkillGridNumber();
        for (int i = 0; i < sg_list.Length; i++)
        {//0,1,2,3
            if (i < grid_number)
            {
                sg_list[i].LoadSkill(i + 1);
            }
            else if (i == grid_number)
            {
                sg_list[i].ShowLock();
            }
            else
            {
                sg_list[i].gameObject.SetActive(false);
            }
        }
    }

    public void ChangeGameState(int value)
    {
        int true_game_state = PlayerData.Instance.GetPlayerData(Eu_PlayerData.TrueGameState);
        int current_game_state = PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState);
        int min = true_game_state - 5;//下限
        if (min < 0)
            min = 0;
        // The step is kept only if it stays in the window. For example, with TrueGameState 8 the
        // lower bound is 3, so current 3 plus -1 gives 2 and is discarded; the display is
        // refreshed either way.
        current_game_state += value;

        if (current_game_state <= true_game_state && current_game_state >= min)
        {
            PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.CurrentGameState, current_game_state);
        }

        FlushStateInfo();

    }

    private void FlushStateInfo()
    {
        int true_game_state = PlayerData.Instance.GetPlayerData(Eu_PlayerData.TrueGameState);
        int current_game_state = PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState);

        LeftRightButtons[0].gameObject.SetActive(true);
        LeftRightButtons[1].gameObject.SetActive(true);
        int min = true_game_state - 5;
        if (min < 0)
            min = 0;

        // The left button hides at the lower bound and the right button at TrueGameState.
        if (current_game_state <= min)
            LeftRightButtons[0].gameObject.SetActive(false);
        if (current_game_state >= true_game_state)
            LeftRightButtons[1].gameObject.SetActive(false);

        FlushStageText();
        FlushEnemyPrevue();

    }

    private void FlushStageText()
    {
        int true_current_game_state = PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState);

        int former = true_current_game_state;

        int true_game_state = PlayerData.Instance.GetPlayerData(Eu_PlayerData.TrueGameState);
        // Clamps a stored value left outside the window and saves it back. For example, with
        // TrueGameState 10 and a stored 12, it saves 10 and shows stage 11.
        if (former > true_game_state)
            former = true_game_state;

        int min = true_game_state - 5;
        if (min < 0)
            min = 0;
        if (former < min)
            former = min;

        if (former != true_current_game_state)
            PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.CurrentGameState, former);

        string state_text = ConfigManager.Instance.GetLanguageText(Eu_Text.Stage, -1);
        StateText.text = string.Format("{0}:{1}", state_text, former + 1);
    }
}
