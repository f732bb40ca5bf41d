/*
 * Drives one board piece through a small state machine. Init places it hidden in the ready state
 * with a colour or bonus look and a target height taken from GameManager for its row. SetStart
 * shows it and lets it fall to that height, then it idles with random eye expressions. After that
 * the board can select it, drop it to a lower row with MoveDown, explode it with SetBomb, or
 * shrink it towards a point with SetMoveTarget. IsFinishBomb tells the caller when an explosion or
 * move has ended.
 */
using System;
using UnityEngine;

public class Block : MonoBehaviour {
    public int m_row = -1;
    public int m_col = -1;

	public enum State {
		none = 0,
		normal,
		bomb,
        move,
        moveTarget,
        select,
        ready,
        start
    };

    public enum Type {
		yellow = 0,
		green,
		pink,
		red,
		blue,
		max,
        bonus,
        none
	};

	private State m_State;
    private Type m_Type;
	
    /// <summary>
    /// Expression value passed to the eye animator's "face" parameter, drawn from 0 to 5.
    /// </summary>
    private float m_AniKind;
    /// <summary>
    /// Seconds left before the next random expression. It starts at 0, so the first normal frame
    /// picks one at once.
    /// </summary>
    private float m_AniKeepTime;

    private Transform m_Bomb; // 파괴
    private Transform m_Block; // 일반상자
    private Transform m_Eye;  // 일반 상자 눈
    private Transform m_Bonus; // 시간상자

    private Animator m_BombAnimator;
    private Animator m_EyeAnimator;
    
    private Transform m_Link; // 연결 임시 이펙트
    private Vector3 m_posTarget = Vector3.zero;
    private Vector3 m_posTarget_Start = Vector3.zero;


    /// <summary>
    /// Local y where falling stops; it is recomputed from the row by Init and MoveDown.
    /// </summary>
    private float m_Moveinfo_end = 0f;
    private static float m_StageRow = 7f; // 가로 칸수
    
    /// <summary>
    /// Progress of the move started by SetMoveTarget, from 0 to 1.
    /// </summary>
    private float m_moveTime = 0f;

