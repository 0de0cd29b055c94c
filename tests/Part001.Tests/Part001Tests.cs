/*
 * Plays whole scenes of the boss-fight game and checks what its scripts do: the menu and restart,
 * the typed intro dialogue, the boss's mask cycle and card game, boss movement, the big attack,
 * health, buffs, bullets, fireballs, post-processing and the result panel. Each test opens a run
 * with Fight or Start from Play and then feeds it command strings that press buttons, wait seconds
 * or call a method by name. Between those steps it asserts on components, object positions and the
 * text printed to the log. Most checks on time and position allow a range about a frame wide.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;
using static Play;

public class Part001Tests
{
    [Fact]
    public void MenuButtonsLoadTheFightOrTheTutorialAndQuitEndsTheRun()
    {
        // Part002Tests uses the same helper with its own quit line.
        MenuLoadsTheFightAndTheTutorialAndQuits("APPLICATION CLOSED");
        Fight();
        Assert.Equal(GameState.InGame, GameStateManager.Instance.CurrentState);
    }

    [Fact]
    public void RestartAfterALossPlaysTheFightAgainWithTimeRunning()
    {
        Fight();
        // Damage equal to the player's full 100 HP ends the run, which the next assertion sees as
        // a time scale of 0.
        Get<PlayerBuffController>("Player").TakeDamage(100);
        Assert.Equal(0f, Time.timeScale);
        Do("press RestartButton", "wait 0.1");
        // The log holds two loads of scene 1: the first fight and the restart.
        Assert.Equal(2, Count("Loaded scene 1"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameState.InGame, GameStateManager.Instance.CurrentState);
        // The boss has to move again after the restart, so the restored time scale reaches the
        // scene's updates.
        Vector3 before = Obj("Boss").transform.position;
        Do("wait 0.5");
        Assert.NotEqual(before, Obj("Boss").transform.position);
    }

    [Fact]
    public void DialogueTypesEverySentenceThenLoadsTheFight()
    {
        Start(0, "press TutorialButton", "wait 0.4");
        string[] sentences = Get<IntroDialogue>("IntroDialogue").sentences;
        // After 0.4 s of typing, 10 to 13 characters are shown, so the first sentence is still
        // incomplete.
        Assert.InRange(Get<TMPro.TextMeshProUGUI>("DialogueText").text.Length, 10, 13);
        Do("wait 0.5");
        Assert.Equal(sentences[0], Get<TMPro.TextMeshProUGUI>("DialogueText").text);
        // The sentence-end sound plays once, when the first sentence has been fully typed.
        Assert.Equal(1, Count("Sound: SentenceEnd"));
        Do("wait 1.6");
        // Only the first character of the second sentence is compared, because that sentence is
        // still being typed.
        Assert.StartsWith(sentences[1].Substring(0, 1), Get<TMPro.TextMeshProUGUI>("DialogueText").text);
        Do("wait 5");
        // About 7.4 s in, three sentence ends have sounded and the fight scene, index 1 named
        // InGame, has loaded.
        Assert.Equal(3, Count("Sound: SentenceEnd"));
        Assert.Contains("Loaded scene 1 \"InGame\"", Log);
    }

    [Fact]
    public void BossCyclesJoyThenCardsThenAnger()
    {
        Fight("wait 0.3");
        Assert.True(Active("JoyMask"));
        Assert.False(Active("CardRoot"));

        // At 1 s the boss has moved on to Love, which deals the cards, resets the card game and
        // puts the state into card_fllping.
        Do("wait 0.7");
        Assert.True(Active("LoveMask"));
        Assert.True(Active("CardRoot"));
        Assert.Contains("ResetGame", Log);
        Assert.Equal(GameState.card_fllping, GameStateManager.Instance.CurrentState);

        // Any two card presses end the Love phase here: the boss turns to Anger, the cards hide
        // and play returns to InGame.
        Do("press Card0", "press Card1", "wait 0.1");
        Assert.True(Active("AngerMask"));
        Assert.False(Active("CardRoot"));
        Assert.Equal(GameState.InGame, GameStateManager.Instance.CurrentState);

        // After the next cycle the cards come back face down and clickable again.
        Do("wait 5");
        Assert.True(Active("JoyMask"));
        Do("wait 1.1");
        Assert.True(Active("CardRoot"));
        Assert.False(FaceUp("Card0"));
        Assert.True(Get<Button>("Card0").interactable);
    }

    [Fact]
    public void MatchingPairStaysUpAndLocksWhileClicksDuringTheCheckAreIgnored()
    {
        int raised = 0;
        // At 1.2 s the cards are out. The counter is attached only after they are dealt, so it
        // counts only the matches made from here on.
        Fight("wait 1.2");
        Get<CardGameManager>("CardGame").OnAllMatched += () => raised++;
        Do("press Card0");
        Assert.True(FaceUp("Card0"));
        // The second press on Card0 is made while that card is already face up, and it does not
        // stop Card1 from being taken as the pair.
        Do("press Card0", "press Card1");
        Assert.True(FaceUp("Card1"));
        // This click goes straight to OnCardClicked while the pair is being checked. The card
        // stays down, and one refusal line is logged.
        Do("call Card2 Card.OnCardClicked");
        Assert.False(FaceUp("Card2"));
        Assert.Contains("当前不能操作", Log);

        Do("wait 1.1");
        Assert.True(FaceUp("Card0") && FaceUp("Card1"));
        Assert.False(Get<Button>("Card0").interactable || Get<Button>("Card1").interactable);
        // One matched pair is not enough to raise OnAllMatched.
        Assert.Equal(0, raised);

        // This matches the remaining pairs by index, two by two: card 2 gives Card2 with Card3,
        // then 4 gives Card4 with Card5, then 6 gives Card6 with Card7, and 8 ends the loop. Each
        // pair gets 1.1 s for its check.
        for (int card = 2; card < 8; card += 2) Do($"call Card{card} Card.OnCardClicked", $"call Card{card + 1} Card.OnCardClicked", "wait 1.1");
        Assert.Equal(1, raised);
    }

    [Fact]
    public void MismatchedPairTurnsFaceDown()
    {
        int raised = 0;
        Fight("wait 1.2");
        Get<CardGameManager>("CardGame").OnAllMatched += () => raised++;
        // Card2 and Card4 do not match, so after the check both turn back down and stay clickable.
        Do("press Card2", "press Card4", "wait 1.1");
        Assert.False(FaceUp("Card2") || FaceUp("Card4"));
        Assert.True(Get<Button>("Card2").interactable);
        Assert.Equal(0, raised);
    }

    [Fact]
    public void SwitchMaskShowsOnlyThatMaskAndCardsOnlyForLove()
    {
        Fight("call Boss MaskManager.SwitchMask Sorrow");
        // Of the five mask objects, only SorrowMask is active.
        Assert.Equal(new[] { "SorrowMask" }, new[] { "JoyMask", "AngerMask", "SorrowMask", "LoveMask", "FearMask" }.Where(Active));
        Assert.False(Active("CardRoot"));
        Assert.Equal(MaskType.Sorrow, Get<MaskManager>("Boss").GetCurrentMask());
        Do("call Boss MaskManager.SwitchMask Love");
        Assert.True(Active("CardRoot"));
    }

    [Fact]
    public void BossPatrolsFloatsFreezesAngryAndDashes()
    {
        Fight();
        Transform boss = Obj("Boss").transform;
        // These are 150 samples of the boss's position while it patrols.
        List<Vector3> patrol = Sample(150, () => boss.position);
        List<float> xs = patrol.Select(p => p.x).ToList();
        List<float> ys = patrol.Select(p => p.y).ToList();
        // Over the first 60 samples the boss drifts about 2 to the right. It tops out near x 3 and
        // has turned back by the last sample.
        Assert.InRange(xs[59] - xs[0], 1.9f, 2.1f);
        Assert.InRange(xs.Max(), 3f, 3.1f);
        Assert.True(xs[149] < xs.Max());
        // The height bobs between about 1.5 and 2.5.
        Assert.InRange(ys.Max(), 2.45f, 2.55f);
        Assert.InRange(ys.Min(), 1.45f, 1.55f);

        Do("call Boss BossMove.Freeze 2");
        ys = Sample(60, () => boss.position.y);
        // While frozen, the boss is scaled to 1.5 on x and y, and its height swings over a range
        // of about 2.
        Assert.Equal(new Vector3(1.5f, 1.5f, 1), boss.localScale);
        Assert.InRange(ys.Max() - ys.Min(), 1.9f, 2.1f);
        Do("wait 1.1");
        Assert.Equal(Vector3.one, boss.localScale);

        float start = boss.position.x;
        Do("call Boss BossMove.TriggerBigAttack", "wait 0.5");
        // The big-attack dash first carries the boss about 1 forward in 0.5 s. By 1.3 s it ends
        // 0.4 to 0.6 behind where it started.
        Assert.InRange(boss.position.x - start, 0.9f, 1.1f);
        Do("wait 0.8");
        Assert.InRange(boss.position.x - start, -0.6f, -0.4f);
    }

    [Fact]
    public void BigAttackFreezesHurtsDashesShowsEffectAndLocksTheButtonForItsRun()
    {
        Fight("press BigAttackButton");
        Button button = Get<Button>("BigAttackButton");
        // The button locks as soon as it is pressed.
        Assert.False(button.interactable);
        Do("wait 0.1");
        // The timeline from the press runs as follows. At 0.1 s the boss is frozen at scale 1.5.
        // At 0.3 s the player has lost 20 HP, going from 100 to 80. At 0.65 s an effect sits
        // within 0.2 of the boss's x.
        Assert.Equal(new Vector3(1.5f, 1.5f, 1), Obj("Boss").transform.localScale);
        Do("wait 0.2");
        Assert.Equal(80, Get<PlayerBuffController>("Player").currentHP);
        Do("wait 0.35");
        GameObject effect = Obj("Effect(Clone)");
        Assert.NotNull(effect);
        Assert.InRange(Obj("Boss").transform.position.x - effect.transform.position.x, -0.2f, 0.2f);
        Do("wait 1");
        Assert.Null(Obj("Effect(Clone)"));
        // At 1.65 s the effect is gone but the button is still locked. It unlocks by 1.8 s.
        Assert.False(button.interactable);
        Do("wait 0.15");
        Assert.True(button.interactable);
        // Afterwards the boss's average height over 30 samples lies between 3.2 and 4.2.
        Assert.InRange(Sample(30, () => Obj("Boss").transform.position.y).Average(), 3.2f, 4.2f);
    }

    [Fact]
    public void BossHealthFallsToZeroAndNoFurther()
    {
        Fight("call Boss BossHealth.TakeDamage 30");
        Assert.Equal(70, Get<BossHealth>("Boss").currentHP);
        // 30 damage against 100 HP leaves 70, so the bar reads 0.7 (checked to three decimals).
        // Further damage stops at 0.
        Assert.Equal(0.7f, Get<Slider>("BossHP").value, 3);
        Do("call Boss BossHealth.TakeDamage 100");
        Assert.Equal(0, Get<BossHealth>("Boss").currentHP);
        Assert.Equal(0f, Get<Slider>("BossHP").value);
    }

    [Fact]
    public void BuffsHealUpToMaxAndTimeOut()
    {
        PlayerBuffController buffs = HealStopsAtMaxHP();

        // Both buffs are still on at 9.9 s and both are off by 10.1 s. The attack buff multiplies
        // the base of 1 by 1.5.
        Do("call Player PlayerBuffController.GiveAttackBuff", "call Player PlayerBuffController.GiveInvincible", "wait 9.9");
        Assert.Equal(1.5f, buffs.GetAttack());
        Assert.Contains("Invincible Start!", Log);
        Assert.DoesNotContain("Invincible End!", Log);
        Do("wait 0.2");
        Assert.Equal(1f, buffs.GetAttack());
        Assert.Contains("Invincible End!", Log);
    }

    [Fact]
    public void HpAtZeroStopsTimeAndShowsTheLoss()
    {
        // 99 damage leaves 1 HP, and time keeps running. The last point stops time and shows the
        // loss panel.
        Fight("call Player PlayerBuffController.TakeDamage 99");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("ResultPanel"));
        Do("call Player PlayerBuffController.TakeDamage 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active("ResultPanel"));
        Assert.Contains("YOU LOSE", Log);
    }

    [Fact]
    public void PlayerHealthFallsWithDamageButNotWhileInvincible()
    {
        Fight("call Player PlayerHealth.TakeDamage 10");
        Slider slider = Get<Slider>("PlayerHP");
        Assert.Equal(90f, slider.value);
        // While invincible, the player's bar stays at 90. Once the effect ends after about 10 s,
        // damage lowers it to 80.
        Do("call Player PlayerBuffController.GiveInvincible", "call Player PlayerHealth.TakeDamage 10");
        Assert.Equal(90f, slider.value);
        Do("wait 10.1", "call Player PlayerHealth.TakeDamage 10");
        Assert.Equal(80f, slider.value);
    }

    [Fact]
    public void AttackIsRefusedUntilAllowed()
    {
        Fight("call Player PlayerMovement.Attack");
        // The first logged line is expected while canAttack is false, and the second only after
        // the field is set true.
        Assert.Contains("现在不能攻击！", Log);
        Get<PlayerMovement>("Player").canAttack = true;
        Do("call Player PlayerMovement.Attack");
        Assert.Contains("玩家攻击了！", Log);
    }

    [Fact]
    public void BulletFliesToItsTargetAndIsGoneAfterThreeSeconds()
    {
        Fight();
        GameObject bullet = UnityEngine.Object.Instantiate(Get<PlayerShoot>("Player").bulletPrefab);
        // A velocity of 10 upward for 0.5 s puts the bullet at (0, 5, 0). The positions are
        // compared as text.
        bullet.GetComponent<Bullet>().SetDirection(new Vector2(0, 10));
        Do("wait 0.5");
        Assert.Equal(new Vector3(0, 5, 0).ToString(), bullet.transform.position.ToString());
        // The bullet is still there at 2.9 s and gone by 3.1 s.
        Do("wait 2.4");
        Assert.NotNull(Obj("Bullet(Clone)"));
        Do("wait 0.2");
        Assert.Null(Obj("Bullet(Clone)"));
    }

    [Fact]
    public void FireballTakesItsSettings()
    {
        Fight();
        Fireball fireball = UnityEngine.Object.Instantiate(Get<BossAttack>("Boss").fireballPrefab).GetComponent<Fireball>();
        fireball.SetDirection(new Vector2(1, 0));
        // With the default speed of 7, the direction (1, 0) gives a velocity x of 7.
        Assert.Equal(7f, fireball.GetComponent<Rigidbody2D>().velocity.x);
        fireball.SetSpeed(3);
        fireball.SetSize(2);
        fireball.SetColor(Color.blue);
        fireball.SetDamage(5);
        Assert.Equal(3f, fireball.speed);
        // SetSize scales every axis by the given number.
        Assert.Equal(new Vector3(2, 2, 2), fireball.transform.localScale);
        Assert.Equal(Color.blue, fireball.GetComponent<SpriteRenderer>().color);
        Assert.Equal(5, fireball.GetDamage());
    }

    [Fact]
    public void JoyMaskAttackLogs()
    {
        Fight("call JoyMask Mask1.PerformAttack");
        Assert.Contains("Mask1 custom attack", Log);
    }

    [Fact]
    public void VignetteTintsByStateAndFlashesWhenThePlayerMoved()
    {
        Fight("wait 0.3");
        // With grading taken from the player's volume, Joy at 0.3 s gives a red filter and a
        // saturation held within 0 to 40.
        Get<PostProcessVolume>("Player").profile.TryGetSettings(out ColorGrading grading);
        List<float> saturations = Sample(30, () => grading.saturation.value);
        Assert.True(Get<PostProcessVolume>("Player").enabled);
        Assert.Equal(Color.red, grading.colorFilter.value);
        Assert.InRange(saturations.Min(), 0f, 40f);
        Assert.InRange(saturations.Max(), 0f, 40f);

        Do("wait 0.3");
        // In the Love phase the filter is a purple of (90, 80, 180)/255 and saturation is between
        // 40 and 60.
        Assert.Equal(new Color(90f / 255f, 80f / 255f, 180f / 255f), grading.colorFilter.value);
        Assert.InRange(grading.saturation.value, 40f, 60f);

        Do("press Card0", "press Card2", "wait 1.5");
        // The player moves after the cards are gone, and the following 90 samples must leave the 0
        // to 60 band on one side or the other.
        Obj("Player").transform.position += new Vector3(1, 0, 0);
        saturations = Sample(90, () => grading.saturation.value);
        Assert.True(saturations.Max() > 60f || saturations.Min() < 0f);
        Assert.Equal(Color.red, grading.colorFilter.value);
    }

    [Fact]
    public void ResultPanelShowsForAWin()
    {
        // Passing true asks for the winning result.
        Fight("call ResultController GameResultController.ShowResultPanel true");
        Assert.True(Active("ResultPanel"));
        Assert.Contains("YOU WIN", Log);
    }
}
