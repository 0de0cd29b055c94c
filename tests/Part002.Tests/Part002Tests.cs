/*
 * Drives the boss-fight game scene by scene and checks its scripts against fixed numbers: scene
 * indexes 0 for the menu, 1 for the fight, 4 after the intro, 5 for a win and 6 for a loss. It
 * covers player running, jumping, shooting and slowing, boss health, movement by mask, freezing,
 * timed fireballs, the random mask cycle, the card grid and its buffs, buff timing, the big attack
 * lockout, menu masks and the vignette pulse. Each test runs Play's command strings and asserts on
 * the scene, components, positions and counts of log lines. Shown and Position are small helpers
 * over Play's Active and Obj.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;
using static Play;

public class Part002Tests
{
    /// <summary>
    /// These are the boss's five mask objects. Shown filters them to the active ones.
    /// </summary>
    static readonly string[] Masks = { "JoyMask", "AngerMask", "SorrowMask", "LoveMask", "FearMask" };

    static string[] Shown(IEnumerable<string> names) => names.Where(Active).ToArray();

    static Vector3 Position(string name) => Obj(name).transform.position;

    [Fact]
    public void MenuButtonsLoadTheirScenesQuitEndsTheRunAndRestartGoesBackToTheMenu()
    {
        MenuLoadsTheFightAndTheTutorialAndQuits("Quit Game");
        // Starting in the loss scene, 6, the restart button goes back to the menu, scene 0, rather
        // than the fight.
        Start(6, "press RestartButton", "wait 0.1");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void DialogueClickCompletesTheLineThenAdvancesAndTheLastLoadsTheTutorialFight()
    {
        Start(0, "press TutorialButton", "wait 0.25");
        TextMeshProUGUI text = Get<TextMeshProUGUI>("DialogueText");
        string[] sentences = Get<IntroDialogue>("IntroDialogue").sentences;
        // After 0.25 s of typing, 4 to 7 characters are shown.
        Assert.InRange(text.text.Length, 4, 7);
        // A click while a line is still typing shows the whole line at once without the
        // sentence-end sound.
        Do("click", "wait 0.05");
        Assert.Equal(sentences[0], text.text);
        Assert.Equal(0, Count("Sound: SentenceEnd"));

        // The next click moves to sentence 1, which is typed out fully in 1 s and then sounds its
        // end.
        Do("click", "wait 1");
        Assert.Equal(sentences[1], text.text);
        Assert.Equal(1, Count("Sound: SentenceEnd"));
        Do("click", "wait 1", "click", "wait 0.1");
        // The click on the last sentence loads scene 4.
        Assert.Equal(4, Scene);
    }

    [Fact]
    public void PlayerRunsWithinTheCameraAndFacesTheWayItRuns()
    {
        Fight("axis Horizontal 1", "wait 0.1");
        Rigidbody2D body = Get<Rigidbody2D>("Player");
        // An axis of 1 gives a velocity of 5, faces right, and sets the animator's Speed to 1.
        Assert.Equal(5f, body.velocity.x);
        Assert.False(Get<SpriteRenderer>("Player").flipX);
        Assert.Equal(1f, Get<Animator>("Player").parameters["Speed"]);
        Do("wait 3");
        // With the camera's orthographicSize of 5 over 1920x1080, half the view is about 8.89
        // wide, so the clamp sits about 0.5 inside the edge. The extra 5/60 allows one frame's
        // travel at speed 5 with frames of 1/60 s.
        Assert.InRange(Position("Player").x, 8.38f, 8.39f + 5 / 60f);

        Do("axis Horizontal -1", "wait 4");
        Assert.Equal(-5f, body.velocity.x);
        Assert.True(Get<SpriteRenderer>("Player").flipX);
        Assert.InRange(Position("Player").x, -8.39f - 5 / 60f, -8.38f);
    }

    [Fact]
    public void PlayerJumpsFromTheGroundAndOnceMoreInTheAir()
    {
        // On the ground, Space sets the vertical speed to 4. After leaving the ground, one more
        // press sets it to 7.5.
        Fight("touch Player Ground", "key Space", "wait 0.02");
        Assert.Equal(new Vector2(0, 4), Get<Rigidbody2D>("Player").velocity);
        Assert.Equal(true, Get<Animator>("Player").parameters["Jump"]);
        Do("untouch Player Ground", "key Space", "wait 0.02");
        Assert.Equal(new Vector2(0, 7.5f), Get<Rigidbody2D>("Player").velocity);
    }

    [Fact]
    public void TouchingTheBossSlowsThePlayerAndStopsAttacksForFiveSeconds()
    {
        // Touching the boss drops moveSpeed to 2 and blocks attacks. At 4.8 s the block still
        // holds. By 5.1 s speed is back to 5 and attacks go through.
        Fight("axis Horizontal 1", "touch Player Boss", "wait 4.8", "call Player PlayerMovement.Attack");
        PlayerMovement movement = Get<PlayerMovement>("Player");
        Assert.Equal(2f, movement.moveSpeed);
        Assert.False(movement.canAttack);
        Assert.Equal(2f, Get<Rigidbody2D>("Player").velocity.x);
        Assert.DoesNotContain("Player attacks!", Log);

        Do("wait 0.3", "call Player PlayerMovement.Attack");
        Assert.Equal(5f, movement.moveSpeed);
        Assert.Equal(5f, Get<Rigidbody2D>("Player").velocity.x);
        Assert.Contains("Player attacks!", Log);
    }

    [Fact]
    public void ShootingFiresFromTheFirePointAtMostOnceAHalfSecondAndNotWhileSlowed()
    {
        Fight("key J", "wait 0.02");
        Assert.Equal(true, Get<Animator>("Player").parameters["Shoot"]);
        Assert.Equal(1, Count("Sound: Shoot"));
        // The bullet appears exactly at the fire point.
        Assert.Equal(Position("PlayerFirePoint"), Position("Bullet(Clone)"));

        // A second press 0.22 s after the first sounds at once, but 0.4 s after the first shot
        // only one bullet exists. The second bullet is there 0.15 s later, past the half-second
        // spacing.
        Do("wait 0.2", "key J", "wait 0.2");
        Assert.Equal(2, Count("Sound: Shoot"));
        Assert.Single(All("Bullet(Clone)"));
        Do("wait 0.15");
        Assert.Equal(2, All("Bullet(Clone)").Count);

        // While the player is slowed by the boss, J gives neither a sound nor a bullet.
        Do("touch Player Boss", "wait 1", "key J", "wait 1");
        Assert.Equal(2, Count("Sound: Shoot"));
        Assert.Equal(2, All("Bullet(Clone)").Count);
    }

    [Fact]
    public void BulletFliesAtTenTowardTheBossAndHurtsItButNotFireballs()
    {
        Fight("key J", "wait 0.02");
        Vector3 start = Position("Bullet(Clone)");
        Do("wait 0.5");
        Vector3 flown = Position("Bullet(Clone)") - start;
        // 0.5 s at speed 10 gives a flight of about 5, aimed within 0.01 of the boss's shoot
        // point.
        Assert.InRange(flown.magnitude, 4.9f, 5.1f);
        Assert.InRange((flown.normalized - (Position("BossShootPoint") - start).normalized).magnitude, 0f, 0.01f);

        UnityEngine.Object.Instantiate(Get<BossAttack>("Boss").fireballPrefab);
        // Touching a fireball leaves both objects in place.
        Do("touch Bullet(Clone) Fireball(Clone)", "wait 0.02");
        Assert.NotNull(Obj("Bullet(Clone)"));
        Assert.NotNull(Obj("Fireball(Clone)"));
        Do("touch Bullet(Clone) Boss", "wait 0.02");
        // A hit on the boss takes 10 from its 500 HP and removes the bullet.
        Assert.Equal(490, Get<BossHealth>("Boss").currentHP);
        Assert.Null(Obj("Bullet(Clone)"));
    }

    [Fact]
    public void BossHealthStartsFullFallsWithDamageAndItsDeathLoadsTheWin()
    {
        Fight();
        Slider bar = Get<Slider>("BossHP");
        Assert.Equal(500, Get<BossHealth>("Boss").currentHP);
        Assert.Equal(500f, bar.maxValue);
        // 100 damage moves the bar to 400 and the fight scene stays loaded. The remaining 400
        // kills the boss and loads scene 5.
        Do("call Boss BossHealth.TakeDamage 100", "wait 0.02");
        Assert.Equal(400f, bar.value);
        Assert.Equal(1, Scene);
        Do("call Boss BossHealth.TakeDamage 400", "wait 0.02");
        Assert.Contains("Boss is dead!", Log);
        Assert.Equal(5, Scene);
    }

    [Fact]
    public void BossMovesByItsMask()
    {
        Fight("wait 0.5");
        // Under Joy the boss holds still at (0, 2, 0).
        Assert.Equal(new Vector3(0, 2, 0), Position("Boss"));
        Do("call Boss MaskManager.SwitchMask Anger");
        List<Vector3> angry = Sample(60, () => Position("Boss"));
        // Under Anger the boss stays within x −2 to 0 at height 3, scaled to 2.
        Assert.True(angry.All(p => p.x >= -2f && p.x <= 0f && p.y == 3f));
        Assert.Equal(new Vector3(2, 2, 1), Obj("Boss").transform.localScale);

        Do("call Boss MaskManager.SwitchMask Sorrow");
        List<Vector3> sorrow = Sample(90, () => Position("Boss"));
        Do("call Boss MaskManager.SwitchMask Fear");
        List<Vector3> fear = Sample(90, () => Position("Boss"));
        Assert.Equal(Vector3.one, Obj("Boss").transform.localScale);
        // Under Sorrow and Fear the boss stays within x ±5 at height 2 and unscaled. The step
        // between the last two samples is about 0.04 under Sorrow and 0.06 under Fear.
        Assert.True(sorrow.Concat(fear).All(p => p.x >= -5f && p.x <= 5f && p.y == 2f));
        Assert.InRange(Math.Abs(sorrow[89].x - sorrow[88].x), 0.04f, 0.043f);
        Assert.InRange(Math.Abs(fear[89].x - fear[88].x), 0.06f, 0.064f);

        Do("call Boss MaskManager.SwitchMask Love", "wait 0.1");
        // Switching to Love brings the boss back to (0, 2, 0) within 0.1 s.
        Assert.Equal(new Vector3(0, 2, 0), Position("Boss"));
    }

    [Fact]
    public void FreezeHoldsTheBossAndAFreezeWhileFrozenChangesNothing()
    {
        Fight("call Boss MaskManager.SwitchMask Fear", "wait 0.5", "call Boss BossMove.Freeze 1", "wait 0.5");
        Vector3 held = Position("Boss");
        // This Freeze 3 comes 0.5 s into a 1 s freeze. The boss is still held 0.95 s into the
        // first freeze and moves by 1.05 s, so the second call neither extends the freeze nor logs
        // again.
        Do("call Boss BossMove.Freeze 3", "wait 0.45");
        Assert.Equal(held, Position("Boss"));
        Do("wait 0.1");
        Assert.NotEqual(held, Position("Boss"));
        Assert.Equal(1, Count("Boss is frozen!"));
    }

    [Fact]
    public void BossFiresAFireballAtThePlayerEveryTwoSecondsStyledByItsMask()
    {
        // These are the expected speed, scale, colour and damage of a fireball fired under each
        // mask.
        var styles = new (string mask, float speed, float size, Color color, int damage)[]
        {
            ("Joy", 10, 1, Color.yellow, 10), ("Anger", 5, 2, Color.red, 20), ("Sorrow", 3, 1.5f, Color.blue, 8),
            ("Love", 8, 1.2f, Color.magenta, 0), ("Fear", 6, 1, Color.green, 15),
        };
        Fight();
        var fired = new List<float>();
        var masks = new HashSet<string>();
        // The loop stops once all five masks have fired, or after 10 shots.
        while (masks.Count < styles.Length && fired.Count < 10)
        {
            // The boss also takes a random mask every 5 s, so each shot is checked against the mask it holds.
            Do("call Boss MaskManager.SwitchMask " + styles.First(s => !masks.Contains(s.mask)).mask);
            int count = All("Fireball(Clone)").Count;
            while (All("Fireball(Clone)").Count == count) Do("wait 0.0167");
            fired.Add(Time.time);
            var style = styles.Single(s => s.mask == Get<MaskManager>("Boss").GetCurrentMask().ToString());
            masks.Add(style.mask);
            Fireball fireball = All("Fireball(Clone)").Last().GetComponent<Fireball>();
            Assert.Equal((style.speed, style.size, style.color, style.damage),
                (fireball.speed, fireball.transform.localScale.x, fireball.GetComponent<SpriteRenderer>().color, fireball.GetDamage()));
            Vector3 spawn = fireball.transform.position;
            Assert.Equal(Position("BossFirePoint"), spawn);
            Do("wait 0.0167");
            // After one frame, the fireball's flight must point within 0.01 of the direction from
            // its spawn point to the player.
            Vector3 aim = (Position("Player") - spawn).normalized;
            Assert.InRange(((fireball.transform.position - spawn).normalized - aim).magnitude, 0f, 0.01f);
        }
        Assert.Equal(styles.Length, masks.Count);
        // Successive shots are 2 s apart, within 0.05.
        Assert.True(fired.Zip(fired.Skip(1), (a, b) => b - a).All(gap => Math.Abs(gap - 2f) < 0.05f));
    }

    [Fact]
    public void FireballFliesAtItsSpeedHurtsThePlayerAndGoesOnAnyContactButABullet()
    {
        Fight();
        Fireball fireball = UnityEngine.Object.Instantiate(Get<BossAttack>("Boss").fireballPrefab).GetComponent<Fireball>();
        fireball.SetDirection(new Vector2(1, 0));
        fireball.SetDamage(2);
        Do("wait 1");
        // The default flight covers about 5 in 1 s.
        Assert.InRange(fireball.transform.position.x, 4.9f, 5.1f);

        UnityEngine.Object.Instantiate(Get<PlayerShoot>("Player").bulletPrefab);
        Do("touch Fireball(Clone) Bullet(Clone)", "wait 0.02");
        Assert.NotNull(Obj("Fireball(Clone)"));
        // Contact with a bullet leaves the fireball. Contact with the player removes it and takes
        // 2 from 5 HP, leaving 3. Contact with the ground also removes it.
        Do("touch Fireball(Clone) Player", "wait 0.02");
        Assert.Null(Obj("Fireball(Clone)"));
        Assert.Equal(3f, Get<Slider>("PlayerHP").value);

        UnityEngine.Object.Instantiate(Get<BossAttack>("Boss").fireballPrefab);
        Do("touch Fireball(Clone) Ground", "wait 0.02");
        Assert.Null(Obj("Fireball(Clone)"));
    }

    [Fact]
    public void PlayerHealthStartsAtFiveFallsNoLowerThanZeroAndDeathLoadsTheLoss()
    {
        Fight();
        Slider slider = Get<Slider>("PlayerHP");
        Assert.Equal((5f, 5f), (slider.maxValue, slider.value));
        Do("call Player PlayerHealth.TakeDamage 2");
        Assert.Equal(3f, slider.value);
        Assert.True(Active("Player"));
        // 10 damage against 3 HP stops at 0, logs it and deactivates the player. The loss scene,
        // 6, loads on the next frame.
        Do("call Player PlayerHealth.TakeDamage 10");
        Assert.Contains("Player HP: 0", Log);
        Assert.Equal(0f, slider.value);
        Assert.False(Obj("Player").activeSelf);
        Do("wait 0.02");
        Assert.Equal(6, Scene);
    }

    [Fact]
    public void BossTakesARandomMaskEveryFiveSeconds()
    {
        // At 4.8 s Joy is still the only mask shown. Each later 5 s step shows exactly the current
        // mask.
        Fight("wait 4.8");
        var seen = new List<MaskType>();
        Assert.Equal(new[] { "JoyMask" }, Shown(Masks));
        for (int i = 0; i < 6; i++)
        {
            Do("wait 5");
            MaskType mask = Get<MaskManager>("Boss").GetCurrentMask();
            Assert.Equal(new[] { mask + "Mask" }, Shown(Masks));
            seen.Add(mask);
        }
        // Six random draws must not all be the same mask.
        Assert.True(seen.Distinct().Count() > 1);
    }

    [Fact]
    public void MasksShowOneAtATimeAndLoveDealsCardsUntilEveryPairIsMatched()
    {
        Fight();
        Assert.Equal(new[] { "JoyMask" }, Shown(Masks));
        Assert.False(Active("CardRoot"));
        Do("call Boss MaskManager.SwitchMask Sorrow");
        Assert.Equal(new[] { "SorrowMask" }, Shown(Masks));
        Do("call Boss MaskManager.SwitchMask Love");
        Assert.Equal(new[] { "LoveMask" }, Shown(Masks));
        Assert.True(Active("CardRoot"));
        // Switching to Love resets the card game and shows the cards, and leaving Love hides them.
        Assert.Contains("Game has been reset for the next round.", Log);
        Do("call Boss MaskManager.SwitchMask Fear");
        Assert.False(Active("CardRoot"));
        Do("call Boss MaskManager.SwitchMask Love");
        // Three matched pairs keep the cards shown. The fourth pair, Card6 with Card7, hides them.
        for (int pair = 0; pair < 3; pair++) Do("press Card" + 2 * pair, "press Card" + (2 * pair + 1), "wait 1.1");
        Assert.True(Active("CardRoot"));
        Do("press Card6", "press Card7", "wait 1.1");
        Assert.False(Active("CardRoot"));
    }

    [Fact]
    public void MatchedPairStaysUpWithABuffWhileAMismatchTurnsBackAndTheCardsLieOnAGrid()
    {
        Fight("call Boss MaskManager.SwitchMask Love", "press Card0");
        Assert.True(FaceUp("Card0"));
        // With two cards already up, a press on Card2 is ignored.
        Do("press Card1", "press Card2");
        Assert.False(FaceUp("Card2"));
        Do("wait 1.1");
        Assert.True(FaceUp("Card0") && FaceUp("Card1"));
        // A matched pair grants one buff, named in the log. A mismatch grants none.
        Assert.Matches("Buff: (Heal|Invincible|Attack Up)", Log);

        Do("press Card2", "press Card4", "wait 1.1");
        Assert.False(FaceUp("Card2") || FaceUp("Card4"));
        Assert.Equal(1, Count("Buff: "));

        // Card i should lie at (i % 4 · 2, i / 4 · 2), so card 5 is at (2, 2, 0). Sorting both
        // lists ignores which card sits where.
        var grid = Enumerable.Range(0, 8).Select(i => new Vector3(i % 4 * 2, i / 4 * 2, 0).ToString());
        Assert.Equal(grid.OrderBy(p => p), Enumerable.Range(0, 8).Select(i => Position("Card" + i).ToString()).OrderBy(p => p));
    }

    [Fact]
    public void BuffsHealToTheCapShieldForThreeSecondsAndRaiseAttackForFive()
    {
        PlayerBuffController buffs = HealStopsAtMaxHP();

        // The second GiveInvincible, at 2 s, does not restart the 3 s shield. Damage is blocked at
        // 2.9 s but lands at 3.1 s, taking HP from 100 to 90.
        Do("call Player PlayerBuffController.GiveInvincible", "wait 2", "call Player PlayerBuffController.GiveInvincible",
            "wait 0.9", "call Player PlayerBuffController.TakeDamage 10");
        Assert.Equal(100, buffs.currentHP);
        Do("wait 0.2", "call Player PlayerBuffController.TakeDamage 10");
        Assert.Equal(90, buffs.currentHP);

        // From a base attack of 10, the buff gives 15 for just under 5 s.
        Assert.Equal(10f, buffs.GetAttack());
        Do("call Player PlayerBuffController.GiveAttackBuff", "wait 4.9");
        Assert.Equal(15f, buffs.GetAttack());
        Do("wait 0.2");
        Assert.Equal(10f, buffs.GetAttack());
    }

    [Fact]
    public void BigAttackHitsAndFreezesTheBossThenIgnoresKeyAndButtonForFiveSeconds()
    {
        Fight("call Boss MaskManager.SwitchMask Sorrow", "wait 0.5", "key K", "wait 0.02");
        // The big attack takes 50 from 500 HP, spawns its effect at the BigAttack object, locks
        // the button, and holds the boss still for about 3 s.
        Assert.Equal(450, Get<BossHealth>("Boss").currentHP);
        Assert.Equal(Position("BigAttack"), Position("Effect(Clone)"));
        Assert.False(Get<Button>("BigAttackButton").interactable);
        Vector3 held = Position("Boss");
        Do("wait 2.9");
        Assert.Equal(held, Position("Boss"));
        Do("wait 0.2");
        Assert.NotEqual(held, Position("Boss"));

        // About 4.6 s and 4.9 s after the hit, the key, a direct call and the locked button do
        // nothing. A press about 5.07 s after the hit takes HP to 400.
        Do("key K", "wait 1.5", "call BigAttack BigAttack.PerformBigAttack", "wait 0.3");
        Assert.Equal(450, Get<BossHealth>("Boss").currentHP);
        Assert.False(Get<Button>("BigAttackButton").interactable);
        Do("wait 0.15", "press BigAttackButton", "wait 0.02");
        Assert.Equal(400, Get<BossHealth>("Boss").currentHP);
    }

    [Fact]
    public void MenuMasksShowOneAtOnceThenAnotherEveryThreeSeconds()
    {
        Start(0, "wait 0.1");
        string[] masks = Enumerable.Range(0, 5).Select(i => "MenuMask" + i).ToArray();
        // Exactly one of the five menu masks is shown. Each 3 s it is replaced by a different one,
        // eight times in a row.
        string shown = Assert.Single(Shown(masks));
        for (int i = 0; i < 8; i++)
        {
            Do("wait 3");
            string next = Assert.Single(Shown(masks));
            Assert.NotEqual(shown, next);
            shown = next;
        }
    }

    [Fact]
    public void VignettePulsesForThreeSecondsEveryTenSeconds()
    {
        Fight("wait 9.8");
        Get<PostProcessVolume>("Player").profile.TryGetSettings(out Vignette vignette);
        // At 9.8 s the intensity is 0. The next 170 samples peak at 0.45 to 0.5 and dip near 0, a
        // second later it is 0 again, and 10 s on it pulses again.
        Assert.Equal(0f, vignette.intensity.value);
        List<float> flash = Sample(170, () => vignette.intensity.value);
        Assert.InRange(flash.Max(), 0.45f, 0.5f);
        Assert.InRange(flash.Min(), 0f, 0.1f);
        Do("wait 1");
        Assert.Equal(0f, vignette.intensity.value);
        Do("wait 10");
        Assert.True(vignette.intensity.value > 0f);
    }

    [Fact]
    public void JoyMaskAttackLogsTheSharedLineThenItsOwn()
    {
        Fight("call JoyMask Mask1.PerformAttack");
        int shared = Log.IndexOf(" Mask is attacking with damage: 50");
        // The shared line has to be in the log and come no later than the mask's own line.
        Assert.InRange(shared, 0, Log.IndexOf("Mask 1 performs its unique fireball attack!"));
    }
}
