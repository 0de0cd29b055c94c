// The start of each part, on the plain stand-in for the Unity engine in stubs/: the build list of
// scenes, each built in code with the objects, links and tags that the editor would hold, played
// from typed commands by UnityHost.CommandPlayer. Both parts compile this file; PART001 and PART002
// pick what only one of them has.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using UnityHost;

public static class Scenes
{
    public static readonly (int index, string name, Action build)[] BuildList =
    {
        (0, "MainMenu", Menu),
        (1, "InGame", Fight),
        (2, "Tutorial", Tutorial),
#if PART002
        (4, "TutorialFight", Fight),
        (5, "BossDefeated", Restart),
        (6, "PlayerDead", Restart),
#endif
    };

    static void Main(string[] args)
    {
        CommandPlayer.Run(BuildList, args);
    }

    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        if (parent != null)
        {
            obj.transform.SetParent(parent.transform);
            obj.transform.position = parent.transform.position;
        }
        return obj;
    }

    static Button MakeButton(string name, UnityAction onClick, GameObject parent = null)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static AudioClip Clip(string name) => AudioClip.Create(name, 22050, 1, 44100, false);

    static void Menu()
    {
        MainMenu menu = Make("MainMenu").AddComponent<MainMenu>();
        MakeButton("PlayButton", menu.PlayGame);
        MakeButton("TutorialButton", menu.Tutorial);
        MakeButton("QuitButton", menu.QuitGame);
#if PART001
        Make("GameStateManager").AddComponent<GameStateManager>();
#else
        RandomMaskSwitcher switcher = Make("RandomMaskSwitcher").AddComponent<RandomMaskSwitcher>();
        switcher.masks = new GameObject[5];
        for (int i = 0; i < switcher.masks.Length; i++) switcher.masks[i] = Make("MenuMask" + i, switcher.gameObject);
#endif
    }

    static void Tutorial()
    {
        IntroDialogue intro = Make("IntroDialogue").AddComponent<IntroDialogue>();
        intro.dialogueText = Make("DialogueText").AddComponent<TextMeshProUGUI>();
        intro.sentences = new[] { "A mask hides the boss.", "Shoot with J.", "Match its cards." };
        intro.sentenceEndSound = Clip("SentenceEnd");
#if PART002
        intro.gameObject.AddComponent<AudioSource>();
#endif
    }

    static void Fight()
    {
        Make("Main Camera", null, "MainCamera").AddComponent<Camera>();
        Make("Ground", null, "Ground");

        GameObject bullet = Engine.Prefab(Make("Bullet", null, "Bullet"));
        bullet.AddComponent<Bullet>();
        bullet.AddComponent<Rigidbody2D>();
        GameObject fireball = Engine.Prefab(Make("Fireball", null, "Fireball"));
        fireball.AddComponent<Fireball>();
        fireball.AddComponent<Rigidbody2D>();
        fireball.AddComponent<SpriteRenderer>();
        GameObject effect = Engine.Prefab(Make("Effect"));

        // Made before the boss, so that the cards start before the boss first hides them.
        GameObject cardGame = Make("CardGame");
        CardGameManager cardGameManager = cardGame.AddComponent<CardGameManager>();
        GameObject cardRoot = Make("CardRoot", cardGame);
        for (int i = 0; i < 8; i++)
        {
            Card card = Make("Card" + i, cardRoot).AddComponent<Card>();
            card.cardID = i / 2;
            card.gameObject.AddComponent<Button>().onClick.AddListener(card.OnCardClicked);
            card.backImage = Make("Back", card.gameObject).AddComponent<Image>();
            card.frontRoot = Make("Front", card.gameObject);
            card.frontRoot.SetActive(false);
        }

        GameObject player = Make("Player", null, "Player");
        player.transform.position = new Vector3(-4, 0, 0);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<PlayerMovement>();
        PlayerShoot shoot = player.AddComponent<PlayerShoot>();
        PlayerHealth playerHealth = player.AddComponent<PlayerHealth>();
        player.AddComponent<PlayerBuffController>();
        PostProcessVolume volume = player.AddComponent<PostProcessVolume>();
        volume.profile = new PostProcessProfile();
        volume.profile.AddSettings<ColorGrading>();
        volume.profile.AddSettings<Vignette>();
        player.AddComponent<VignetteController>().volume = volume;
        shoot.bulletPrefab = bullet;
        shoot.shootSound = Clip("Shoot");
        shoot.firePoint = Make("PlayerFirePoint", player).transform;

        GameObject boss = Make("Boss", null, "Boss");
        boss.transform.position = new Vector3(0, 2, 0);
        boss.AddComponent<BossMove>();
        MaskManager maskManager = boss.AddComponent<MaskManager>();
        BossHealth bossHealth = boss.AddComponent<BossHealth>();
        BossAttack bossAttack = boss.AddComponent<BossAttack>();
        BossStateController bossState = boss.AddComponent<BossStateController>();
        maskManager.joyMask = Make("JoyMask", boss);
        maskManager.joyMask.AddComponent<Mask1>();
        maskManager.angerMask = Make("AngerMask", boss);
        maskManager.sorrowMask = Make("SorrowMask", boss);
        maskManager.loveMask = Make("LoveMask", boss);
        maskManager.fearMask = Make("FearMask", boss);
        maskManager.cardGameRoot = bossState.cardGameRoot = cardRoot;
        maskManager.cardGameManager = cardGameManager;
        bossState.maskManager = bossAttack.maskManager = maskManager;
        bossAttack.fireballPrefab = fireball;
        bossAttack.firePoint = Make("BossFirePoint", boss).transform;
        bossAttack.player = player.transform;
        shoot.bossShootPoint = Make("BossShootPoint", boss).transform;

        playerHealth.healthSlider = Make("PlayerHP").AddComponent<Slider>();
        bossHealth.hpBar = Make("BossHP").AddComponent<Slider>();

        BigAttack bigAttack = Make("BigAttack").AddComponent<BigAttack>();
        bigAttack.attackEffectPrefab = effect;
        bigAttack.bigAttackButton = MakeButton("BigAttackButton", null);
#if PART001
        bigAttack.attackDamage = 20;
        playerHealth.healthSlider.maxValue = playerHealth.maxHP;
        playerHealth.healthSlider.value = playerHealth.maxHP;
        bigAttack.bigAttackButton.onClick.AddListener(bigAttack.PerformBigAttack);
        GameObject resultPanel = Make("ResultPanel");
        MakeButton("RestartButton", resultPanel.AddComponent<MainMenu>().RestartGame, resultPanel);
        resultPanel.SetActive(false);
        Make("ResultController").AddComponent<GameResultController>().resultPanel = resultPanel;
#endif
    }

#if PART002
    static void Restart()
    {
        MakeButton("RestartButton", Make("MainMenu").AddComponent<MainMenu>().RestartGame);
    }
#endif
}
