/*
 * Builds the whole scene that Player launches, after Engine.Reset has emptied GameObject.all and
 * before the first frame wakes it: the manager, sound, ads and purchaser objects, the tube, the
 * prefab templates and the UI panels. Templates sit under an inactive "prefabs" object, so frames
 * skip them until Instantiate copies them elsewhere. Player.Screen prints the panels in the order
 * they are made here, and Player's click command finds buttons by the names given here.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The game's scene as the editor would have wired it: every object that GameManager's fields name,
/// the prefabs and the panels. Art is blank.
/// </summary>
public static class Scene
{
    public static GameObject canvas;

    public static void Build()
    {
        Transform prefabs = new GameObject("prefabs").transform;
        // Inactive so that Wake, Start, Update and Triggers skip every template below it. Each
        // template's own flag stays on, and Engine.Copy copies that flag, so the clones come out
        // live.
        prefabs.gameObject.SetActive(false);
        GameManager game = new GameObject("game").AddComponent<GameManager>();

        sound sd = new GameObject("sound").AddComponent<sound>();
        sd.clickSd = new GameObject("click", sd.transform).AddComponent<AudioSource>();
        sd.coinSd = new GameObject("coin", sd.transform).AddComponent<AudioSource>();
        new GameObject("ads").AddComponent<Ads>();
        game.purchase = new GameObject("purchaser").AddComponent<Purchaser>();
        // These must be set before Purchaser.GetLocalPrices runs: Store.LocalizedPriceString
        // indexes this dictionary, and a missing key throws KeyNotFoundException.
        Store.prices["coins1"] = "$0.99";
        Store.prices["coins2"] = "$1.99";
        Store.prices["coins3"] = "$4.99";
        game.promoAds = new GameObject("promoAds");

        game.Tube = new GameObject("tube");
        // The renderer and the collider share the 8 by 8 by 200 box. Neither the tube's collider
        // nor any ball's is a trigger, so a ball and the tube never exchange OnTriggerEnter.
        game.Tube.AddComponent<Renderer>().size = new Vector3(8, 8, 200);
        game.Tube.AddComponent<MeshCollider>().size = new Vector3(8, 8, 200);
        game.Tube.AddComponent<controlball>().speed = 1;
        game.speed = 10;
        game.Helixes = new GameObject("helixes");

        game.Balls = new GameObject[10];
        game.BallImages = new Sprite[10];
        for (int i = 0; i < 10; i++)
        {
            // A ball starts at the bottom of the tube, 3 from its axis.
            GameObject ball = new GameObject("ball " + i, prefabs) { tag = "ball" };
            ball.transform.position = new Vector3(0, -3, 0);
            // A unit box that is not a trigger. A trigger part meets it when the x, y and z
            // offsets are each under 1. For example, a ball at 255°, between the parts at 240° and
            // 270°, is within 0.78 of both on each axis.
            ball.AddComponent<Collider>();
            ball.AddComponent<Renderer>().material = new Material { name = "skin " + i };
            ball.AddComponent<ballsc>();
            game.Balls[i] = ball;
            game.BallImages[i] = new Sprite { name = "skin " + i };
        }
        game.HelixPrefabs = new GameObject[24];
        for (int i = 0; i < 24; i++)
        {
            // Twelve parts at the ball's distance from the axis: the gap at i * 15°, then 11 pieces.
            // finish moves a ring as it moves the finish line, at timeSpawn.
            GameObject ring = new GameObject("ring " + i, prefabs);
            ring.AddComponent<finish>();
            for (int k = 0; k < 12; k++)
            {
                double angle = (i * 15 + k * 30) * Math.PI / 180;
                // For example, ring 5 puts its gap at 75° and its pieces at 105°, 135° and on
                // round to 45°. The tag repeats the name because ballsc and Player.Screen look
                // parts up by tag.
                GameObject part = new GameObject(k == 0 ? "gap" : "piece", ring.transform);
                part.tag = part.name;
                part.transform.localPosition = new Vector3(3 * (float)Math.Cos(angle), 3 * (float)Math.Sin(angle), 0);
                part.AddComponent<Collider>().isTrigger = true;
            }
            game.HelixPrefabs[i] = ring;
        }
        game.icoin = new GameObject("icoin", prefabs);
        game.icoin.transform.position = new Vector3(0, -3, 0);
        game.icoin.AddComponent<Collider>().isTrigger = true;
        game.icoin.AddComponent<coinsc>();
        new GameObject("model", game.icoin.transform);
        game.finishLine = new GameObject("finish", prefabs) { tag = "finish" };
        game.finishLine.AddComponent<finish>();
        Collider line = game.finishLine.AddComponent<Collider>();
        // The 8 by 8 by 1 box spans the tube. A ball's unit box meets it when the x and y offsets
        // are under 4.5, which holds anywhere at radius 3, and the z offset is under 1.
        line.size = new Vector3(8, 8, 1);
        line.isTrigger = true;
        game.deadPart = new GameObject("deadPart", prefabs);
        game.deadPart.AddComponent<Renderer>();

        game.levelBtn = new GameObject("level", prefabs);
        Text(game.levelBtn, "");
        game.buyTag = new GameObject("tag", prefabs);
        new GameObject("image", game.buyTag.transform).AddComponent<Image>();
        Text(game.buyTag, "");
        // The children stay in the order image, text, select, buy. Button.Copy gives each clone a
        // fresh onClick, so listeners added to this template never reach the copies.
        new GameObject("select", game.buyTag.transform).AddComponent<Button>();
        new GameObject("buy", game.buyTag.transform).AddComponent<Button>();

        // Set before the first Panel call, since Panel parents to canvas.transform. The Panel
        // calls below run in the order in which Player.Screen prints the panels.
        canvas = new GameObject("canvas");
        game.startUI = Panel("start", true);
        // Player's click takes the first active object, in creation order, whose path ends with
        // the typed name. A name shared by two live buttons would reach only the earlier one.
        Click(game.startUI, "Start", game.StartGame);
        Click(game.startUI, "Skins", game.ShowBallUI);
        Click(game.startUI, "Challenge", game.ShowChallengeLevels);
        Click(game.startUI, "Link", game.GotoGameUrl);
        game.soundBtn = new GameObject("sound", game.startUI.transform);
        game.soundBtn.AddComponent<Toggle>();
        game.coinUI = Panel("coins", true);
        game.coinText = Text(game.coinUI, "");
        Click(game.coinUI, "Store", game.ShowCloseStoreUI);
        game.scoreText = Panel("score", false).AddComponent<TextMeshProUGUI>();
        game.pauseBtn = Panel("Pause", false);
        game.pauseBtn.AddComponent<Button>().onClick.AddListener(game.PauseGame);
        game.pauseText = Panel("paused", false);
        game.pauseText.AddComponent<TextMeshProUGUI>().text = "PAUSED";
        game.OverUI = Panel("over", false);
        Text(game.OverUI, "SCORE");
        game.scoreOVText = Text(game.OverUI, "");
        Text(game.OverUI, "BEST");
        game.bestText = Text(game.OverUI, "");
        Click(game.OverUI, "Replay", game.Replay);

        // GameManager reaches the lists at child 2, child 0, and the unlock panel's parts by index.
        game.ballUI = Panel("skins", false);
        Text(game.ballUI, "SKINS");
        Click(game.ballUI, "CloseSkins", game.CloseBallUI);
        new GameObject("content", new GameObject("view", game.ballUI.transform).transform);
        game.challengeUI = Panel("levels", false);
        Text(game.challengeUI, "CHALLENGE");
        Click(game.challengeUI, "CloseLevels", game.CloseChallengeUI);
        new GameObject("content", new GameObject("view", game.challengeUI.transform).transform);
        game.unlockUI = Panel("unlock", false);
        GameObject box = new GameObject("box", game.unlockUI.transform);
        Click(box, "CloseUnlock", game.CloseUnlockUI);
        Text(box, "");
        new GameObject("Unlock", box.transform).AddComponent<Button>();
        game.coinStore = Panel("store", false);
        game.price1Text = Text(game.coinStore, "");
        game.price2Text = Text(game.coinStore, "");
        game.price3Text = Text(game.coinStore, "");
        Click(game.coinStore, "CloseStore", game.ShowCloseStoreUI);
        game.exitUI = Panel("exit", false);
        Text(game.exitUI, "QUIT?");
        Click(game.exitUI, "Quit", game.QuitGame);
        Click(game.exitUI, "Stay", game.ShowCloseExit);
    }

    /// <summary>
    /// A hidden panel makes its children inactive in the hierarchy too, so Player cannot click
    /// them. Screen checks each panel's own flag, so it does not print them either.
    /// </summary>
    static GameObject Panel(string name, bool active)
    {
        GameObject panel = new GameObject(name, canvas.transform);
        panel.SetActive(active);
        return panel;
    }

    static TextMeshProUGUI Text(GameObject parent, string text)
    {
        TextMeshProUGUI label = new GameObject("text", parent.transform).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static void Click(GameObject parent, string name, Action onClick)
    {
        new GameObject(name, parent.transform).AddComponent<Button>().onClick.AddListener(onClick);
    }
}
