/*
 * Reads one finger each Update through mouse button 0 (Unity maps a touch to it): press on the frame it
 * goes down, move while it is held, release on the frame it comes up, otherwise none.
 */
using UnityEngine;

public class TouchController_OneFinger {
    public enum State {
        none,
        press,
        move,
        release,
    }

    public State m_State = State.none;
    public Vector3 m_Position = Vector3.zero;

    public void Update() {
        m_Position = Input.mousePosition;
        if (Input.GetMouseButtonDown(0)) {
            m_State = State.press;
        }
        else if (Input.GetMouseButton(0)) {
            m_State = State.move;
        }
        else if (Input.GetMouseButtonUp(0)) {
            m_State = State.release;
        }
        else {
            m_State = State.none;
        }
    }
}