    /// <summary>
    /// The child lookups rely on objects named exactly "bomb", "block", "link" and "bonus", with
    /// "eye" under "block". A missing child leaves a null that the later calls here dereference.
    /// </summary>
    void Awake() {
        m_Bomb = transform.FindChild("bomb");
        m_Block = transform.FindChild("block");
        m_Eye = m_Block.FindChild("eye");
        m_Link = transform.FindChild("link");
        m_Bonus = transform.FindChild("bonus"); // 시간상자

        m_EyeAnimator = m_Eye.GetComponent<Animator>();
        m_BombAnimator = m_Bomb.GetComponent<Animator>();

        m_Bomb.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start () {
        m_EyeAnimator.SetBool("isConnect", false);
        m_EyeAnimator.SetFloat("face", 0f);
    }

    // Update is called once per frame
    void Update () {
        // Pieces made by Init stay still until SetStart is called.
        if (State.ready == m_State) {
            return;
        }

        if (State.start == m_State) {
            UpdateMove();
        }
        else if (State.move == m_State) {
            UpdateMove();
        }
        else if (State.moveTarget == m_State) {
            UpdateMoveTarget();
      
        }
        else if (State.normal == m_State) {
            // In the normal state the eye changes its expression after a random 0 to 10 seconds.
            m_AniKeepTime -= Time.deltaTime;
            if (0f > m_AniKeepTime) {
                m_AniKind = UnityEngine.Random.Range(0f, 5.0f);
                m_EyeAnimator.SetFloat("face", m_AniKind);
                m_AniKeepTime = UnityEngine.Random.Range(0f, 10.0f);
            }
        }
        else if (State.select == m_State) {
            
        }
        else if (State.bomb == m_State) {

        }
    }

    public State GetState() {
        return m_State;
    }

    public Type GetType() {
        return m_Type;
    }

    public void Init(Vector3 start, int row, int col, bool isBonus) {
        m_row = row;
        m_col = col;

        transform.localPosition = start;
        m_State = State.ready;

        // The target height is taken now, while the piece sits at the start position given above.
        m_Moveinfo_end = GameManager.Instance.GetPos_BlockY(m_row);

        transform.localScale = Vector3.one;

        m_Link.gameObject.SetActive(false);
        m_Bomb.gameObject.SetActive(false);

        if (isBonus) {
            m_Type = Type.bonus;
            m_Bonus.gameObject.SetActive(true);

            m_Eye.gameObject.SetActive(false);
            m_Block.gameObject.SetActive(false);
        }
        else {
            m_Bonus.gameObject.SetActive(false);

            m_Eye.gameObject.SetActive(true);
            m_Block.gameObject.SetActive(true);

            // The upper bound is exclusive, so only the five colours yellow to blue can be chosen,
            // never max, bonus or none.
            m_Type = (Type)UnityEngine.Random.Range( (int) Type.yellow, (int) Type.max);
            m_Block.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.GetBlockSprite(m_Type);
        }
        // The piece stays hidden until SetStart activates it.
        this.gameObject.SetActive(false);
    }

    public void SetStart() {
        m_State = State.start;
       
        this.gameObject.SetActive(true);

        if (m_Type != Type.bonus ) {
            m_EyeAnimator.SetBool("isConnect", false);
        }
    }

    public void SetMoveTarget(Vector3 pos) {
        m_State = State.moveTarget;
        m_moveTime = 0f;
        m_posTarget = pos;
        // The start is captured here so that UpdateMoveTarget can interpolate from it.
        m_posTarget_Start = transform.localPosition;
    }

    /// <summary>
    /// This only changes the target row; UpdateMove then does the falling from the current
    /// position.
    /// </summary>
    public void MoveDown(int downRow) {
        m_State = State.move;
        m_row = downRow;

        m_Moveinfo_end = GameManager.Instance.GetPos_BlockY(m_row);
    }

    /// <summary>
    /// Without a sprite only the eye changes. With one, the link image is shown and turned to angle
    /// degrees about z.
    /// </summary>
    public void SetSelect(Sprite img = null, float angle = 0f) {
        m_State = State.select;
       
        m_EyeAnimator.SetBool("isConnect", true);

        if (null != img) {
            m_Link.gameObject.SetActive(true);
            var spriteRenderer = m_Link.GetComponent<SpriteRenderer>();
            spriteRenderer.sprite = img;

            var angleTmp = m_Link.transform.localEulerAngles;
            angleTmp.z = angle;
            m_Link.transform.localEulerAngles = angleTmp;
        }
    }

    public void SetOffSelect() {
        m_State = State.normal;
        
        m_EyeAnimator.SetBool("isConnect", false);

        
        m_Link.gameObject.SetActive(false);
    }

    public void SetBomb() {
        m_State = State.bomb;
        // The eye is a child of the block, so hiding the block hides it as well.
        m_Block.gameObject.SetActive(false);       
        m_Link.gameObject.SetActive(false);
        m_Bonus.gameObject.SetActive(false);
        m_Bomb.gameObject.SetActive(true);
    }

    /// <summary>
    /// For a piece moving to a target, it is finished once the move time reaches 1. Otherwise it
    /// counts as finished whenever layer 0 of the bomb animator is not in the "ani_box_bomb" state.
    /// </summary>
    public bool IsFinishBomb() {
        if (State.moveTarget == m_State) {
            if (m_moveTime >= 1f) {
                return true;
            }

            return false;
        }

        if (m_BombAnimator.GetCurrentAnimatorStateInfo(0).IsName("ani_box_bomb") ) {
            return false;
        }

        return true;
    }

    private void UpdateMove() {
        var tempPos = transform.localPosition;
        // The piece falls at a fixed 1250 units per second, whatever the distance.
        tempPos.y -= Time.deltaTime * 1250f;
        
        // Clamping to the target keeps a large frame step from overshooting the row; the piece
        // then rests in the normal state.
        if (tempPos.y <= m_Moveinfo_end) {
            m_State = State.normal;
            tempPos.y = m_Moveinfo_end;
        }

        transform.localPosition = tempPos;
    }

    private void UpdateMoveTarget() {
        // At 2.5 per second the move lasts 0.4 s.
        m_moveTime += Time.deltaTime * 2.5f;
       

        // From 1 onward the piece keeps its last interpolated position and scale, and IsFinishBomb
        // reports it done.
        if (1f <= m_moveTime) {
            return;
        }

        var localPos = transform.localPosition;

        localPos.x = Mathf.SmoothStep(m_posTarget_Start.x, m_posTarget.x, m_moveTime);
        localPos.y = Mathf.SmoothStep(m_posTarget_Start.y, m_posTarget.y, m_moveTime);
        transform.localPosition = localPos;

        Vector3 localScale = transform.localScale;
        // The piece shrinks from full size to 0.7 along the same eased curve, for example 0.85
        // halfway through.
        localScale.x = Mathf.SmoothStep(1f, 0.7f, m_moveTime);
        localScale.y = localScale.x;

        transform.localScale = localScale;
    }
}
