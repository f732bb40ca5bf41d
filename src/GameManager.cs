/*
 * Runs one round of a connect-the-same-colour block game on an 8-row by 6-column grid. Update
 * drives the round through a state machine, and FixedUpdate reads one-finger touches to build a
 * chain of adjacent blocks of the same type. When a chain of three or more is released it becomes
 * an exploding group in m_BombBlock. UpdateRemove waits for each group to finish, nulls its cells,
 * lets the blocks above fall, and reinitialises the same Block objects at the top of each column.
 * Score fills a bomb gauge that unlocks the colour bomb buttons, and it also follows a bonus
 * schedule that queues bonus blocks. loadScene must run first (from Awake), and loadMap then lays
 * out a fresh board.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : GameManagerSingletonBase<GameManager> {
    /// <summary>
    /// Grid size, cast to int wherever it is used. It sizes m_Block, m_tempRemoveLine and the pool
    /// count in loadScene.
    /// </summary>
    public enum GameValue : int {
        stageRow                = 8,
        stageCol                = 6,
    };
    
    /// <summary>
    /// Each value is an index into m_Sprite, and length sizes that array. A new sprite needs an
    /// entry before length and a load line in loadScene.
    /// </summary>
    public enum SpriteType : int {
        Topbox                  = 0,
        Topbox_Red              = 1,

        yellow_able             = 2,
        yellow_disable          = 3,
        green_able              = 4,
        green_disable           = 5,
        pink_able               = 6,
        pink_disable            = 7,
        red_able                = 8,
        red_disable             = 9,
        blue_able               = 10,
        blue_disable            = 11,

        block_yellow            = 12,
        block_green             = 13,
        block_pink              = 14,
        block_red               = 15,
        block_blue              = 16,

        link_diagonal_blue      = 17,
        link_diagonal_green     = 18,
        link_diagonal_pink      = 19,
        link_diagonal_red       = 20,
        link_diagonal_yellow    = 21,

        link_horizontal_blue    = 22,
        link_horizontal_green   = 23,
        link_horizontal_pink    = 24,
        link_horizontal_red     = 25,
        link_horizontal_yellow  = 26,

        link_vertical_blue      = 27,
        link_vertical_green     = 28,
        link_vertical_pink      = 29,
        link_vertical_red       = 30,
        link_vertical_yellow    = 31,
            
        length                  = 32
    };
    
    /// <summary>
    /// Update handles preInit, init, failedDelay, failedWait and play explicitly. In every other
    /// state it returns at once, so endWait, Pause and end freeze the board.
    /// </summary>
    public enum State : int {
        loading                 = 0, // 로딩 대기        
        preInit                 = 1, // 로딩 후 초기화
        init                    = 2, // 초기화
        play                    = 3, // 재생 중
        Pause                   = 4, // 일시정지
        endWait                 = 5, // 게임 종료/ 가비지 컬렉터 호출 대기
        failedDelay             = 6, // 실패시/ 대기/
        failedWait              = 7, // 실패시/ 입력 대기/
        end                     = 8  // 끝남.
    };

    /// <summary>
    /// Produced by GetLinkDir from absolute row and column distances. It picks the link sprite in
    /// GetLinkSprite and the rotation in GetLinkAngle.
    /// </summary>
    public enum LinkDir : int
    {
        none                    = 0,
        horizontal              = 1,
        vertical                = 2,
        diagonal                = 3,
    };

//-------------------------------------------------
    
    public State                m_GameState = State.loading;
    /// <summary>
    /// Holds the state that SetReplay restores after a pause.
    /// </summary>
    private State               m_PauseState = State.play;
    
    public Transform            m_Canvas;
    public Transform            m_Canvas_BG;    
    public Transform            m_Stage;
    private Transform           m_AddPosition;
    private GameObject          m_dlgResult;

    /// <summary>
    /// Both defaults are overwritten in loadScene by the touch zone size divided by the grid size.
    /// </summary>
    private float               m_BlockHeight       = 75.0f;
    private float               m_BlockWidth        = 85.0f;
    /// <summary>
    /// Points needed to fill the bomb gauge. The int m_ScoreGauge is clamped to it, and the bombs
    /// activate when the two are equal.
    /// </summary>
    public float                m_MaxGauge          = 30.0f;
    /// <summary>
    /// Seconds at round start, seconds added per collected bonus block, and the cap that AddTime
    /// enforces.
    /// </summary>
    public float                m_TimeDefault       = 50.0f;
    public float                m_TimeBonus         = 10.0f;
    public float                m_TimeMax           = 300.0f;

    /// <summary>
    /// Three scrolling background layers that SetBomb switches into boost while the bombs are
    /// active.
    /// </summary>
    private Animation_UV_Horizontal[] m_BackGround = new Animation_UV_Horizontal[3];
    
    private Transform            m_BlockRoot         = null;
    /// <summary>
    /// Scales the per-cell hit rectangle against the cell size. At 1.0 a touch anywhere inside the
    /// cell counts.
    /// </summary>
    private float               m_TouchBlock_Weight = 1.0f;
    /// <summary>
    /// m_TouchZone is the world-space rectangle of the whole grid. m_TouchBlock is one cell-sized
    /// rectangle that GetTouchBlock moves onto the candidate cell for each touch.
    /// </summary>
    private Rect                m_TouchZone;
    private Rect                m_TouchBlock;
    /// <summary>
    /// Top-left corner of the touch zone; GetTouchBlock measures touch offsets from it.
    /// </summary>
    private Vector3             m_Pos_TouchZoneStart    = Vector3.zero;
    /// <summary>
    /// Column-0 centre x and spawn height that new and refilled blocks start from.
    /// </summary>
    private Vector3             m_Pos_BlockStart        = Vector3.zero;
    /// <summary>
    /// Centre of cell [0,0]; the rows below it step down by m_BlockHeight.
    /// </summary>
    private Vector3             m_Pos_BlockFirst        = Vector3.zero;
    /// <summary>
    /// World position that collected bonus blocks fly to.
    /// </summary>
    private Vector3             m_Pos_TimeIcon          = Vector3.zero;

    private RectTransform       m_BombGauge             = null;
    private Image               m_TimeBG                = null;
    private Text                m_TimeText              = null;
    private Text                m_ScoreText             = null;

    private Transform           m_btn_yellow            = null;
    private Transform           m_btn_green             = null;
    private Transform           m_btn_pink              = null;
    private Transform           m_btn_red               = null;
    private Transform           m_btn_blue              = null;

    private Sprite[]            m_Sprite                = new Sprite[(int)SpriteType.length];
    /// <summary>
    /// Indexed [row, col], with row 0 at the top and row 7 at the bottom. Cells are null only
    /// inside UpdateRemove between removal and refill. SetBombExplosion and the bonus scan in
    /// Update dereference cells without a null check.
    /// </summary>
    private Block[,]            m_Block                 = new Block[(int)GameValue.stageRow, (int)GameValue.stageCol];
    private TouchController_OneFinger m_TouchController = new TouchController_OneFinger();
    
    private Block.Type          m_SelectBlock_Type      = Block.Type.none;
    /// <summary>
    /// Blocks of the current drag chain in touch order. The first element fixes which type may
    /// join.
    /// </summary>
    private List<Block>         m_SelectBlock           = new List<Block>();
    /// <summary>
    /// Each inner list is one exploding group. UpdateRemove checks only the group's first block to
    /// decide whether the whole group is finished.
    /// </summary>
    private List<List<Block>>   m_BombBlock             = new List<List<Block>>();

//------------------------------------------------- 게임 데이터

    private float           m_GameTime          = 0.0f;
    private int             m_Score             = 0;
    /// <summary>
    /// Gauge points, kept between 0 and m_MaxGauge.
    /// </summary>
    private int             m_ScoreGauge        = 0;

    private bool            m_isActiveBomb      = false;
    private bool            m_IsTimeBGRed       = false;
    /// <summary>
    /// Reused twice: first as the 0.03 s spawn timer in the init state, then as the 3 s countdown
    /// for m_IsBeginner.
    /// </summary>
    private float           m_InitTime          = 0.0f;
    private GameObject      m_SoundEffect_timer = null;


    public static Color COLOR_NORMAL    = new Color32(162, 84, 30, 255);
    public static Color COLOR_RED       = new Color32(230, 0, 0, 255);
    

    /// <summary>
    /// Bonus schedule from GlobalManager. m_BonusInfoIdx is the current tier and m_BonusInfoScore
    /// holds the points gathered toward the next bonus block. m_BonusWaitBlock counts the bonus
    /// blocks queued for the next refill at row 0.
    /// </summary>
    private List<GlobalManager.BonusInfo>   m_BonusInfo             = null;
    private int                             m_BonusInfoIdx          = 0;
    private int                             m_BonusInfoScore        = 0;
    private int                             m_BonusWaitBlock        = 0;

    /// <summary>
    /// One list per column of the blocks removed in this UpdateRemove pass. Column 0's list also
    /// serves as the block source that loadMap consumes.
    /// </summary>
    private List<Block>[]   m_tempRemoveLine        = new List<Block>[(int)GameValue.stageCol];
    /// <summary>
    /// True until the first 3 seconds of play have passed.
    /// </summary>
    private bool            m_IsBeginner            = true;
    private uint            m_UpdateCount           = 0;

    //------------------------------------------------- 유니티 함수
    private void Awake() {
        // Keeps the screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        GlobalManager.m_SceneType = GlobalManager.SceneType.game;
        m_SoundEffect_timer = GlobalManager.Instance.GetSoundEffect("timer");
        // Fills the UI references, sprites and block pool before base.Awake runs.
        loadScene();
        base.Awake();
    }

    void OnDestroy() {
        
    }

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
        //------------------------------------------------- 로딩 후 초기화
        if( m_GameState == State.preInit ) {
            // preInit lasts exactly one frame before block spawning starts.
            m_GameState = State.init;
            return;
        }
        
        //------------------------------------------------- 초기화
        if( m_GameState == State.init ) {
            // Blocks are started one every 0.03 s. Subtracting 0.03 instead of zeroing keeps the
            // average pace steady, so the 48 blocks take about 1.44 s.
            m_InitTime += Time.deltaTime;
            if( 0.03f > m_InitTime ) {
                return;
            }
            m_InitTime -= 0.03f;
            // Scans from the bottom row up and starts only the first block still in the ready
            // state, then returns. The board therefore fills from the bottom upward.
            for( int i = (int)GameValue.stageRow - 1; i >= 0; i-- ) {
                for( int j = 0; j < (int)GameValue.stageCol; j++ ) {
                    if( m_Block[i, j].GetState() == Block.State.ready ) {
                        m_Block[i, j].SetStart();
                        return;
                    }
                }
            }
            
            // No ready block is left, so play begins and m_InitTime becomes the 3-second beginner
            // countdown.
            m_GameState = State.play;
            m_InitTime = 3.0f;
            return;
        }    
        
        //------------------------------------------------- 실패시 / 딜레이
        if( m_GameState == State.failedDelay ) {
            return;
        }   
        
        //------------------------------------------------- 실패시 / 대기
        if( m_GameState == State.failedWait ) {
            // After a failure, any key returns to the select scene.
            if( Input.anyKeyDown ) {    
                Application.LoadLevel("select");
            }
            return;
        }   

        //------------------------------------------------- 플레이
        if( m_GameState != State.play ) {
            return;
        }
        
        // The clock runs only in play, so a pause stops it.
        m_GameTime -= Time.deltaTime;
        setTimeText(m_GameTime);

        // After the first 3 seconds of play, a score under 100 queues one bonus block as help.
        if( m_IsBeginner ) {
            m_InitTime -= Time.deltaTime;
            if( 0.0f > m_InitTime ) {
                m_IsBeginner = false;
                if( m_Score < 100 ) {
                    m_BonusWaitBlock++;
                }
            }
        }
        
        UpdateRemove();

        ++m_UpdateCount;
        // Every 10th play frame, each bonus block on the bottom row in the normal state is sent to
        // the time icon as a one-block group and adds m_TimeBonus. Being a group in m_BombBlock,
        // it is removed and refilled like an exploded chain.
        if( 0 == (m_UpdateCount%10) ) {
            for( int i = 0; i < (int)GameValue.stageCol; i++ ) {
                if( m_Block[7, i].GetType() == Block.Type.bonus ) {
                    if( m_Block[7, i].GetState() == Block.State.normal ) {
                        List<Block> block = new List<Block>();
                        block.Add(m_Block[7, i]);
                        block[0].SetMoveTarget(m_Pos_TimeIcon);
                        m_BombBlock.Add(block);
                        AddTime(m_TimeBonus);
                        GlobalManager.Instance.PlaySoundEffect("timeblock");
                    }
                }
            }            
        }

        // Once the clock drops below zero the round ends, and the state change to endWait stops
        // further updates.
        if( 0.0f > m_GameTime ) {
            SetGameComplete();
            return;
        }
    }

    /// <summary>
    /// Touch is processed at the fixed timestep and only during play.
    /// </summary>
    void FixedUpdate() {
        if( m_GameState != State.play ) {
            return;
        }
        UpdateTouch();
    }
    
    /// <summary>
    /// Handles at most one finished group per call. The break after RemoveAt also keeps the loop
    /// index valid after the list shrinks. Several groups that finish together are cleared on
    /// successive frames.
    /// </summary>
    private void UpdateRemove() {
        if( m_BombBlock.Count == 0 ) {
            return;
        }
        
        for( int i = 0; i < m_BombBlock.Count; i++ ) {
            if( m_BombBlock[i][0].IsFinishBomb() ) {
                for( int j = 0; j < m_BombBlock[i].Count; j++ ) {
                    Block r = m_BombBlock[i][j];
                    m_Block[r.m_row, r.m_col] = null;
                    m_tempRemoveLine[r.m_col].Add(r);
                }
                
                m_BombBlock.RemoveAt(i);
                break;
            }
        }

        // Compaction, from the bottom of each affected column upward. Each null cell pulls down
        // the nearest block above it. Example: with rows 5 and 6 removed, row 6 takes row 4's
        // block and row 5 takes row 3's, and so on, which leaves rows 0 and 1 empty.
        for( int i = 0; (int)GameValue.stageCol > i; i++ ) {
            if( 0 == m_tempRemoveLine[i].Count ) {
                continue;
            }
            for( int j = (int)GameValue.stageRow - 1; 0 <= j; j-- ) {
                if( null == m_Block[j, i] ) {
                    for( int k = j-1; 0 <= k; k-- ) {
                        if( null != m_Block[k, i] ) {
                            m_Block[j, i] = m_Block[k, i];
                            m_Block[k, i].MoveDown(j);
                            m_Block[k, i] = null;
                            break;
                        }
                    }
                }
            }
            // Refill reuses the removed Block objects. Each one starts one more block height above
            // the spawn height and goes into the lowest remaining empty cell. Example: with two
            // removed, the first fills row 1 starting at spawn y plus one height, and the second
            // fills row 0 starting at spawn y plus two heights.
            Vector3 p = m_Pos_BlockStart;
            p.x += (i * m_BlockWidth);
            for( int j = 0; m_tempRemoveLine[i].Count > j; j++ ) {
                Block r = m_tempRemoveLine[i][j];
                p.y += m_BlockHeight;
                for( int k = (int)GameValue.stageRow - 1; 0 <= k; k-- ) {
                    if( null == m_Block[k, i] ) {
                        // Only a block placed into row 0 gets true as Init's last argument, and
                        // only while bonus blocks are queued. It consumes one queued count.
                        if( 0 < m_BonusWaitBlock ) {
                            if( k == 0 ) {
                                r.Init(p, k, i, true);
                                m_BonusWaitBlock--;
                            } else {
                                r.Init(p, k, i, false);
                            }
                        } else {
                            r.Init(p, k, i, false);
                        }
                        r.SetStart();
                        m_Block[k, i] = r;
                        break;
                    }
                }
            }
            // Emptied so the column list is ready for the next removal.
            m_tempRemoveLine[i].Clear();    
        }    
    }
    
    
    /// <summary>
    /// row and col must be inside the grid bounds.
    /// </summary>
    public bool IsExistBlock(int row, int col) {
        return (null != m_Block[row, col]);
    }


    /// <summary>
    /// Touch has three phases. Press starts a chain, move extends it or steps back along it, and
    /// release either bombs the chain or drops it.
    /// </summary>
    private void UpdateTouch() {
        m_TouchController.Update();
        if( m_TouchController.m_State == TouchController_OneFinger.State.none ) {
            return;
        }

        TouchController_OneFinger.State state = m_TouchController.m_State;
        if( state == TouchController_OneFinger.State.press ) {
            // A new chain cannot start while one is still being dragged.
            if( 0 < m_SelectBlock.Count ) {
                return;
            }
            Block block = GetTouchBlock();
            if( null == block ) {
                return;
            }
            
            // Bonus blocks and blocks that are falling or exploding cannot start a chain.
            if( block.GetType() == Block.Type.bonus ) {
                return;
            }
            if( block.GetState() != Block.State.normal ) {
                return;
            }
            
            // The first block has no link sprite because it links to nothing.
            block.SetSelect(null, 0.0f);
            m_SelectBlock.Add(block);
            GlobalManager.Instance.PlaySoundEffect("connect0");


        } else if( state == TouchController_OneFinger.State.move ) {
            
            if( 0 == m_SelectBlock.Count ) {
                return;
            }
            Block cur = GetTouchBlock();
            if( null == cur ) {     
                return;
            }
            // Only blocks of the same type as the chain's first block can join.
            if( cur.GetType() != m_SelectBlock[0].GetType() ) {
                return;
            }   
            
            // Adjacency is tested against the last block in the chain, so any of its eight
            // neighbours is accepted.
            Block prev = m_SelectBlock[m_SelectBlock.Count - 1];
            int discol = Mathf.Abs(cur.m_col - prev.m_col);
            int disrow = Mathf.Abs(cur.m_row - prev.m_row);
            LinkDir dir = GetLinkDir(discol, disrow);
            if( dir == LinkDir.none ) {
                return;
            }
            // Dragging back onto the second-to-last block deselects the last one, which lets the
            // player retrace the chain. This check must come before the Contains test, because
            // that block is already in the chain.
            if( 1 < m_SelectBlock.Count ) {
                Block prev2 = m_SelectBlock[m_SelectBlock.Count - 2];
                if( prev2 == cur ) {
                    prev.SetOffSelect();
                    m_SelectBlock.Remove(prev);
                    return;
                }
            }
            if( m_SelectBlock.Contains(cur) ) {
                return;
            }

            if( cur.GetState() != Block.State.normal ) {
                return;
            }
            
            // Uses signed offsets from the previous block, so the link graphic points back toward
            // it.
            Sprite spr = GetLinkSprite(cur.GetType(), dir);
            float angle = GetLinkAngle(dir, cur.m_col - prev.m_col, cur.m_row - prev.m_row);
            cur.SetSelect(spr, angle);
            m_SelectBlock.Add(cur);
            
            // The sound rises with chain length: 2 blocks plays connect2, up to connect5 for 5 or
            // more. The press itself played connect0.
            string se = "connect";
            if( 6 > m_SelectBlock.Count ) {
                se = se + m_SelectBlock.Count;
            } else {
                se = "connect5";
            }

            GlobalManager.Instance.PlaySoundEffect(se);

        } else if( state == TouchController_OneFinger.State.release ) {
            
            if( 0 == m_SelectBlock.Count ) {
                return;
            }
            // Chains of one or two blocks are cancelled and deselected.
            if( 3 > m_SelectBlock.Count ) {
                for( int i = 0; i < m_SelectBlock.Count; i++ ) {
                    m_SelectBlock[i].SetOffSelect();
                }
                m_SelectBlock.Clear();
                return;
            }
            
            for( int i = 0; i < m_SelectBlock.Count; i++ ) {
                m_SelectBlock[i].SetBomb();
            }
            // Scores the chain length minus two, so 3 blocks give 1 point and 5 give 3. The list
            // object is handed to m_BombBlock and replaced rather than cleared, because
            // m_BombBlock keeps that same reference.
            int result = m_SelectBlock.Count - 2;
            AddScore(result);
            m_BombBlock.Add(m_SelectBlock);
            m_SelectBlock = new List<Block>();
            GlobalManager.Instance.PlaySoundEffect("connect_end");
        }
    }

//------------------------------------------------- 버튼

    public void OnClickNewGame() {
        SetNewGame();
    }

    public void OnClickBombYellow() {
        SetBombExplosion(Block.Type.yellow);
    }

    public void OnClickBombGreen() {
        SetBombExplosion(Block.Type.green);
    }

    public void OnClickBombYPink() {
        SetBombExplosion(Block.Type.pink);
    }

    public void OnClickBombRed() {
        SetBombExplosion(Block.Type.red);
    }

    public void OnClickBombBlue() {
        SetBombExplosion(Block.Type.blue);
    }


    /// <summary>
    /// Does nothing unless the gauge is full. It bombs every normal-state block of the given type
    /// as one group, scores count minus two, then empties the gauge and disables the buttons.
    /// </summary>
    private void SetBombExplosion(Block.Type type) {
        if( !m_isActiveBomb ) {
            return;
        }
        
        List<Block> block = new List<Block>();
        for( int i = 0; i < (int)GameValue.stageRow; i++ ) {
            for( int j = 0; j < (int)GameValue.stageCol; j++ ) {
                if( m_Block[i, j].GetType() == type ) {
                    if( m_Block[i, j].GetState() == Block.State.normal ) {
                        block.Add(m_Block[i, j]);
                    }
                }
            }
        }
        if( 0 == block.Count ) {
            return;
        }

        for( int i = 0; i < block.Count; i++ ) {
            block[i].SetBomb();
        }
        int result = block.Count - 2;
        AddScore(result);
        m_BombBlock.Add(block);

        SetActiveBomb(false);
        m_ScoreGauge = 0;
        SetGauge();
        
        GlobalManager.Instance.PlaySoundEffect("bomb");
    }


//------------------------------------------------- 이하 로딩 함수

    public override void Initialize () {
        // 로딩
        loading();
    }

    /// <summary>
    /// Rebuilds the board through loadMap, then hides ads.
    /// </summary>
    private bool loading() {
        bool result = loadMap();
        GlobalManager.Instance.HideAds();
        return result;
    }

    /// <summary>
    /// Moves all 48 current board blocks into column 0's list in row-major order, so loadMap reuses
    /// the same objects for the new board.
    /// </summary>
    public void SetNewGame() {
        for( int i = 0; i < (int)GameValue.stageRow; i++ ) {
            for( int j = 0; j < (int)GameValue.stageCol; j++ ) {
                m_tempRemoveLine[0].Add(m_Block[i, j]);
            }
        }
        loading();
    }

    /// <summary>
    /// Saves the previous state only when not already paused. A second pause would otherwise
    /// overwrite it with Pause and the game could not resume.
    /// </summary>
    public void SetPause() {
        GlobalManager.Instance.PlaySoundEffect("click");
        if( m_GameState != State.Pause ) {
            m_PauseState = m_GameState;
        }
        m_GameState = State.Pause;
    }

    /// <summary>
    /// Restores the saved state only when paused, so a stray call while playing changes nothing.
    /// </summary>
    public void SetReplay() {
        GlobalManager.Instance.PlaySoundEffect("click");
        if( m_GameState == State.Pause ) {
            m_GameState = m_PauseState;
        }
    }


    /// <summary>
    /// Moving to endWait stops Update. The timer sound is stopped, and the dialog receives whether
    /// SetScore reported a new record.
    /// </summary>
    private void SetGameComplete() {
        m_GameState = State.endWait;
        SoundController sc = m_SoundEffect_timer.GetComponent<SoundController>();
        sc.Stop();
        
        bool isRecord = GlobalManager.Instance.SetScore(m_Score);
        
        ResultDialog rescript = m_dlgResult.GetComponent<ResultDialog>();
        rescript.Show(m_AddPosition, m_Score, isRecord);

        GlobalManager.Instance.ShowAds();
    }

    /// <summary>
    /// Clamps to m_TimeMax, so 295 s plus 10 s becomes 300 s.
    /// </summary>
    private void AddTime(float time) {
        m_GameTime += time;
        if( m_GameTime > m_TimeMax ) {
            m_GameTime = m_TimeMax;
        }
    }

    /// <summary>
    /// The score display uses thousands separators, so 12345 shows as 12,345.
    /// </summary>
    private void AddScore(int point) {
        m_Score += point;
        m_ScoreText.text = string.Format("{0:#,##0}", m_Score);

        // Gauge example with a maximum of 30: 28 plus 3 clamps to 30, which equals the maximum and
        // activates the bombs.
        m_ScoreGauge += point;
        if( m_MaxGauge < m_ScoreGauge ) {
            m_ScoreGauge = (int)m_MaxGauge;
        }
        if( m_MaxGauge == m_ScoreGauge ) {
            SetActiveBomb(true);
        }
        SetGauge();



        // Once the gathered points reach the tier's generation_score, that amount is subtracted
        // and one bonus block is queued. Example: 18 plus 4 against 20 leaves 2 and queues one. A
        // single call queues at most one block, and m_BonusInfo must hold at least one entry.
        m_BonusInfoScore += point;
        if( m_BonusInfo[ m_BonusInfoIdx ].generation_score <= m_BonusInfoScore ) {
            m_BonusInfoScore -= m_BonusInfo[m_BonusInfoIdx].generation_score;
            m_BonusWaitBlock++;
        }
        
        // Moves to the next tier once the total score reaches that tier's total_score, at most one
        // tier per call and never past the last.
        if( ( m_BonusInfo.Count - 1 ) > m_BonusInfoIdx ) {
            if( m_Score >= m_BonusInfo[m_BonusInfoIdx+1].total_score ) {
                m_BonusInfoIdx++;
            };
        }
    }

    /// <summary>
    /// Applies the UI change only when the flag actually changes.
    /// </summary>
    private void SetActiveBomb(bool isActive) {
        if( isActive != m_isActiveBomb ) {
            m_isActiveBomb = isActive;
            SetBomb(m_isActiveBomb);
        }
    }

    /// <summary>
    /// Swaps each bomb button between its able and disable sprites and enables or disables its
    /// Button. It also shows or hides the button's img_ani child and boosts the backgrounds.
    /// </summary>
    private void SetBomb(bool isActive) {
        if( isActive ) {
            m_btn_yellow.GetComponent<Image>().sprite = m_Sprite[(int)SpriteType.yellow_able];
            m_btn_green.GetComponent<Image>().sprite = m_Sprite[(int)SpriteType.green_able];
            m_btn_pink.GetComponent<Image>().sprite = m_Sprite[(int)SpriteType.pink_able];
            m_btn_red.GetComponent<Image>().sprite = m_Sprite[(int)SpriteType.red_able];
            m_btn_blue.GetComponent<Image>().sprite = m_Sprite[(int)SpriteType.blue_able];
        } else {
            m_btn_yellow.GetComponent<Image>().sprite = m_Sprite[(int)SpriteType.yellow_disable];
            m_btn_green.GetComponent<Image>().sprite = m_Sprite[(int)SpriteType.green_disable];
            m_btn_pink.GetComponent<Image>().sprite = m_Sprite[(int)SpriteType.pink_disable];
            m_btn_red.GetComponent<Image>().sprite = m_Sprite[(int)SpriteType.red_disable];
            m_btn_blue.GetComponent<Image>().sprite = m_Sprite[(int)SpriteType.blue_disable];
        }

        m_btn_yellow.GetComponent<Button>().enabled = isActive;
        m_btn_green.GetComponent<Button>().enabled = isActive;
        m_btn_pink.GetComponent<Button>().enabled = isActive;
        m_btn_red.GetComponent<Button>().enabled = isActive;
        m_btn_blue.GetComponent<Button>().enabled = isActive;
        
        m_btn_yellow.FindChild("img_ani").gameObject.SetActive(isActive);
        m_btn_green.FindChild("img_ani").gameObject.SetActive(isActive);
        m_btn_pink.FindChild("img_ani").gameObject.SetActive(isActive);
        m_btn_red.FindChild("img_ani").gameObject.SetActive(isActive);
        m_btn_blue.FindChild("img_ani").gameObject.SetActive(isActive);

        for( int i = 0; i < m_BackGround.Length; i++ ) {
            m_BackGround[i].SetBoost(isActive);
        }
    }



//------------------------------------------------- 이하 게임 정보 함수
    private Block GetTouchBlock() {
        // Points outside the grid rectangle select nothing.
        Vector3 p = m_TouchController.m_Position;
        if( false == m_TouchZone.Contains(p) ) {
            return null;
        }

        // Offsets are measured from the top-left corner. Example with 85×75 cells: a touch 100
        // right and 160 below gives x -100/85 = -1.18, which ceils to -1 and so column 1, and y
        // 160/75 = 2.13, which floors to row 2.
        Vector3 dis = m_Pos_TouchZoneStart - p;
        int row = Mathf.Abs(Mathf.FloorToInt(dis.y / m_BlockHeight));
        int col = Mathf.Abs(Mathf.CeilToInt(dis.x / m_BlockWidth));

        Vector2 pos = m_Pos_BlockFirst;
        pos.x = m_Pos_BlockFirst.x + (col * m_BlockWidth);
        pos.y = m_Pos_BlockFirst.y - (row * m_BlockHeight);
        // Centres the hit rectangle on the computed cell. The block is returned only if the touch
        // also lies inside that rectangle.
        m_TouchBlock.center = pos;
        
        if( m_TouchBlock.Contains(p) ) {
            return m_Block[row, col];
        }

        return null;
    }

    /// <summary>
    /// Expects absolute distances. It is true for any of the eight neighbours, meaning neither
    /// distance exceeds 1 and not both are 0.
    /// </summary>
    private bool IsbyBlock(int disX, int disY) {
        if( 0 == (disX + disY) ) {
            return false;
        }
        if( 1 < disX ) {
            return false;
        }
        if( 1 < disY ) {
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// disX is the absolute column distance and disY the absolute row distance. (1,1) is diagonal,
    /// (1,0) horizontal and (0,1) vertical; the same cell or any farther cell gives none.
    /// </summary>
    private LinkDir GetLinkDir(int disX, int disY) {
        if( 0 == (disX + disY) ) {
            return LinkDir.none;
        }
        if( 1 < disX ) {
            return LinkDir.none;
        }
        if( 1 < disY ) {
            return LinkDir.none;
        }
        if( 1 == disX && 1 == disY ) {
            return LinkDir.diagonal;
        }
        if( 1 == disX ) {
            return LinkDir.horizontal;
        }
        if( 1 == disY ) {
            return LinkDir.vertical;
        }
        return LinkDir.none;
    }

    /// <summary>
    /// Offsets are signed, new minus previous, and rows grow downward. Diagonal: (+1,+1) gives 180,
    /// (+1,-1) gives 270, (-1,-1) gives 0 and (-1,+1) gives 90. A straight link turns 180 when
    /// moving right or down and stays at 0 otherwise.
    /// </summary>
    private float GetLinkAngle(LinkDir dir, int disX, int disY) {
        switch(dir) {
            case LinkDir.diagonal:
                if( 0 < disX && 0 < disY ) {
                    return 180.0f;
                }
                if( 0 < disX && 0 > disY ) {
                    return 270.0f;
                }
                if( 0 > disX && 0 > disY ) {
                    return 0.0f;
                }
                if( 0 > disX && 0 < disY ) {
                    return 90.0f;
                }
                break;
            case LinkDir.horizontal:
                if( 0 < disX ) {
                    return 180.0f;
                }
                return 0.0f;
            case LinkDir.vertical:
                if( 0 < disY ) {
                    return 180.0f;
                }
                return 0.0f;
        }
        return 0.0f;
    }
    
    
    
    
    
    
    
    
    /// <summary>
    /// The text rounds to whole seconds while the red test uses the raw value. At 9.6 s the display
    /// reads 10 but is already red.
    /// </summary>
    private void setTimeText(float t) {
        m_TimeText.text = string.Format("{0:0}", t);
        setTimeText( (10.0f > t) );
    }
    
    /// <summary>
    /// Acts only on a change. Turning red starts the looping timer sound and switches the sprite
    /// and colour; when AddTime lifts the clock back to 10 s or more, the normal look returns and
    /// the sound stops.
    /// </summary>
    private void setTimeText(bool isRed) {
        if( isRed != m_IsTimeBGRed ) {
            m_IsTimeBGRed = isRed;
            if( m_IsTimeBGRed ) {
                m_TimeBG.sprite = m_Sprite[(int)SpriteType.Topbox_Red];
                m_TimeText.color = COLOR_RED;
                
                SoundController sc = m_SoundEffect_timer.GetComponent<SoundController>();
                sc.Play(true);            
            } else {
                m_TimeBG.sprite = m_Sprite[(int)SpriteType.Topbox];
                m_TimeText.color = COLOR_NORMAL;
                
                SoundController sc = m_SoundEffect_timer.GetComponent<SoundController>();
                sc.Stop();
            }
        }
    }

    /// <summary>
    /// Slides the gauge image by width times fill ratio minus width. With a width of 300 and a
    /// maximum of 30: 0 points gives -300 (hidden), 15 gives -150 and 30 gives 0.
    /// </summary>
    private void SetGauge() {
        Vector2 pos = m_BombGauge.anchoredPosition;
        pos.x = ( m_BombGauge.sizeDelta.x / m_MaxGauge ) * m_ScoreGauge - m_BombGauge.sizeDelta.x;
        m_BombGauge.anchoredPosition = pos;
    }
    
    /// <summary>
    /// lf is the top-left point and rb the bottom-right one. Because world y grows upward, yMin
    /// comes from rb and yMax from lf.
    /// </summary>
    private void SetRect(ref Rect r, Vector3 lf, Vector3 rb) {
        r.yMin = rb.y;
        r.yMax = lf.y;
        r.xMin = lf.x;
        r.xMax = rb.x;
    }
    
    /// <summary>
    /// Row 0 is centred at m_Pos_BlockFirst.y and each later row sits one block height lower.
    /// </summary>
    public float GetPos_BlockY(int row) {
        return m_Pos_BlockFirst.y - ( m_BlockHeight * row );
    }

    /// <summary>
    /// Any type not listed, such as bonus, falls back to the yellow block sprite.
    /// </summary>
    public Sprite GetBlockSprite(Block.Type type) {
        switch( type ) {
            case Block.Type.yellow:     return m_Sprite[(int)SpriteType.block_yellow];
            case Block.Type.green:      return m_Sprite[(int)SpriteType.block_green];
            case Block.Type.pink:       return m_Sprite[(int)SpriteType.block_pink];
            case Block.Type.red:        return m_Sprite[(int)SpriteType.block_red];
            case Block.Type.blue:       return m_Sprite[(int)SpriteType.block_blue];
        }
        return m_Sprite[(int)SpriteType.block_yellow];
    }
    
    /// <summary>
    /// Unlisted types or directions fall back to the blue diagonal link.
    /// </summary>
    public Sprite GetLinkSprite(Block.Type type, LinkDir dir) {
        switch(type) {
            case Block.Type.yellow: {
                switch(dir) {
                    case LinkDir.diagonal:  return m_Sprite[(int)SpriteType.link_diagonal_yellow];
                    case LinkDir.horizontal:return m_Sprite[(int)SpriteType.link_horizontal_yellow];
                    case LinkDir.vertical:  return m_Sprite[(int)SpriteType.link_vertical_yellow];
                }
                } break;
            case Block.Type.green: {
                switch(dir) {
                    case LinkDir.diagonal:  return m_Sprite[(int)SpriteType.link_diagonal_green];
                    case LinkDir.horizontal:return m_Sprite[(int)SpriteType.link_horizontal_green];
                    case LinkDir.vertical:  return m_Sprite[(int)SpriteType.link_vertical_green];
                }
                } break;
            case Block.Type.pink: {
                switch(dir) {
                    case LinkDir.diagonal:  return m_Sprite[(int)SpriteType.link_diagonal_pink];
                    case LinkDir.horizontal:return m_Sprite[(int)SpriteType.link_horizontal_pink];
                    case LinkDir.vertical:  return m_Sprite[(int)SpriteType.link_vertical_pink];
                }
                } break;
            case Block.Type.red: {
                switch(dir) {
                    case LinkDir.diagonal:  return m_Sprite[(int)SpriteType.link_diagonal_red];
                    case LinkDir.horizontal:return m_Sprite[(int)SpriteType.link_horizontal_red];
                    case LinkDir.vertical:  return m_Sprite[(int)SpriteType.link_vertical_red];
                }
                } break;
            case Block.Type.blue: {
                switch(dir) {
                    case LinkDir.diagonal:  return m_Sprite[(int)SpriteType.link_diagonal_blue];
                    case LinkDir.horizontal:return m_Sprite[(int)SpriteType.link_horizontal_blue];
                    case LinkDir.vertical:  return m_Sprite[(int)SpriteType.link_vertical_blue];
                }
                } break;
        }
        return m_Sprite[(int)SpriteType.link_diagonal_blue];
    }
    

//------------------------------------------------- 로딩 함수

    private void loadScene() {
        // Every UI reference is found by child name, so renaming a node in the scene hierarchy
        // breaks this lookup.
        m_BonusInfo = GlobalManager.Instance.m_BonusInfo;
        
        m_AddPosition = m_Canvas.FindChild("AddPosition");
        m_dlgResult = m_AddPosition.FindChild("dlg_result").gameObject;

        m_BombGauge     = m_Canvas.FindChild("bottom_ctrl").FindChild("ProgressBar").FindChild("img_bombGauge").GetComponent<RectTransform>();
        m_TimeBG        = m_Canvas.FindChild("img_time").GetComponent<Image>();
        m_TimeText      = m_Canvas.FindChild("img_time").FindChild("tx_time").GetComponent<Text>();
        m_ScoreText     = m_Canvas.FindChild("img_cm").FindChild("tx_cm").GetComponent<Text>();
        
        m_btn_yellow    = m_Canvas.FindChild("bottom_ctrl").FindChild("btn_yellow");    
        m_btn_green     = m_Canvas.FindChild("bottom_ctrl").FindChild("btn_green");    
        m_btn_pink      = m_Canvas.FindChild("bottom_ctrl").FindChild("btn_pink");    
        m_btn_red       = m_Canvas.FindChild("bottom_ctrl").FindChild("btn_red");    
        m_btn_blue      = m_Canvas.FindChild("bottom_ctrl").FindChild("btn_blue");    

        m_BlockRoot     = m_Stage.FindChild("blocks");
        // Cell size comes from the marked grid area. A 510×600 zone gives 85×75 cells, matching
        // the field defaults.
        SetRect(ref m_TouchZone, m_Stage.FindChild("pos").FindChild("pos_LT").position, m_Stage.FindChild("pos").FindChild("pos_RB").position);
        m_BlockWidth    = m_TouchZone.width / (float)GameValue.stageCol;
        m_BlockHeight   = m_TouchZone.height / (float)GameValue.stageRow;
        m_Pos_TimeIcon  = m_Stage.FindChild("pos").FindChild("Pos_TimeIcon").position;


        // 터치 존
        Vector3 temp = m_Stage.FindChild("pos").FindChild("pos_LT").position;
        m_Pos_TouchZoneStart.x  = temp.x;
        m_Pos_TouchZoneStart.y  = temp.y;

        // 시작 블럭
        m_Pos_BlockFirst.x      = temp.x + (m_BlockWidth / 2.0f);
        m_Pos_BlockFirst.y      = temp.y - (m_BlockHeight / 2.0f);
        
        m_Pos_BlockStart.x      = temp.x + (m_BlockWidth / 2.0f);
        // New blocks share column 0's centre x but start at the height of the pos_start marker.
        m_Pos_BlockStart.y      = m_Stage.FindChild("pos").FindChild("pos_start").position.y;

        // 터치 블럭
        m_TouchBlock.Set(m_Pos_TouchZoneStart.x, m_Pos_TouchZoneStart.y, m_BlockWidth * m_TouchBlock_Weight, m_BlockHeight * m_TouchBlock_Weight);


        m_Sprite[(int)SpriteType.Topbox]                    = Resources.Load<Sprite>("img_game/topbox");
        m_Sprite[(int)SpriteType.Topbox_Red]                = Resources.Load<Sprite>("img_game/topbox_red");
        
        // Atlas sprites are picked out by name through Tool.GetSprite.
        Sprite[] sprites = Resources.LoadAll<Sprite>("img_game/atlas_game");
        m_Sprite[(int)SpriteType.yellow_able]               = Tool.GetSprite(sprites, "able_yellowbomb");
        m_Sprite[(int)SpriteType.yellow_disable]            = Tool.GetSprite(sprites, "disable_yellowbomb");
        
        m_Sprite[(int)SpriteType.green_able]                = Tool.GetSprite(sprites, "able_greenbomb");
        m_Sprite[(int)SpriteType.green_disable]             = Tool.GetSprite(sprites, "disable_greenbomb");

        m_Sprite[(int)SpriteType.pink_able]                 = Tool.GetSprite(sprites, "able_pinkbomb");
        m_Sprite[(int)SpriteType.pink_disable]              = Tool.GetSprite(sprites, "disable_pinkbomb");
        
        m_Sprite[(int)SpriteType.red_able]                  = Tool.GetSprite(sprites, "able_redbomb");
        m_Sprite[(int)SpriteType.red_disable]               = Tool.GetSprite(sprites, "disable_redbomb");

        m_Sprite[(int)SpriteType.blue_able]                 = Tool.GetSprite(sprites, "able_bluebomb");
        m_Sprite[(int)SpriteType.blue_disable]              = Tool.GetSprite(sprites, "disable_bluebomb");

        m_Sprite[(int)SpriteType.block_yellow]              = Tool.GetSprite(sprites, "block_yellow");
        m_Sprite[(int)SpriteType.block_green]               = Tool.GetSprite(sprites, "block_green");
        m_Sprite[(int)SpriteType.block_pink]                = Tool.GetSprite(sprites, "block_pink");
        m_Sprite[(int)SpriteType.block_red]                 = Tool.GetSprite(sprites, "block_red");
        m_Sprite[(int)SpriteType.block_blue]                = Tool.GetSprite(sprites, "block_blue");

        m_Sprite[(int)SpriteType.link_diagonal_blue]        = Tool.GetSprite(sprites, "link_diagonal_blue");        
        m_Sprite[(int)SpriteType.link_diagonal_green]       = Tool.GetSprite(sprites, "link_diagonal_green");       
        m_Sprite[(int)SpriteType.link_diagonal_pink]        = Tool.GetSprite(sprites, "link_diagonal_pink");        
        m_Sprite[(int)SpriteType.link_diagonal_red]         = Tool.GetSprite(sprites, "link_diagonal_red");         
        m_Sprite[(int)SpriteType.link_diagonal_yellow]      = Tool.GetSprite(sprites, "link_diagonal_yellow");      

        m_Sprite[(int)SpriteType.link_horizontal_blue]      = Tool.GetSprite(sprites, "link_horizontal_blue");      
        m_Sprite[(int)SpriteType.link_horizontal_green]     = Tool.GetSprite(sprites, "link_horizontal_green");     
        m_Sprite[(int)SpriteType.link_horizontal_pink]      = Tool.GetSprite(sprites, "link_horizontal_pink");      
        m_Sprite[(int)SpriteType.link_horizontal_red]       = Tool.GetSprite(sprites, "link_horizontal_red");       
        m_Sprite[(int)SpriteType.link_horizontal_yellow]    = Tool.GetSprite(sprites, "link_horizontal_yellow");    

        m_Sprite[(int)SpriteType.link_vertical_blue]        = Tool.GetSprite(sprites, "link_vertical_blue");        
        m_Sprite[(int)SpriteType.link_vertical_green]       = Tool.GetSprite(sprites, "link_vertical_green");       
        m_Sprite[(int)SpriteType.link_vertical_pink]        = Tool.GetSprite(sprites, "link_vertical_pink");        
        m_Sprite[(int)SpriteType.link_vertical_red]         = Tool.GetSprite(sprites, "link_vertical_red");         
        m_Sprite[(int)SpriteType.link_vertical_yellow]      = Tool.GetSprite(sprites, "link_vertical_yellow");  

        
        // The column lists must exist before the pool fill below and before any UpdateRemove.
        for( int i = 0; (int)GameValue.stageCol > i; i++ ) {
            m_tempRemoveLine[i] = new List<Block>();
        }

        // Takes 6×8×2 = 96 blocks from the object pool into column 0's list. loadMap uses the
        // first 48 and then clears the list.
        int datSize = (int)GameValue.stageCol * (int)GameValue.stageRow * 2;
        for( int i = 0; datSize > i; i++ ) {
            Block b = SingletonBase<ObjectPool>.Instance.GetObjectForType("prefab_block").GetComponent<Block>();
            m_tempRemoveLine[0].Add(b);
        }

        
        m_BackGround[0] = m_Canvas_BG.FindChild("backGround_ani").FindChild("img_uv0").GetComponent<Animation_UV_Horizontal>();
        m_BackGround[1] = m_Canvas_BG.FindChild("backGround_ani").FindChild("img_uv1").GetComponent<Animation_UV_Horizontal>();
        m_BackGround[2] = m_Canvas_BG.FindChild("backGround_ani").FindChild("img_uv2").GetComponent<Animation_UV_Horizontal>();
    }
    
    /// <summary>
    /// Resets every per-round value and rebuilds the board from the first 48 entries of column 0's
    /// list, which must hold at least that many. Blocks are assigned row-major.
    /// </summary>
    private bool loadMap() {
        m_Score             = 0;
        m_InitTime          = 0.0f;
        m_ScoreGauge        = 0;

        m_BonusInfoIdx      = 0;
        m_BonusInfoScore    = 0;
        m_BonusWaitBlock    = 0;
        
        m_isActiveBomb      = false;
        m_IsTimeBGRed       = false;
        m_IsBeginner        = true;
        
        m_ScoreText.text    = "0";
        // Update picks this up next frame and starts spawning the blocks.
        m_GameState         = State.preInit;
        m_GameTime          = m_TimeDefault;
        
        m_SelectBlock_Type  = Block.Type.none;        
        m_SelectBlock.Clear();
        m_BombBlock.Clear();
        
        m_TimeBG.sprite     = m_Sprite[(int)SpriteType.Topbox];
        m_TimeText.text     = System.Convert.ToString(m_GameTime);
        m_TimeText.color    = COLOR_NORMAL;

        SetGauge();
        // Called directly instead of through SetActiveBomb, because the flag was just reset and
        // SetActiveBomb would skip the update.
        SetBomb(m_isActiveBomb);
        
        
        int idx = 0;
        Vector3 p = m_Pos_BlockStart;
        for( int i = 0; i < (int)GameValue.stageRow; i++ ) {
            for( int j = 0; j < (int)GameValue.stageCol; j++ ) {
                Block b = m_tempRemoveLine[0][idx];
                idx++;
                b.transform.SetParent(m_BlockRoot);
                // Every block starts at spawn height with x stepping per column. Its row index is
                // passed to Init, and the init state in Update starts them one by one.
                b.Init(p, i, j, false);
                m_Block[i, j] = b;
                p.x += m_BlockWidth;
            }
            p = m_Pos_BlockStart;
        }
        // Drops any leftover pooled blocks from the list along with the ones just used.
        m_tempRemoveLine[0].Clear();

        m_dlgResult.SetActive(false);       
        return true;
    }
}
