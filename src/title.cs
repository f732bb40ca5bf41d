/*
 * Runs the title scene. It hides the options dialog on wake and shows ads on start. The buttons
 * play a click sound, then either open the options dialog under m_AddPosition or load the "game"
 * or "select" scene.
 */
using UnityEngine;

public class title : SingletonBase<title>{
    public Transform m_AddPosition;
    public GameObject m_DlgOption;
    public Transform m_InfoRoot;

    public void Awake() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        GlobalManager.m_SceneType = GlobalManager.SceneType.title;
        // The dialog starts hidden, and OptionDialog.Show activates it again on demand.
        m_DlgOption.SetActive(false);            
    }

    void Start() {
        GlobalManager.Instance.ShowAds();
    }

    // Update is called once per frame
    void Update() {       

    }
    
    // 옵션 창 띄우기
    public void OnClickOption() {
        GlobalManager.Instance.PlaySoundEffect("click", false);
        OptionDialog option = m_DlgOption.GetComponent<OptionDialog>();
        option.Show(m_AddPosition, OptionDialog.SceneType.kTitle);
    }

    // 게임시작
    public void OnClickGameStart() {
        GlobalManager.Instance.PlaySoundEffect("click", false);
        Application.LoadLevel("game");
    }

    // 주간 기록 보기
    public void OnClickChallenge() {
        GlobalManager.Instance.PlaySoundEffect("click", false);
        Application.LoadLevel("select");
    }
}
