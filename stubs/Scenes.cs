// Stand-in for the scene files (StackBall_MainScence, StackBall_GameScence) and the prefabs under
// Resources: their object graphs are built in code with blank art, holding exactly what the scripts
// look up by field, child index, path or type. The engine stand-in calls these builders while
// awakening is deferred, as the Unity serializer sets every field before Awake.
using System;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void BuildScene(string name)
    {
        switch (name)
        {
            case "StackBall_MainScence": BuildMainScene(); break;
            case "StackBall_GameScence": BuildGameScene(); break;
            // Unity refuses a scene that is not in the build and keeps the current one, but here
            // EndOfFrame has already destroyed every root not kept on load, so only the kept roots
            // remain.
            default: Debug.Log("Scene '" + name + "' couldn't be loaded: it is not in the build."); break;
        }
    }

    /// <summary>A new root object for the Resources path, or null for an unknown path.</summary>
    public static GameObject BuildPrefab(string path)
    {
        string name = path.Substring(path.LastIndexOf('/') + 1);
        if (path.StartsWith("Prefabs/Balls/"))
        {
            GameObject ball = new GameObject(name);
            ball.AddComponent<StackBall_PlayerBall>();
            ball.AddComponent<Rigidbody>();
            ball.AddComponent<Collider>();
            Child(ball.transform, "model").AddComponent<Renderer>();
            Transform effects = Child(ball.transform, "effects").transform;
            Child(effects, "trail");
            Child(effects, "invincible", false);
            return ball;
        }
        if (path.StartsWith("Prefabs/Skins/") || path == "Prefabs/hecheng-gx")
        {
            return new GameObject(name);
        }
        switch (path)
        {
            case "Prefabs/Floor":
                GameObject floor = new GameObject(name);
                for (int i = 0; i < 8; i++)
                {
                    GameObject piece = Child(floor.transform, "piece" + i);
                    piece.AddComponent<Collider>();
                    piece.AddComponent<Renderer>();
                }
                return floor;
            case "Prefabs/StoreCard":
                GameObject card = new GameObject(name);
                Fill(card.AddComponent<StackBall_OtherItemsCol>());
                return card;
            case "Prefabs/Tip":
                GameObject tip = new GameObject(name);
                tip.AddComponent<Text>();
                tip.AddComponent<UITipCol>();
                return tip;
        }
        return null;
    }

    static void BuildMainScene()
    {
        GameObject canvas = new GameObject("Canvas");
        GameObject panelObj = Child(Child(canvas.transform, "MainPanel").transform, "Panel");
        Transform panel = panelObj.transform;
        StackBall_MainPanel main = panelObj.AddComponent<StackBall_MainPanel>();
        panelObj.AddComponent<StackBall_FitSafeArea>();

        // The 12 slots, a grid 200 units apart; the drag drops on the nearest.
        main.Knapsack = Child(panel, "imgKnapsack").transform;
        for (int i = 0; i < 12; i++)
        {
            Slot(main.Knapsack, i).transform.localPosition = new Vector3(i % 3 * 200 - 200, 300 - i / 3 * 200, 0);
        }
        main.btnRecycle = AddButton(panel, "btnRecycle");
        main.btnRecycle.transform.localPosition = new Vector3(0, -1000, 0);
        main.btnVideoAddDia = AddButton(panel, "btnVideoAddDia");
        Child(main.btnVideoAddDia.transform, "icon");
        Child(main.btnVideoAddDia.transform, "txtAdd").AddComponent<Text>().text = "+10";
        Child(main.btnVideoAddDia.transform, "imgVideo");
        main.maskImg = Child(panel, "maskImg", false);
        main.ufoBtn = Child(panel, "ufoBtn", false);

        main.SetPanel = Fill(Child(panel, "SetPanel", false).AddComponent<StackBall_SetPanel>()).gameObject;

        StackBall_StorePanel store = Child(panel, "StorePanel", false).AddComponent<StackBall_StorePanel>();
        store.content = store.transform;
        foreach (string level in new[] { "bg", "ScrollView", "Viewport", "Mask", "content" })
        {
            store.content = Child(store.content, level).transform;
        }
        main.StorePanel = Fill(store).gameObject;

        StackBall_LotteryPanel lottery = Child(panel, "LotteryPanel", false).AddComponent<StackBall_LotteryPanel>();
        lottery.lotteryByDiaBtn = AddButton(lottery.transform, "lotteryByDiaBtn");
        Child(lottery.lotteryByDiaBtn.transform, "txtPrice").AddComponent<Text>().text = "5";
        Child(lottery.lotteryByDiaBtn.transform, "txtFree").AddComponent<Text>().text = "免费";
        lottery.balls = Child(lottery.transform, "balls");
        lottery.balls.AddComponent<Animator>();
        lottery.getPanel = Fill(Child(lottery.transform, "getPanel", false).AddComponent<StackBall_GetPrizePanel>()).gameObject;
        main.LotteryPanel = Fill(lottery).gameObject;

        main.ColorEggPanel = Fill(Child(panel, "ColorEggPanel", false).AddComponent<StackBall_ColorEggPanel>()).gameObject;
        Fill(main);
        foreach (GameObject plain in new[] { main.ShouYiPanel, main.UpBallPanel, main.ChangeSkinPanel, main.liXianPanl, main.GetNewSkinPanel, main.SignPanel })
        {
            plain.SetActive(false);
        }

        Pool(canvas.transform, "Tips", "Tip");
        Pool(canvas.transform, "UITX", "hecheng-gx");
    }

    /// <summary>Slot i: [0] frame (one child), [1] imgEgg, [2] imgBall (child [0] Text), [3] level tag (child [0] Text), huangdang, zidang.</summary>
    static StackBall_PackItemCol Slot(Transform knapsack, int index)
    {
        StackBall_PackItemCol slot = Child(knapsack, "slot" + index).AddComponent<StackBall_PackItemCol>();
        slot.BallIndex = index;
        Child(Child(slot.transform, "frame").transform, "frameLight");
        Child(slot.transform, "imgEgg", false).AddComponent<Image>();
        GameObject ball = Child(slot.transform, "imgBall");
        ball.AddComponent<Image>();
        ball.AddComponent<Animator>();
        Child(ball.transform, "txtCoin").AddComponent<Text>();
        Child(Child(slot.transform, "imgLv").transform, "txtLv").AddComponent<Text>();
        Child(slot.transform, "huangdang", false);
        Child(slot.transform, "zidang", false);
        return slot;
    }

    static void Pool(Transform parent, string poolName, string prefabName)
    {
        SpawnPool pool = Child(parent, poolName).AddComponent<SpawnPool>();
        pool.poolName = poolName;
        pool.prefabs[prefabName] = Resources.Load<GameObject>("Prefabs/" + prefabName);
    }

    static void BuildGameScene()
    {
        StackBall_GameManager manager = new GameObject("GameManager").AddComponent<StackBall_GameManager>();
        Transform canvas = new GameObject("Canvas").transform;

        StackBall_GamePanel game = Child(canvas, "GamePanel").AddComponent<StackBall_GamePanel>();
        game.imgSld = Child(game.transform, "imgSld", false);
        game.invincibleImg = Child(game.imgSld.transform, "invincibleImg").AddComponent<Image>();
        Child(game.imgSld.transform, "fire", false);
        game.flyImg = Child(game.transform, "flyImg", false);
        Child(game.flyImg.transform, "imgFly");
        Child(game.flyImg.transform, "txtFly");
        Child(game.flyImg.transform, "effect", false);
        manager.GamePanel = Fill(game).gameObject;

        StackBall_RevivePanel revive = Child(canvas, "RivivePanel", false).AddComponent<StackBall_RevivePanel>();
        manager.FailPanel = Child(canvas, "FailPanel", false);
        // The scene's persistent listeners on the fail panel's button: hide the panel, then restart.
        Button restart = AddButton(manager.FailPanel.transform, "restartBtn");
        restart.onClick.AddListener(() => manager.FailPanel.SetActive(false));
        restart.onClick.AddListener(manager.ChongKai);
        revive.FailPanel = manager.FailPanel;
        manager.RivivePanel = Fill(revive).gameObject;
        StackBall_PassPanel pass = Fill(Child(canvas, "PassPanel", false).AddComponent<StackBall_PassPanel>());
        pass.diamondImg.gameObject.SetActive(false);
        manager.PassPanel = pass.gameObject;
        manager.CommentPanel = Child(canvas, "CommentPanel", false);

        // The camera starts camPosOffset above the ball.
        Transform cam = new GameObject("Main Camera").transform;
        cam.localPosition = new Vector3(0, 55, -20);
        BallControl ball = new GameObject("player_ball").AddComponent<BallControl>();
        ball.mainCam = cam;
        ball.dibeiji = Child(cam, "dibeiji").transform;
        ball.dibeiji.gameObject.AddComponent<Renderer>();
        ball.camMoveSpeed = 0.1f;
        ball.Acceleration = 30;
        manager.player_ball = ball.gameObject;

        // After the ball: the tower reads its start when it awakes.
        GroundControl tower = new GameObject("GroundControl").AddComponent<GroundControl>();
        tower.speed = 2;
        tower.ground = Child(tower.transform, "ground").transform;
        tower.ground.gameObject.AddComponent<Collider>();
    }

    static GameObject Child(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static Button AddButton(Transform parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    /// <summary>
    /// Sets each unset public GameObject, Transform, Button, Text, Image or Sprite field of the
    /// component to a new child (or blank sprite) named after the field.
    /// </summary>
    static T Fill<T>(T component) where T : Component
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            if (field.IsDefined(typeof(HideInInspector), false) || field.GetValue(component) as UnityEngine.Object != null)
            {
                continue;
            }
            if (type == typeof(Sprite))
            {
                field.SetValue(component, new Sprite { name = field.Name });
            }
            else if (type == typeof(GameObject) || type == typeof(Transform) || type == typeof(Text) || type == typeof(Image))
            {
                GameObject go = Child(component.transform, field.Name);
                field.SetValue(component, type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform
                    : type == typeof(Text) ? go.AddComponent<Text>() : (object)go.AddComponent<Image>());
            }
            else if (type == typeof(Button))
            {
                field.SetValue(component, AddButton(component.transform, field.Name));
            }
        }
        return component;
    }
}
