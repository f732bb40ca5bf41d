/*
 * Moves a UI element every frame. x advances at m_Speed_X and wraps from m_X_Max back to m_X_Min,
 * and the element spins about z at m_SpeedRotation. y follows one of two motions that Start picks
 * at random: an arc that alternates sides of the starting y, or a constant-speed bounce above it.
 */
using System;
using UnityEngine;

public class Background_Mover : MonoBehaviour {
    public bool m_IsAnimation = true;
    public float m_SpeedRotation = 1.0f;

    public float m_Speed_X = 1.0f;
    public float m_X_Min = -360.0f;
    public float m_X_Max = 360.0f;

    private Vector2 m_Position = Vector2.zero;
    private RectTransform m_Transform;

    private float m_Y_Base;
    private bool m_Is_Y_Type = true;
    public float m_Speed_Y = 1.0f;
    public float m_Y_Max = 100.0f;
    public float m_Y_Min = 0.0f;

    private float m_waveTime = 0.0f;
    public float m_Acceleration = -0.5f;
    public float m_StartVelocity  = 10.0f;
    private bool m_IsUp = true;

    // Use this for initialization
    void Start () {
        m_Transform = this.gameObject.GetComponent<RectTransform>();
        m_Position = m_Transform.anchoredPosition;
        m_Y_Base = m_Position.y;

        // Integer Random.Range excludes 100, so only 51 to 99 pass. That is 49 of 100 outcomes for
        // each flag.
        m_Is_Y_Type = UnityEngine.Random.Range(0, 100) > 50;
        m_IsUp = UnityEngine.Random.Range(0, 100) > 50;
    }
	
    void LateUpdate() {
        if (true == m_IsAnimation) {
            // X
            m_Position.x += Time.deltaTime * m_Speed_X;
            if (m_Position.x > m_X_Max) {
                m_Position.x = m_X_Min;
            }
         
            if (true == m_Is_Y_Type) {
                m_waveTime += Time.deltaTime * 1.0f;
                // This is the displacement of a body thrown at m_StartVelocity under
                // m_Acceleration. With 10 and -0.5 it is 10t - 0.25t², which peaks at 100 after 20
                // s and returns to 0 at 40 s.
                float tmpScale = (m_StartVelocity * m_waveTime + 0.5f * m_Acceleration * Mathf.Pow(m_waveTime, 2));
                if (true == m_IsUp) {
                    m_Position.y = m_Y_Base + tmpScale;
                }
                else {
                    m_Position.y = m_Y_Base - tmpScale;
                }

                // When the displacement turns negative, the arc restarts on the other side of
                // m_Y_Base.
                if (0f > tmpScale) {
                    m_IsUp = !m_IsUp;
                    m_waveTime = 0f;
                }
            }
            else {
                // Y
                if (true == m_IsUp) {
                    m_Position.y += Time.deltaTime * m_Speed_Y;

                    if (m_Position.y > m_Y_Base + m_Y_Max) {
                        m_IsUp = false;
                    }
                }
                else {
                    m_Position.y -= Time.deltaTime * m_Speed_Y;

                    // m_Y_Min is an offset from the starting y, just as m_Y_Max is, so with the
                    // defaults the bounce covers base to base + 100.
                    if (m_Position.y < m_Y_Base + m_Y_Min) {
                        m_IsUp = true;
                    }
                }
            }

            m_Transform.anchoredPosition = m_Position;

            m_Transform.Rotate(0f, 0f, Time.deltaTime * m_SpeedRotation);
        }
    }
}
