/*
 * Keeps one persistent object across scenes. It holds the volumes, background music, pooled sound
 * effects, ads, the best score, two weekly top-five score tables and the bonus table. The first
 * instance to wake, or the first caller of Instance, runs Initialize. Initialize loads the saved
 * volumes and starts music, reads the bonus table from an XML resource, loads the scores and rolls
 * a stale week into last week. It then creates the ads helper. Settings and scores go through
 * PlayerPrefsX's secure getters and setters under fixed keys.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

public class GlobalManager : MonoBehaviour {
    public string m_bgmName = "main";    
    public GameObject m_BgmObj = null;

    public ADSManager m_ADSManager;

    /// <summary>
    /// Read once, when the type is first used.
    /// </summary>
    public static RuntimePlatform m_Platform = Application.platform;

    private float m_VolumeBGM = 1.0f;
    private float m_VolumeSound = 1.0f;

    private static GlobalManager m_Instance = null;

    //주간 최고기록
    public int[] m_LastWeekScore = new int[5]; //지난주
    /// <summary>
    /// Both weekly tables are kept in descending order by SetScore, and index 0 is the week's best.
    /// </summary>
    public int[] m_WeekScore = new int[5]; //이번주

    //최고기록
    public int m_BestScore = 0;

    /// <summary>
    /// Each scene manager sets this in its Awake to record the current scene.
    /// </summary>
    public static GlobalManager.SceneType m_SceneType = GlobalManager.SceneType.title;

    public enum SceneType {
        title,
        select,
        game,
    }

    // 보너스 정보
    [Serializable]
    public struct BonusInfo {
        public int total_score; // 전체 점수
        /// <summary>
        /// Read from the generation_score attribute of the XML table.
        /// </summary>
        public int generation_score; // 블록을 생성하는 점수
    }

    public List<BonusInfo> m_BonusInfo = new List<BonusInfo>();    
    // 보너스 정보를 저장 하는 변수

    private int m_WeekOfMonth = 0;


    /// <summary>
    /// An existing instance is searched for first; if none exists, a new GameObject carrying this
    /// component is made. A found instance is initialized here, and a created one initializes
    /// through its own Awake.
    /// </summary>
    public static GlobalManager Instance {
        get {
            if (m_Instance == null) {
                m_Instance = FindObjectOfType(typeof(GlobalManager)) as GlobalManager;
                if (m_Instance == null) {
                    m_Instance = new GameObject("Singleton Instance of " + typeof(GlobalManager).ToString(),
                                                typeof(GlobalManager)).GetComponent<GlobalManager>();
                    if (m_Instance == null) {
                        Debug.LogError("Problem during the creation of " + typeof(GlobalManager).ToString());
                    }
                }
                else {
                    m_Instance.Initialize();
                }
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// A later copy whose Awake runs after the singleton is set does not replace or initialize
    /// itself.
    /// </summary>
    void Awake() {
        if (m_Instance == null) {
            //If I am the first instance, make me the Singleton
            m_Instance = this;
            m_Instance.Initialize();
        }
    }

    void OnApplicationQuit() {
        m_BgmObj = null;
        m_Instance = null;
    }

    public void Initialize() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        // This keeps the manager, and the settings and scores it holds, alive across LoadLevel
        // calls.
        DontDestroyOnLoad(this.gameObject);

        m_VolumeSound = PlayerPrefsX.SecurityGetFloat("VolumeSound", 1.0f);
        m_VolumeBGM = PlayerPrefsX.SecurityGetFloat("VolumeBGM", 1.0f);
        // Calling the setters re-clamps the saved values and starts the music when the BGM volume
        // is above zero.
        SetVolumeBGM(m_VolumeBGM);
        SetVolumeSound(m_VolumeSound);

        LoadBonusInfo();        
        LoadGameScore();    // 점수판 로딩
        m_ADSManager = new ADSManager();
        m_ADSManager.Init();
    }
    
    public void ShowAds() {
        m_ADSManager.Show();
    }

    public void HideAds() {
        m_ADSManager.Hide();
    }
    
    public float GetVolumeBGM() {
        return m_VolumeBGM;
    } 

    public float GetVolumeSound() {
        return m_VolumeSound;
    } 

    public void SetVolumeBGM(float volume) {
        // The volume is clamped to 0 to 1, so 1.4 becomes 1. At 0 the music is stopped, and any
        // positive value starts it if it is silent.
        m_VolumeBGM = Mathf.Clamp(volume, 0f, 1f);

        if (true == IsPlayBGM()) {
            if (0f < m_VolumeBGM) {
				m_BgmObj.audio.volume = m_VolumeBGM;
            }
            else {
                StopBGM();
            }
        }
        else {
            if (0f < m_VolumeBGM) {
                PlayBGM();
            }
        }

        PlayerPrefsX.SecuritySetFloat("VolumeBGM", m_VolumeBGM);
    } 
    
    public void SetVolumeSound(float volume) {
        m_VolumeSound = Mathf.Clamp(volume, 0f, 1f);

        PlayerPrefsX.SecuritySetFloat("VolumeSound", m_VolumeSound);
    }

    public void StopBGM() {
        // Stopping is skipped when there is no music object, name, audio source or clip.
        if ((null == m_BgmObj) || (null == m_bgmName) || (String.Empty == m_bgmName) || (null == m_BgmObj.audio) || (null == m_BgmObj.audio.clip)) {
            return;
        }

        m_BgmObj.audio.Stop();
    }

    public bool IsPlayBGM()
    {
        if ((null == m_BgmObj) || (null == m_BgmObj.audio) || (null == m_BgmObj.audio.clip)) {
            return false;
        }

        return m_BgmObj.audio.isPlaying;
    }

    public void PlayBGM() {
        // A muted BGM volume or an empty track name means nothing is created or loaded.
        if ((0f == m_VolumeBGM) || (null == m_bgmName) || (String.Empty == m_bgmName)) {
            return;
        }

        if (null == m_BgmObj) {            
            // The music object is created on first play and survives scene loads, so the track
            // keeps playing between scenes.
            m_BgmObj = new GameObject("BGM");
            m_BgmObj.AddComponent("AudioSource");

            DontDestroyOnLoad(m_BgmObj);
        }

        if ((true == m_BgmObj.audio) && (m_BgmObj.audio.isPlaying)) {
            return;
        }

        // The clip is loaded from Resources/Sound only once; later calls reuse it even if
        // m_bgmName has changed.
        if (null == m_BgmObj.audio.clip) {
            m_BgmObj.audio.clip = Resources.Load("Sound/" + m_bgmName) as AudioClip;
            if (false == m_BgmObj.audio.clip) {
                Debug.Log("No Sound Clip : " + m_bgmName);
                return;
            }
        }
      
        m_BgmObj.audio.volume = m_VolumeBGM;
        m_BgmObj.audio.loop = true;
        m_BgmObj.audio.Play();
    }

    public GameObject PlaySoundEffect(string seName, bool loop = false) {
        // It returns null when effects are muted, the name is empty, or no clip exists under
        // Resources/sound. Otherwise it returns the pooled object, already playing at the current
        // effect volume.
        if ((0f == m_VolumeSound) || (null == seName) || (String.Empty == seName)) {
            return null;
        }
               
        GameObject seObject = ObjectPool.Instance.GetObjectForType("AudioObject");        
        seObject.audio.clip = Resources.Load("sound/" + seName) as AudioClip;
        
        if (false == seObject.audio.clip) {
            Debug.Log("No Sound Clip : " + seName);
            return null;
        }

        seObject.audio.volume = m_VolumeSound;
        
        var soundController = seObject.GetComponent<SoundController>();
        soundController.Play(loop);      

        return seObject;
    }

    /// <summary>
    /// Unlike PlaySoundEffect, this ignores a zero effect volume and calls Init(true) on the
    /// SoundController instead of Play, so the caller decides when to start.
    /// </summary>
    public GameObject GetSoundEffect(string seName) {
        if ((null == seName) || (String.Empty == seName)) {
            return null;
        }
               
        GameObject seObject = ObjectPool.Instance.GetObjectForType("AudioObject");        
        seObject.audio.clip = Resources.Load("sound/" + seName) as AudioClip;
        
        if (false == seObject.audio.clip) {
            Debug.Log("No Sound Clip : " + seName);
            return null;
        }

        seObject.audio.volume = m_VolumeSound;
        
        var soundController = seObject.GetComponent<SoundController>();
        soundController.Init(true);

        return seObject;
    } 
    

    // Private

    /// <summary>
    /// 점수 데이터 로딩
    /// </summary>
    private void LoadGameScore() {
        // 주간 기록        
        m_BestScore = PlayerPrefsX.SecurityGetInt("BestScore", 0);
        for (int i = 0; m_LastWeekScore.Length > i; ++i) {
            m_LastWeekScore[i] = PlayerPrefsX.SecurityGetInt("LastWeekScore" + Convert.ToString(i), 0);
        }
        for (int i = 0; m_WeekScore.Length > i; ++i) {
            m_WeekScore[i] = PlayerPrefsX.SecurityGetInt("WeekScore" + Convert.ToString(i), 0);
        }
        m_WeekOfMonth = PlayerPrefsX.SecurityGetInt("WeekOfMonth", 0);

        // A week number that differs from the saved one starts a new week. This week's table is
        // copied to last week, zeroed, and both are saved. For example, [900,500,0,0,0] becomes
        // last week's table and this week's becomes all zeros.
        int currentWeek = Tool.GetCurrentWeekOfMonth();
        if (currentWeek != m_WeekOfMonth) {
            m_WeekOfMonth = currentWeek;
            PlayerPrefsX.SecuritySetInt("WeekOfMonth", currentWeek);
            for (int i = 0; m_WeekScore.Length > i; ++i) {
                m_LastWeekScore[i] = m_WeekScore[i];
                m_WeekScore[i] = 0;
            }
            SaveWeekScore();
            SaveLastWeekScore();
        }        
    }

    /// <summary>
    /// It inserts the score into the weekly top five, keeping descending order, and returns true
    /// only when it also beats the all-time best. For [500,300,200,0,0] and 250, slot 2 is the
    /// first that is lower. Entries from there shift down one place and the last drops out, giving
    /// [500,300,250,200,0]. A score equal to an entry goes below it, and one that beats none
    /// changes nothing.
    /// </summary>
    public bool SetScore(int score) {
        for (int i = 0; m_WeekScore.Length > i; ++i) {
            if (score > m_WeekScore[i]) {
                // A score that only beats the last slot replaces it directly, since nothing needs
                // to shift.
                if (m_WeekScore.Length - 1 == i) {
                    m_WeekScore[i] = score;
                    SaveWeekScore();
                    break;
                }

                // The copies run from the end back to i, so each entry moves before it is
                // overwritten. The value copied into slot i is then replaced by the score.
                for (int k = m_WeekScore.Length - 1; 0 < k; --k) {
                    m_WeekScore[k] = m_WeekScore[k - 1];
                    if (k == i) {
                        break;
                    }
                }
                m_WeekScore[i] = score;
                SaveWeekScore();
                break;
            }
        }

        if (score > m_BestScore) {
            m_BestScore = score;
            PlayerPrefsX.SecuritySetInt("BestScore", m_BestScore);
            return true;
        }
        return false;
    }

    // 주간 기록 저장
    private void SaveWeekScore() {
        for (int i = 0; m_WeekScore.Length > i; ++i) {
            PlayerPrefsX.SecuritySetInt("WeekScore" + Convert.ToString(i), m_WeekScore[i]);
        }
    }

    // 지난주 주간 기록 저장
    private void SaveLastWeekScore() {
        for (int i = 0; m_LastWeekScore.Length > i; ++i) {
            PlayerPrefsX.SecuritySetInt("LastWeekScore" + Convert.ToString(i), m_LastWeekScore[i]);
        }
    }

    // 보너스 정보 불러오기
    private void LoadBonusInfo() {
        // If the resource is missing or has no child elements, the existing list is left as it is.
        TextAsset xmlFile = Resources.Load("data/timeblock_generation", typeof(TextAsset)) as TextAsset;
        if (xmlFile == null)
            return;

        var xmlDoc = new XmlDocument();
        // With no resolver, external references in the XML are not fetched.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xmlFile.ToString());

        XmlNode rootNode = xmlDoc.DocumentElement;
        if (false == rootNode.HasChildNodes)
        {
            return;
        }

        m_BonusInfo.Clear();
        
        var nodeList = rootNode.ChildNodes;
        // Each child element of the root becomes one entry, parsed from its total_score and
        // generation_score attributes.
        for (int j = 0; j < nodeList.Count; j++) {
            var node = nodeList[j];

            // 보너스 정보 구조체
            var pb = new BonusInfo();
            pb.total_score = Convert.ToInt32(node.Attributes["total_score"].Value); 
            pb.generation_score = Convert.ToInt32(node.Attributes["generation_score"].Value);            

            // 블록 정보 리스트에 추가
            m_BonusInfo.Add(pb);
        }

        // 리스트를 total_score 기준으로 오름차순으로 정렬
        m_BonusInfo.Sort(delegate(BonusInfo i1, BonusInfo i2) {
            if (i1.total_score < i2.total_score)
            {
                return -1;
            }
            else if (i1.total_score > i2.total_score)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });
    }
}
