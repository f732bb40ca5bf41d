/*
 * Runs the options panel. Show sizes the "dialog" child for the platform, fills the two sliders
 * from the saved volumes, and parents the panel under the given transform. The slider callbacks
 * pass each new value to GlobalManager, which clamps and saves it. Escape, Home or Menu close the
 * panel just as the close button does.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionDialog : MonoBehaviour {
    public enum SceneType
    {
        kTitle,
        kSelect,
        kGame
    };

    public Slider m_SliderBGM;
    public Slider m_SliderSound;
    /// <summary>
    /// Stored by Show and not read elsewhere in this class.
    /// </summary>
    SceneType m_Type;
    GameObject m_MainWnd;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if ( Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown (KeyCode.Home) || Input.GetKeyDown(KeyCode.Menu)) {
            onButtonDlgClose();
		}
    }
    
    public void Show(Transform parent, SceneType type) {
        m_Type = type;
        Transform Common_Option = transform.FindChild("dialog");
        m_MainWnd = transform.FindChild("dialog").gameObject;
        m_MainWnd.SetActive(true);

        // Only the height changes: 390 on iPhone, where the exit button is hidden, and 550
        // elsewhere, where it is shown.
        Vector2 size = Common_Option.GetComponent<RectTransform>().sizeDelta;

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            size.y = 390.0f;
            Common_Option.FindChild("btn_Exit").gameObject.SetActive(false);
        }
        else {
            size.y = 550.0f;
            Common_Option.FindChild("btn_Exit").gameObject.SetActive(true);
        }
        Common_Option.GetComponent<RectTransform>().sizeDelta = size;


        // The sliders show the values GlobalManager has already clamped to 0 to 1.
        m_SliderBGM.value = GlobalManager.Instance.GetVolumeBGM();
        m_SliderSound.value = GlobalManager.Instance.GetVolumeSound();

        gameObject.SetActive(true);    
        transform.SetParent(parent);
        // The panel is centred on its new parent.
        transform.localPosition = Vector3.zero;
    }
   
    public void onButtonDlgClose() {
        GlobalManager.Instance.PlaySoundEffect("click", false);
        gameObject.SetActive(false);
    }

    public void onButtonExit()
    {
        GlobalManager.Instance.PlaySoundEffect("click", false);
        Tool.ExitApp();
    }

    /// <summary>
    /// Meant to be wired to the BGM slider; moving it to 0 stops the music, and raising it starts
    /// the music again.
    /// </summary>
    public void UpdateBGM() {
        GlobalManager.Instance.SetVolumeBGM(m_SliderBGM.value);
    }

    public void UpdateSound() {
        GlobalManager.Instance.SetVolumeSound(m_SliderSound.value);
    }
}
