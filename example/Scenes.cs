/*
 * Builds the scenes "title", "select" and "game" and the prefabs AudioObject and prefab_block in code, in
 * place of Unity's scene files, which are not part of the source: the object names and the fields that
 * the scripts look up, and buttons wired to the handlers that their names say. Each root stays inactive
 * until it is wired, then wakes as a loaded scene does.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Register hands Host one builder per scene, and Host calls the builder each time it loads that
/// scene. Every builder creates its roots inactive, fills in the fields the scripts read, and
/// activates the roots last.
/// </summary>
public static class Scenes
{
    // The board: pos_LT at (0, 600) and pos_RB at (510, 0) make a cell 85 x 75, row 0 at the top.
    public const float CellWidth = 85f;
    public const float CellHeight = 75f;

    /// <summary>
    /// This must run before Host.LoadScene is asked for any of these names. The keys are the names
    /// that Host.LoadScene and the scripts' scene changes pass.
    /// </summary>
    public static void Register()
    {
        Host.m_Scenes["title"] = Title;
        Host.m_Scenes["select"] = Select;
        Host.m_Scenes["game"] = Game;
    }

    /// <summary>
    /// Gives a cell's centre in the board's coordinates, counting row 0 from the top. For row 0,
    /// col 0 it returns x = 85 × 0.5 = 42.5 and y = 75 × (stageRow − 0.5), which is 562.5 for eight
    /// rows. For the bottom-right cell of eight rows and six columns it returns (467.5, 37.5).
    /// </summary>
    public static Vector3 CellCenter(int row, int col)
    {
        return new Vector3(CellWidth * (col + 0.5f), CellHeight * ((int)GameManager.GameValue.stageRow - row - 0.5f), 0f);
    }

    private static void Title()
    {
        // The pool comes first, so ObjectPool is in the scene before any script on the canvas
        // wakes and asks it for a sound.
        Pool(false);
        GameObject canvas = Root("Canvas");
        Transform add = Make("AddPosition", canvas.transform).transform;
        GameObject mover = Make("img_background", canvas.transform);
        mover.AddComponent<Image>();
        mover.AddComponent<Background_Mover>();

        GameObject dlgOption = Make("dlg_option", canvas.transform);
        // Set inactive before OptionDialog is added, so when the canvas goes live this dialog
        // stays hidden and its script waits until something shows it.
        dlgOption.SetActive(false);
        OptionDialog option = dlgOption.AddComponent<OptionDialog>();
        Transform dialog = Make("dialog", dlgOption.transform).transform;
        dialog.GetComponent<RectTransform>().sizeDelta = new Vector2(500f, 550f);
        Button("btn_Exit", dialog, option.onButtonExit);
        Button("btn_close", dialog, option.onButtonDlgClose);
        // The slider is stored on the dialog as well as wired, because the change handler is
        // called without the new value.
        option.m_SliderBGM = Slider("slider_bgm", dialog, option.UpdateBGM);
        option.m_SliderSound = Slider("slider_sound", dialog, option.UpdateSound);

        GameObject dlgTutorial = Make("dlg_tutorial", canvas.transform);
        dlgTutorial.SetActive(false);
        TutorialDialog tutorial = dlgTutorial.AddComponent<TutorialDialog>();
        Button("btn_tutorial_close", dlgTutorial.transform, tutorial.onButtonDlgClose);

        // The scene script is added only after its children exist, so its fields can be filled
        // before the canvas wakes it at the end.
        title scene = canvas.AddComponent<title>();
        scene.m_AddPosition = add;
        scene.m_DlgOption = dlgOption;
        scene.m_InfoRoot = Make("info", canvas.transform).transform;
        Button("btn_start", canvas.transform, scene.OnClickGameStart);
        Button("btn_record", canvas.transform, scene.OnClickChallenge);
        Button("btn_option", canvas.transform, scene.OnClickOption);
        // The tutorial button has no handler on the scene script. The lambda captures the dialog
        // and the AddPosition transform and calls Show with them.
        Button("btn_tutorial", canvas.transform, () => tutorial.Show(add));
        canvas.SetActive(true);
    }

    private static void Select()
    {
        // No block prefab is needed here, so only the sound is pooled.
        Pool(false);
        GameObject canvas = Root("Canvas");
        SelectManager select = canvas.AddComponent<SelectManager>();
        Transform root = Make("record", canvas.transform).transform;
        select.m_Root = root;
        // Five of these labels are all named tx_input. The one a script wants can only be told
        // apart by the parent it sits under, such as best_record or record_3rd.
        Label("tx_input", Make("best_record", root).transform, "");
        Label("tx_input", Make("weekly_best", root).transform, "");
        Label("tx_weeklyRecord", root, "This Week Record");
        // The "Last Week" label hangs under the button that Button returns. It shares its name
        // with the "This Week Record" label one level up.
        Label("tx_weeklyRecord", Button("btn_weekSelect", root, select.OnClickSelectWeek).transform, "Last Week");
        foreach (string record in new string[] { "record_1st", "record_2nd", "record_3rd", "record_4th", "record_5th" })
            Label("tx_input", Make(record, root).transform, "");
        Button("btn_title", canvas.transform, select.OnClickTitle);
        canvas.SetActive(true);
    }

    private static void Game()
    {
        // Only this scene pools prefab_block as well as the sound.
        Pool(true);
        GameObject manager = Root("GameManager");
        GameManager game = manager.AddComponent<GameManager>();

        GameObject canvas = Root("Canvas");
        game.m_Canvas = canvas.transform;
        // The result dialog is nested under AddPosition and starts hidden until the game shows it.
        GameObject dlgResult = Make("dlg_result", Make("AddPosition", canvas.transform).transform);
        dlgResult.SetActive(false);
        ResultDialog result = dlgResult.AddComponent<ResultDialog>();
        Transform dialog = Make("dialog", dlgResult.transform).transform;
        Label("tx_score", dialog, "");
        Make("img_best", dialog).AddComponent<Image>();
        Button("btn_close", dialog, result.OnClickClose);
        Button("btn_newgame", dialog, result.OnClickNewGame);
        GameObject resultBlock = Make("ResultBlock", dialog);
        // No states are added, so this Animator reports an empty state name.
        Make("eye", resultBlock.transform).AddComponent<Animator>();
        resultBlock.AddComponent<ResultBlock>();

        Transform bottom = Make("bottom_ctrl", canvas.transform).transform;
        GameObject gauge = Make("img_bombGauge", Make("ProgressBar", bottom).transform);
        gauge.AddComponent<Image>();
        gauge.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 20f);
        // The five bomb buttons come in the same colour order as the letters Y G P R B on the
        // printed board. The handler names are wired as the manager spells them.
        Bomb("btn_yellow", bottom, game.OnClickBombYellow);
        Bomb("btn_green", bottom, game.OnClickBombGreen);
        Bomb("btn_pink", bottom, game.OnClickBombYPink);
        Bomb("btn_red", bottom, game.OnClickBombRed);
        Bomb("btn_blue", bottom, game.OnClickBombBlue);
        GameObject time = Make("img_time", canvas.transform);
        time.AddComponent<Image>();
        Label("tx_time", time.transform, "");
        Label("tx_cm", Make("img_cm", canvas.transform).transform, "");
        Button("btn_pause", canvas.transform, game.SetPause);
        Button("btn_replay", canvas.transform, game.SetReplay);

        GameObject background = Root("Canvas_BG");
        game.m_Canvas_BG = background.transform;
        Transform animation = Make("backGround_ani", background.transform).transform;
        // Builds three layers, img_uv0 to img_uv2. Animation_UV_Horizontal reads the RawImage on
        // its own object every Update, so the RawImage must be added first.
        for (int i = 0; i < 3; i++)
        {
            GameObject uv = Make("img_uv" + i, animation);
            uv.AddComponent<RawImage>();
            uv.AddComponent<Animation_UV_Horizontal>();
        }

        GameObject stage = Root("Stage");
        game.m_Stage = stage.transform;
        Make("blocks", stage.transform);
        Transform pos = Make("pos", stage.transform).transform;
        // pos_LT and pos_RB are the board's corners, and CellCenter's numbers are built from them.
        Make("pos_LT", pos).transform.position = new Vector3(0f, 600f, 0f);
        Make("pos_RB", pos).transform.position = new Vector3(510f, 0f, 0f);
        Make("Pos_TimeIcon", pos).transform.position = new Vector3(60f, 700f, 0f);
        // pos_start sits 40 above the board's top edge at 600.
        Make("pos_start", pos).transform.position = new Vector3(0f, 640f, 0f);

        canvas.SetActive(true);
        background.SetActive(true);
        stage.SetActive(true);
        // The manager goes live last, so every object it was given is already live when
        // GameManager wakes.
        manager.SetActive(true);
    }

    // Each scene has its own pool, holding the prefabs as assets.
    private static void Pool(bool withBlock)
    {
        // The pool's container is its own root object.
        GameObject root = Root("ObjectPool");
        ObjectPool pool = root.AddComponent<ObjectPool>();
        pool.m_ContainerObject = root;
        pool.m_Entries = new List<ObjectPool.ObjectPoolEntry>();
        GameObject audio = Prefab("AudioObject");
        audio.AddComponent<AudioSource>();
        // SoundController drives the AudioSource on the same object, so both go on the prefab.
        audio.AddComponent<SoundController>();
        pool.m_Entries.Add(new ObjectPool.ObjectPoolEntry { m_Prefab = audio });
        if (withBlock)
        {
            GameObject block = Prefab("prefab_block");
            block.AddComponent<Block>();
            Animator bomb = Make("bomb", block.transform).AddComponent<Animator>();
            // When a pooled block goes live, the stub Animator restarts here. It shows
            // ani_box_bomb for 0.5 s, then moves to ani_box_empty. That second state has 0 seconds
            // and is the last, so it holds until the next restart.
            bomb.AddState("ani_box_bomb", 0.5f);
            bomb.AddState("ani_box_empty", 0f);
            GameObject box = Make("block", block.transform);
            box.AddComponent<SpriteRenderer>();
            Make("eye", box.transform).AddComponent<Animator>();
            Make("link", block.transform).AddComponent<SpriteRenderer>();
            Make("bonus", block.transform).AddComponent<SpriteRenderer>();
            pool.m_Entries.Add(new ObjectPool.ObjectPoolEntry { m_Prefab = block });
        }
        root.SetActive(true);
    }

    /// <summary>
    /// Prefabs are made through Host.MakeAsset and given no parent. They serve as templates for the
    /// pool rather than as part of the scene's tree.
    /// </summary>
    private static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        Host.MakeAsset(go);
        return go;
    }

    /// <summary>
    /// Roots have no parent and start inactive. Nothing on them wakes until the builder calls
    /// SetActive(true).
    /// </summary>
    private static GameObject Root(string name)
    {
        GameObject go = Make(name, null);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Every object gets a RectTransform, which is why the sizeDelta calls on dialog and
    /// img_bombGauge find one. A null parent leaves the object at the top of the scene.
    /// </summary>
    private static GameObject Make(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        return go;
    }

    private static void Label(string name, Transform parent, string text)
    {
        Make(name, parent).AddComponent<Text>().text = text;
    }

    /// <summary>
    /// Returns the GameObject, so a label or an img_ani image can be hung under the button.
    /// </summary>
    private static GameObject Button(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    // A bomb button, with the image that plays while the bombs are on.
    private static void Bomb(string name, Transform parent, UnityAction onClick)
    {
        Make("img_ani", Button(name, parent, onClick).transform).AddComponent<Image>();
    }

    private static Slider Slider(string name, Transform parent, UnityAction onChange)
    {
        Slider slider = Make(name, parent).AddComponent<Slider>();
        // The slider's value is dropped; the handler is called with no argument.
        slider.onValueChanged.AddListener(value => onChange());
        return slider;
    }
}
