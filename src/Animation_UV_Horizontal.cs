/*
 * Scrolls the uvRect of the RawImage it sits on sideways every frame; SetBoost switches to the faster
 * speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Animation_UV_Horizontal : MonoBehaviour {
    public float m_Speed = 0.05f;
    public float m_BoostSpeed = 0.5f;

    private bool m_IsBoost = false;

    public void SetBoost(bool isBoost) {
        m_IsBoost = isBoost;
    }

    void Update() {
        RawImage image = GetComponent<RawImage>();
        Rect uv = image.uvRect;
        uv.x += Time.deltaTime * (m_IsBoost ? m_BoostSpeed : m_Speed);
        if (1f < uv.x) {
            uv.x -= 1f;
        }
        image.uvRect = uv;
    }
}
