/*
 * Shows a tutorial panel under a given parent and hides it again. Closing uses the close button or
 * the Escape, Home or Menu keys, and plays a click sound.
 */
using UnityEngine;

public class TutorialDialog : MonoBehaviour {
    public TutorialDialog() {

    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if ( Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown (KeyCode.Home) || Input.GetKeyDown(KeyCode.Menu)) {
            onButtonDlgClose();
		}        
    }

    public void Show(Transform parent) {
        gameObject.SetActive(true);
        
        transform.SetParent(parent);
        // Only world x and y are reset to 0; z keeps its current value.
        Vector3 pos = transform.position;
        pos.x = 0f;
        pos.y = 0f;
        transform.position = pos;
    }

    public void onButtonDlgClose() {
        GlobalManager.Instance.PlaySoundEffect("click", false);
        gameObject.SetActive(false);
    }
}
