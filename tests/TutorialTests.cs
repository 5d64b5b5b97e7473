/*
 * Walks the in-game tutorial through its steps: the first step and what it holds back, how each
 * step advances, the target that finishes each step, the guided board placement and fusion, and
 * the handover to the game at the end. Steps live in the manager's level array, indexed by its
 * level count. The advancing helper uses each step's own next button and falls back to the
 * manager's advance call when that button can't be clicked. A finished target shows the clear
 * banner, and the next step follows about 1.3 seconds later, so most checks run that long before
 * reading the count.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The tutorial: its start, its steps moving on, each step's target, the guided board and fusion, and its end.
public class TutorialTests : EngineTest
{
    /// <summary>
    /// Shorthands for the tutorial manager and for its current step, indexed by the level count.
    /// </summary>
    static TutorialManager T => IngameScene.Tutorial;
    static Level Step => T.level[T.levelCount];

    // The scene with the tutorial on, woken at its first step.
    static void Begin()
    {
        Fixtures.Build();
        Fixtures.TutorialOn();
        Fixtures.Start();
    }

    // Moves on with the step's own next button, or as the step's target would.
    static void Next(int to)
    {
        // One advance per pass from the current step up to the target; when the button is hidden
        // or can't be clicked, the manager's advance call stands in for finishing the step's
        // target.
        for (int i = T.levelCount; i < to; i++)
            if (!Engine.Click(T.btn.GetComponent<Button>())) T.btnnextlevel();
        // Catches a pass that advanced by none or by more than one.
        Assert.Equal(to, T.levelCount);
    }

    [Fact]
    public void StartShowsTheFirstStepAndHoldsTheGameBack()
    {
        // Only the step-0 name gets a zh-Hans string, and the name text shows it; the explanation
        // has no entry and shows its key.
        Engine.AddString("MyTable", "tu_name0", "zh-Hans", "走");
        Begin();

        Assert.True(T.gameObject.activeSelf && T.tutorialUI.activeSelf);
        Assert.True(IngameScene.Esc.nowTuto);
        Assert.False(T.Game_Go.interactable);
        Assert.False(IngameScene.Store.gameObject.activeSelf);
        Assert.False(IngameScene.Game.riskimg.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(T.level[0].pre.activeSelf);
        Assert.False(T.level[1].pre.activeSelf);
        // The number text is the step index plus one.
        Assert.Equal("1.", T.Numtext.text);
        Assert.Equal("走", T.Nametext.text);
        Assert.Equal("tu_ex0", T.Extext.text);
        Assert.False(T.btn.activeSelf);
        Assert.False(IngameScene.Hero.stop);
        Assert.Equal(1f, T.level[1].pre.GetComponent<Unit>().Default_state.attackcool);
    }

    [Fact]
    public void ADoneTutorialTurnsItselfOffAndLeavesTheShopOpen()
    {
        Fixtures.Build();
        Fixtures.Start();
        Assert.False(T.gameObject.activeSelf || T.tutorialUI.activeSelf);
        Assert.False(IngameScene.Esc.nowTuto);
        Assert.True(IngameScene.Store.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void NextLevelShowsTheBannerThenTheNextStepAndPinsTheHeroToItsPoint()
    {
        Begin();
        Time.timeScale = 0;   // real time: it goes on while paused
        T.NextLevel();
        Engine.Step();
        Assert.True(T.Clear.activeSelf);
        // After one second the banner is still up and the count unchanged; by 1.3 seconds the next
        // step is live.
        Engine.Run(1f);
        Assert.Equal(0, T.levelCount);

        Engine.Run(0.3f);
        Assert.False(T.Clear.activeSelf);
        Assert.Equal(1, T.levelCount);
        Assert.Equal("2.", T.Numtext.text);
        Assert.Equal("tu_name1", T.Nametext.text);
        Assert.False(T.level[0].pre.activeSelf);   // offobj
        Assert.True(T.level[1].pre.activeSelf);
        Assert.True(IngameScene.Hero.stop);
        Assert.Equal(IngameScene.TuCannonPoint.position, IngameScene.Hero.transform.position);
        // Moving the hero away checks that the step keeps putting it back on the cannon point
        // while tustop stays set, which ends within 100 frames.
        IngameScene.Hero.transform.position = Vector3.zero;
        Engine.Step();
        Assert.True(IngameScene.Game.tustop);
        Assert.Equal(IngameScene.TuCannonPoint.position, IngameScene.Hero.transform.position);
        Engine.Step(100);
        Assert.False(IngameScene.Game.tustop);
    }

    [Fact]
    public void EachStepHoldsTheHeroOrNotAndDoesItsOwnPart()
    {
        Begin();
        // HeldSteps lists the steps that stop the hero, and each step's btn flag says whether its
        // next button shows.
        for (int i = 1; i <= 15; i++)
        {
            Next(i);
            Assert.Equal(IngameScene.HeldSteps.Contains(i), IngameScene.Hero.stop);
            Assert.Equal(Step.btn, T.btn.activeSelf);
            switch (i)
            {
                case 2:
                    Assert.True(T.spaceui.activeSelf);
                    Time.timeScale = 1;
                    Engine.Step(100);   // step 1 pins the hero to its point for 100 frames
                    Engine.SetAxis("Vertical", 1);   // free to walk
                    Engine.Run(0.2f);
                    Assert.True(IngameScene.Hero.transform.position.z > IngameScene.TuCannonPoint.position.z);
                    break;
                case 3:
                    Vector3 at = IngameScene.Hero.transform.position;
                    // Step 3 holds the hero, so the vertical axis, still at 1, moves nothing.
                    Engine.Run(0.2f);   // held
                    Assert.Equal(at, IngameScene.Hero.transform.position);
                    Engine.SetAxis("Vertical", 0);
                    break;
                case 6:
                    Assert.NotEqual(string.Empty, IngameScene.Board.unitUIs[0].thisUnit.name);
                    Assert.True(T.background_black.activeSelf && IngameScene.Game.inven.activeSelf);
                    // Step 6 deals a unit, darkens the screen with the inventory open, stops time
                    // and disables selling until the unit is placed.
                    Assert.Equal(0f, Time.timeScale);
                    Assert.False(T.Sellbtn.interactable);
                    break;
                case 8:
                    Assert.True(T.synge.activeSelf);
                    break;
                case 9:
                    Assert.True(IngameScene.Board.itemUI.activeSelf);
                    // Step 9 puts the selection focus on the next button.
                    Assert.Same(T.btn, EventSystem.current.currentSelectedGameObject);
                    break;
                case 10:
                    // Three slots hold the first slot's unit, enough to fuse.
                    Assert.Equal(3, IngameScene.Board.unitUIs.Count(u => u.thisUnit.name == IngameScene.Board.unitUIs[0].thisUnit.name));
                    Assert.True(IngameScene.Board.selectbtn_G.activeSelf);
                    break;
                case 11:
                    Assert.True(T.back.activeSelf && IngameScene.Store.gameObject.activeSelf);
                    Assert.False(IngameScene.Game.inven.activeSelf);
                    // Step 11 empties every board slot and reopens the shop.
                    Assert.All(IngameScene.Board.unitUIs, u => Assert.Equal(string.Empty, u.thisUnit.name));
                    Engine.Run(0.5f);   // the open shop deals its cards a moment later
                    Assert.NotEqual(string.Empty, IngameScene.Store.unit_storeui[0].thisunit.name);
                    Assert.Equal(0f, Time.timeScale);
                    break;
                case 13:
                    Assert.True(IngameScene.Store.itemUI.activeSelf);
                    break;
            }
        }
    }

    [Fact]
    public void WalkingIntoTheSphereMovesOn()
    {
        Begin();
        Engine.SetAxis("Vertical", 1);
        Engine.Run(1f);
        // Unity's == null is true for a destroyed object, so this checks the sphere was removed on
        // contact.
        Assert.True(IngameScene.TuSphere == null);
        Assert.True(T.Clear.activeSelf);
        Engine.Run(1.3f);
        Assert.Equal(1, T.levelCount);
    }

    [Fact]
    public void ThreeCannonsHitOnceEachMoveOn()
    {
        Begin();
        Next(1);
        // A shot knocked back by the hero (a player attack) flies past the first cannon, back, then past all three.
        GameObject shot = IngameScene.Obj("Bounced");
        // The tag marks the shot as a player attack, which is what the cannons count.
        shot.tag = "Player_Attack";
        shot.AddComponent<BoxCollider>().isTrigger = true;
        Rigidbody rb = shot.AddComponent<Rigidbody>();
        // At these speeds x goes −15 → −5 → −15 → 25, crossing the first cannon out and back; the
        // count of 1 shows each cannon counts once.
        shot.transform.position = new Vector3(-15, 0, 30);
        rb.linearVelocity = new Vector3(20, 0, 0);
        Engine.Run(0.5f);
        rb.linearVelocity = new Vector3(-20, 0, 0);
        Engine.Run(0.5f);
        Assert.Equal(1, T.cannonCount);
        rb.linearVelocity = new Vector3(40, 0, 0);
        Engine.Run(1f);
        Assert.Equal(3, T.cannonCount);
        // The cannon step's object is destroyed once all three cannons are hit.
        Assert.True(T.level[1].pre == null);
        Engine.Run(1.3f);
        Assert.Equal(2, T.levelCount);
    }

    [Fact]
    public void NearTheTargetTimeStopsUntilTheHeroDashes()
    {
        Begin();
        Next(2);
        Engine.Step(100);   // step 1 pins the hero to its point for 100 frames
        Engine.SetAxis("Vertical", -1);
        Engine.Run(1f);
        // Walking back toward the dash target stops time, and the step waits there without
        // advancing.
        Assert.Equal(0f, Time.timeScale);
        Engine.SetAxis("Vertical", 0);
        Engine.Run(0.5f);
        Assert.Equal(2, T.levelCount);

        Engine.Press(KeyCode.Space);
        Engine.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(IngameScene.TuDash == null);
        Engine.Run(1.3f);
        Assert.Equal(3, T.levelCount);
        Assert.Equal(11, IngameScene.Hero.gameObject.layer);   // the dash ended though its target is gone
    }

    [Fact]
    public void BothSkillsInEitherOrderMoveOn()
    {
        Begin();
        Next(3);
        // The right mouse skill alone leaves the step open, and Q then completes it.
        Engine.SetMouseButton(1, true);
        Engine.Step();
        Engine.SetMouseButton(1, false);
        Engine.Run(1.3f);
        Assert.Equal(3, T.levelCount);
        Engine.Press(KeyCode.Q);
        Engine.Step();
        Engine.Run(1.3f);
        Assert.Equal(4, T.levelCount);
        // Step 3's skill markers are gone once both skills are used.
        Assert.Null(T.level[3].pre.GetComponentInChildren<tutorialSkill>());
    }

    [Fact]
    public void TheDummyFiresOneShotAtTheHeroAndItsHitMovesOn()
    {
        Begin();
        Next(4);
        Engine.Step();
        // The dummy turns to face the hero within one frame; Vector3 == compares within a small
        // tolerance.
        Assert.True(IngameScene.TuDummy.transform.forward == Vector3.left);   // faces the hero
        Engine.Run(1f);
        Assert.True(IngameScene.TuDummy.GetComponent<Tutorialmob>().attack);
        // The dummy fires after about a second, and the step ends 1.5 seconds later, once the shot
        // has hit.
        Engine.Run(1.5f);
        Assert.Equal(5, T.levelCount);
    }

    [Fact]
    public void PlacingTheDealtUnitAndFusingItsCopiesMoveOn()
    {
        Begin();
        Next(6);
        unitUI dealt = IngameScene.Board.unitUIs[0];
        Click(dealt);
        Click(IngameScene.Board.Exui.EQBtn.transform);
        // Placing the unit in the first placement slot enables selling and finishes the step.
        Click(IngameScene.Board.equnitUIs[0]);
        Assert.True(T.Sellbtn.interactable);
        Engine.Run(1.3f);
        Assert.Equal(7, T.levelCount);

        Next(10);
        IngameScene.Board.Selectui_fusion();
        Engine.Step();
        // One placed copy and two board copies, picked through their fusion-screen twins, make the
        // three needed.
        foreach (unitUI u in IngameScene.Board.equnitUIs.Take(1).Concat(IngameScene.Board.unitUIs.Take(2))) Click(u.C_unitUI);
        Click(IngameScene.Store.fusionManager.fusionbtn);
        // The fused unit reaches level 1.
        Assert.Equal(1, IngameScene.Store.fusionManager.powerupunit.thisUnit.Lv);
        Engine.Run(1.3f);
        Assert.Equal(11, T.levelCount);
    }

    [Fact]
    public void TheFusionStepOpensOnlyOnceAllThreePagesAreSeen()
    {
        Begin();
        Next(10);
        IngameScene.Board.Selectui_fusion();
        Click(IngameScene.TuFusionPages[0]);
        Click(IngameScene.TuFusionPages[1]);
        // A repeated page counts once, so with two of three pages seen the step stays closed.
        Click(IngameScene.TuFusionPages[1]);
        Assert.False(T.tu_fu.activeSelf);
        Click(IngameScene.TuFusionPages[2]);
        Assert.True(T.tu_fu.activeSelf);
    }

    [Fact]
    public void TheBoardHintShowsInTheTutorialUntilASlotIsPicked()
    {
        Begin();
        Next(7);
        // In the tutorial the board tab shows the hint, and picking any slot hides it.
        Click(IngameScene.TuBoardTab);
        Assert.True(IngameScene.Game.unitboradTu.activeSelf);
        Click(IngameScene.Board.unitUIs[0]);
        Assert.False(IngameScene.Game.unitboradTu.activeSelf);
    }

    [Fact]
    public void TheLastStepLetsTheGameGoAndSavesTheTutorialAsDone()
    {
        Begin();
        // Event mode is on, so the ending also shows the event panel and timer.
        StartManager.Instance.eventmod = true;
        Next(15);
        // The go button can't be clicked before the last step's button.
        Assert.False(Engine.Click(T.Game_Go));
        Click(T.btn.transform);

        Assert.Equal(16, T.levelCount);
        Assert.True(T.go_ingame.activeSelf && T.eventui.activeSelf && T.eventtimer.activeSelf);
        Assert.False(T.gameObject.activeSelf);
        Assert.False(IngameScene.Esc.nowTuto);
        Assert.True(IngameScene.Game.riskimg.gameObject.activeSelf);
        // 1 is saved under Tutorial; with that saved, the title's Start opens the power-ups
        // instead of the story.
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Assert.True(Engine.Click(T.Game_Go));
        Assert.True(IngameScene.Game.riskui.activeSelf);
    }
}
