/*
 * Fills the weekly record screen. It shows the best score, this week's top entry and a five-row
 * table, all read from GlobalManager when the scene wakes. A button toggles the table and its
 * labels between this week and last week. Escape, Home or Menu return to the title scene, and ads
 * are shown on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectManager : SingletonBase<SelectManager> {
    public Transform m_Root;

    //본게임 기록 View
    private Text m_txWeekTitle;
    private Text m_txWeekButton;
    /// <summary>
    /// There are five rows, matching the five-entry score arrays they are filled from by index.
    /// </summary>
    private Text[] m_txWeek = new Text[5];

    private bool m_IsThisWeek = true;

    private void Awake() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        GlobalManager.m_SceneType = GlobalManager.SceneType.select;
        // Reading GlobalManager.Instance here runs its initialization first if no manager exists
        // yet, so the scores are already loaded.
        m_Root.FindChild("best_record").FindChild("tx_input").GetComponent<Text>().text = GetTimeString(GlobalManager.Instance.m_BestScore);
        m_Root.FindChild("weekly_best").FindChild("tx_input").GetComponent<Text>().text = GetTimeString(GlobalManager.Instance.m_WeekScore[0]);

        m_txWeekTitle = m_Root.FindChild("tx_weeklyRecord").GetComponent<Text>();
        m_txWeekButton = m_Root.FindChild("btn_weekSelect").FindChild("tx_weeklyRecord").GetComponent<Text>();
        m_txWeek[0] = m_Root.FindChild("record_1st").FindChild("tx_input").GetComponent<Text>();        
        m_txWeek[1] = m_Root.FindChild("record_2nd").FindChild("tx_input").GetComponent<Text>();
        m_txWeek[2] = m_Root.FindChild("record_3rd").FindChild("tx_input").GetComponent<Text>();
        m_txWeek[3] = m_Root.FindChild("record_4th").FindChild("tx_input").GetComponent<Text>();
        m_txWeek[4] = m_Root.FindChild("record_5th").FindChild("tx_input").GetComponent<Text>();

        for (int i = 0; m_txWeek.Length > i; ++i) {
            m_txWeek[i].text = GetTimeString(GlobalManager.Instance.m_WeekScore[i]);
        }
    }

    /// <summary>
    /// Zero means an empty slot and shows "- CM". Other values get thousands separators, so 12345
    /// becomes "12,345 CM".
    /// </summary>
    private string GetTimeString(int t) {
        if (t != 0) {
            return string.Format("{0:#,##0} CM", t);
        } else {
            return "- CM";
        }
    }



    void Start() {
        GlobalManager.Instance.ShowAds();
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Menu)) {
            OnClickTitle();
            return;
        }
    }

    // Event

    public void OnClickTitle() {
        GlobalManager.Instance.PlaySoundEffect("click", false);
        Application.LoadLevel("title");
    }

    public void OnClickSelectWeek() {
        GlobalManager.Instance.PlaySoundEffect("click", false);
        // The flag is flipped first. The title then names the week now shown, and the button
        // offers the other week.
        m_IsThisWeek = !m_IsThisWeek;
        if (m_IsThisWeek) {
            m_txWeekTitle.text = "This Week Record";
            m_txWeekButton.text = "Last Week";
            for (int i = 0; m_txWeek.Length > i; ++i) {
                m_txWeek[i].text = GetTimeString(GlobalManager.Instance.m_WeekScore[i]);
            }
        }
        else {
            m_txWeekTitle.text = "Last Week Record";
            m_txWeekButton.text = "This week";
            for (int i = 0; m_txWeek.Length > i; ++i) {
                m_txWeek[i].text = GetTimeString(GlobalManager.Instance.m_LastWeekScore[i]);
            }
        }
    }
}
