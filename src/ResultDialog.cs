/*
 * Result popup for the end of a round. Show writes the score text, toggles the best badge,
 * activates the dialog and plays the "result" sound fetched in OnEnable. The close button, the
 * Escape, Home or Menu keys, and the new-game button all stop and destroy that sound, then play a
 * click. Close then loads the title scene, while new game hands control to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;


public class ResultDialog : MonoBehaviour
{
	private GameObject m_SoundEffect;

	void Awake()
	{
	}

	void OnEnable()
	{
		m_SoundEffect = GlobalManager.Instance.GetSoundEffect("result");
	}

	void OnDisable()
	{
	}

	void Update()
	{
		if ((Input.GetKeyDown(KeyCode.Escape))
			||(Input.GetKeyDown(KeyCode.Home))
			||(Input.GetKeyDown(KeyCode.Menu))
			)
		{
			OnClickClose();
		}
	}
	
	public void Show(Transform parent, int point, bool isBest)
	{
		Transform dialog = this.transform.FindChild("dialog");

		Text score = dialog.FindChild("tx_score").GetComponent<Text>();
		// For example, 12345 becomes "12,345 CM". The group separator follows the current culture.
		score.text = string.Format("{0:#,##0} CM", point);

		dialog.FindChild("img_best").gameObject.SetActive(isBest);

		// If the dialog was inactive, activating it runs OnEnable, which sets m_SoundEffect before
		// it is used below.
		this.gameObject.SetActive(true);
		this.transform.localPosition = Vector3.zero;

		SoundController controller = m_SoundEffect.GetComponent<SoundController>();
		controller.Play(true);
	}

	public void OnClickClose()
	{
		SoundController controller = m_SoundEffect.GetComponent<SoundController>();
		controller.Stop();
		controller.Destroy();

		GlobalManager.Instance.PlaySoundEffect("click", false);
		Application.LoadLevel("title");
	}

	public void OnClickNewGame()
	{
		SoundController controller = m_SoundEffect.GetComponent<SoundController>();
		controller.Stop();
		controller.Destroy();

		GlobalManager.Instance.PlaySoundEffect("click", false);
		GameManager.Instance.OnClickNewGame();
	}
}
