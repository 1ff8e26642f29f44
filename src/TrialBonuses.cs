/*
 * Builds the trial reward effects and keeps them in step with the completed-trial count. Init
 * creates a passive effect on Reborn.SoulPower tied to Trials.Completed. It then builds the
 * milestone list and applies or removes each milestone by comparing its requirement with that
 * count. Each milestone wraps one SimpleEffect on a value owned by the trial manager or another
 * game system, so GameManager and its Trials, Resources, Craft and MBSpawner members must exist
 * before Init runs.
 */
using System.Collections.Generic;

public class TrialBonuses {
    /// <summary>
    /// Single effect with add 0 and mult 0.05 whose parameter is the Completed counter itself, not
    /// a fixed threshold.
    /// </summary>
    public SimpleEffect Passive;
    /// <summary>
    /// Filled only by CreateAll and null until Init has run, so UpdateList must not be called
    /// before that.
    /// </summary>
    public List<TrialMilestone> MileStones;
    public void Init() {
        Passive=new SimpleEffect(Reborn.SoulPower) {
            add=0,
            mult=0.05f,
            parameter=GameManager.Instance.Trials.Completed
        };
        // Applied once here; afterwards OnChange calls Passive.Update each time Completed changes.
        Passive.Apply();
        GameManager.Instance.Trials.Completed.OnChange+=Passive.Update;
        CreateAll();
        // Runs after CreateAll so the list exists, and sets the starting state for the current
        // count.
        UpdateList();
    }
    public void UpdateList() {
        // Each milestone is checked on its own, so list order does not matter here; e.g. with 25
        // completed, the 5, 10, 15 and 20 entries are applied and every entry from 30 up is
        // removed.
        int completed=GameManager.Instance.Trials.Completed.ValueInt;
        for (int i=0; i<MileStones.Count; i++) {
            if (MileStones[i].Requirement<=completed) MileStones[i].Apply();
            else MileStones[i].Remove();
        }
    }
    /// <summary>
    /// Builds the fixed list in ascending order of requirement: steps of 5 up to 20, of 10 up to
    /// 400, of 20 up to 500, then of 50 up to 700.
    /// </summary>
    void CreateAll() {
        SimpleEffect effect;
        // The trial manager owns the rune timers, reward size, rune cap and attribute-point
        // reduction targeted below.
        TrialManager manager = GameManager.Instance.Trials;
        #region List
        // Each effect takes a value to add and a multiplier, matching its text: -3600 with 1 takes
        // one hour (3600 seconds) off a timer, while 0 with 1.20 raises a value by 20%.
        MileStones=new List<TrialMilestone>();
        // TimerWin entries at 5, 30, 70, 130, 180 and 250 each add -3600, and those at 320 and 420
        // add -7200, totalling -36000, ten hours, once 420 trials are done.
        effect=new SimpleEffect(manager.TimerWin, -3600, 1);
        MileStones.Add(new TrialMilestone(5, effect, "Decreases the time required to gain a rune after completing a trial by 1 hour."));
        // TimerFail entries add -1800 at 10 and 40, then -3600 at 80, 140, 190, 260 and 380,
        // totalling -21600, six hours, at 380.
        effect=new SimpleEffect(manager.TimerFail, -1800, 1);
        MileStones.Add(new TrialMilestone(10, effect, "Decreases the time required to gain a rune after failing  a trial by 30 min."));
        // RewardSize adds 0.1, 0.15, 0.25, 0.25, 0.25, 0.30, 0.30, 0.40 and 0.50 at 15, 50, 90,
        // 150, 200, 270, 360, 500 and 700; these adds reach 1.0 at 200 and 2.5 at 700.
        effect=new SimpleEffect(manager.RewardSize, 0.1, 1);
        MileStones.Add(new TrialMilestone(15, effect, "Increases the reward for completing a trial by 10% (additive)."));
        // MaxProgress belongs to Resources, not the trial manager; its adds at 20, 60, 120, 170,
        // 230, 290, 340, 440 and 600 (100 four times, then 200, 250, 300, 350, 500) total 2000.
        effect=new SimpleEffect(GameManager.Instance.Resources.MaxProgress, 100, 1);
        MileStones.Add(new TrialMilestone(20, effect, "Increases maximum resources in jars by 100."));
        effect=new SimpleEffect(manager.TimerWin, -3600, 1);
        MileStones.Add(new TrialMilestone(30, effect, "Decreases the time required to gain a rune after completing a trial by 1 hour."));
        effect=new SimpleEffect(manager.TimerFail, -1800, 1);
        MileStones.Add(new TrialMilestone(40, effect, "Decreases the time required to gain a rune after failing  a trial by 30 min."));
        effect=new SimpleEffect(manager.RewardSize, 0.15, 1);
        MileStones.Add(new TrialMilestone(50, effect, "Increases the reward for completing a trial by 15% (additive)."));
        effect=new SimpleEffect(GameManager.Instance.Resources.MaxProgress, 100, 1);
        MileStones.Add(new TrialMilestone(60, effect, "Increases maximum resources in jars by 100."));
        effect=new SimpleEffect(manager.TimerWin, -3600, 1);
        MileStones.Add(new TrialMilestone(70, effect, "Decreases the time required to gain a rune after completing a trial by 1 hour."));
        effect=new SimpleEffect(manager.TimerFail, -3600, 1);
        MileStones.Add(new TrialMilestone(80, effect, "Decreases the time required to gain a rune after failing  a trial by 1 hour."));
        effect=new SimpleEffect(manager.RewardSize, 0.25, 1);
        MileStones.Add(new TrialMilestone(90, effect, "Increases the reward for completing a trial by 25% (additive)."));
        // maxRunes gets 5 here and 5 more at 220, 10 in all.
        effect=new SimpleEffect(manager.maxRunes, 5, 1);
        MileStones.Add(new TrialMilestone(100, effect, "Increases the soft cap of Trial Runes by 5."));
        // The dust resource is looked up by name for each dust entry, and each of the five entries
        // (110, 160, 240, 330, 550) gets its own effect with a multiplier of 1.20 or 1.25 and no
        // add.
        effect=new SimpleEffect(GameContext.GetResource("Dust.EnchantingBonus"), 0, 1.20f);
        MileStones.Add(new TrialMilestone(110, effect, "Increases passive generation of enchanting dust by 20%."));
        effect=new SimpleEffect(GameManager.Instance.Resources.MaxProgress, 100, 1);
        MileStones.Add(new TrialMilestone(120, effect, "Increases maximum resources in jars by 100."));
        effect=new SimpleEffect(manager.TimerWin, -3600, 1);
        MileStones.Add(new TrialMilestone(130, effect, "Decreases the time required to gain a rune after completing a trial by 1 hour."));
        effect=new SimpleEffect(manager.TimerFail, -3600, 1);
        MileStones.Add(new TrialMilestone(140, effect, "Decreases the time required to gain a rune after failing  a trial by 1 hour."));
        effect=new SimpleEffect(manager.RewardSize, 0.25, 1);
        MileStones.Add(new TrialMilestone(150, effect, "Increases the reward for completing a trial by 25% (additive)."));
        effect=new SimpleEffect(GameContext.GetResource("Dust.EnchantingBonus"), 0, 1.25f);
        MileStones.Add(new TrialMilestone(160, effect, "Increases passive generation of enchanting dust by 25%."));
        effect=new SimpleEffect(GameManager.Instance.Resources.MaxProgress, 100, 1);
        MileStones.Add(new TrialMilestone(170, effect, "Increases maximum resources in jars by 100."));
        effect=new SimpleEffect(manager.TimerWin, -3600, 1);
        MileStones.Add(new TrialMilestone(180, effect, "Decreases the time required to gain a rune after completing a trial by 1 hour."));
        effect=new SimpleEffect(manager.TimerFail, -3600, 1);
        MileStones.Add(new TrialMilestone(190, effect, "Decreases the time required to gain a rune after failing  a trial by 1 hour."));
        effect=new SimpleEffect(manager.RewardSize, 0.25, 1);
        MileStones.Add(new TrialMilestone(200, effect, "Increases the reward for completing a trial by 25% (additive)."));
        // apTimeReduction adds 1 here, 2 at 310 and 2 at 390, 5 in all, matching the percentages
        // in the text.
        effect=new SimpleEffect(manager.apTimeReduction, 1, 1);
        MileStones.Add(new TrialMilestone(210, effect, "Completing a trial now reduces the time to next attribute point by 1% (additive)."));
        effect=new SimpleEffect(manager.maxRunes, 5, 1);
        MileStones.Add(new TrialMilestone(220, effect, "Increases the soft cap of Trial Runes by 5."));
        effect=new SimpleEffect(GameManager.Instance.Resources.MaxProgress, 200, 1);
        MileStones.Add(new TrialMilestone(230, effect, "Increases maximum resources in jars by 200."));
        effect=new SimpleEffect(GameContext.GetResource("Dust.EnchantingBonus"), 0, 1.20f);
        MileStones.Add(new TrialMilestone(240, effect, "Increases passive generation of enchanting dust by 20%."));
        effect=new SimpleEffect(manager.TimerWin, -3600, 1);
        MileStones.Add(new TrialMilestone(250, effect, "Decreases the time required to gain a rune after completing a trial by 1 hour."));
        effect=new SimpleEffect(manager.TimerFail, -3600, 1);
        MileStones.Add(new TrialMilestone(260, effect, "Decreases the time required to gain a rune after failing  a trial by 1 hour."));
        effect=new SimpleEffect(manager.RewardSize, 0.30, 1);
        MileStones.Add(new TrialMilestone(270, effect, "Increases the reward for completing a trial by 30% (additive)."));
        // SpawnRate on MBSpawner uses only the multiplier: 1.15 here, then 1.2 at 370 and 1.25 at
        // 460 and 650, each as a separate effect.
        effect=new SimpleEffect(GameManager.Instance.MBSpawner.SpawnRate, 0, 1.15);
        MileStones.Add(new TrialMilestone(280, effect, "Increases bats spawn rate by 15%"));
        effect=new SimpleEffect(GameManager.Instance.Resources.MaxProgress, 250, 1);
        MileStones.Add(new TrialMilestone(290, effect, "Increases maximum resources in jars by 250."));
        // additionalEDust sits on the crafting window's gambling part; its adds of 10, 10, 15 and
        // 15 at 300, 350, 400 and 480 total 50 per experiment.
        effect=new SimpleEffect(GameManager.Instance.Craft.window.gambling.additionalEDust, 10, 1);
        MileStones.Add(new TrialMilestone(300, effect, "Each experiment always additionally grants 10 (additive) enchanting dust."));
        effect=new SimpleEffect(manager.apTimeReduction, 2, 1);
        MileStones.Add(new TrialMilestone(310, effect, "Completing a trial now reduces the time to next attribute point by 2% (additive)."));
        effect=new SimpleEffect(manager.TimerWin, -7200, 1);
        MileStones.Add(new TrialMilestone(320, effect, "Decreases the time required to gain a rune after completing a trial by 2 hour."));
        effect=new SimpleEffect(GameContext.GetResource("Dust.EnchantingBonus"), 0, 1.20f);
        MileStones.Add(new TrialMilestone(330, effect, "Increases passive generation of enchanting dust by 20%."));
        effect=new SimpleEffect(GameManager.Instance.Resources.MaxProgress, 300, 1);
        MileStones.Add(new TrialMilestone(340, effect, "Increases maximum resources in jars by 300."));
        effect=new SimpleEffect(GameManager.Instance.Craft.window.gambling.additionalEDust, 10, 1);
        MileStones.Add(new TrialMilestone(350, effect, "Each experiment always additionally grants 10 (additive) enchanting dust."));
        effect=new SimpleEffect(manager.RewardSize, 0.30, 1);
        MileStones.Add(new TrialMilestone(360, effect, "Increases the reward for completing a trial by 30% (additive)."));
        effect=new SimpleEffect(GameManager.Instance.MBSpawner.SpawnRate, 0, 1.2);
        MileStones.Add(new TrialMilestone(370, effect, "Increases bats spawn rate by 20%"));
        effect=new SimpleEffect(manager.TimerFail, -3600, 1);
        MileStones.Add(new TrialMilestone(380, effect, "Decreases the time required to gain a rune after failing  a trial by 1 hour."));
        effect=new SimpleEffect(manager.apTimeReduction, 2, 1);
        MileStones.Add(new TrialMilestone(390, effect, "Completing a trial now reduces the time to next attribute point by 2% (additive)."));
        effect=new SimpleEffect(GameManager.Instance.Craft.window.gambling.additionalEDust, 15, 1);
        MileStones.Add(new TrialMilestone(400, effect, "Each experiment always additionally grants 15 (additive) enchanting dust."));
        effect=new SimpleEffect(manager.TimerWin, -7200, 1);
        MileStones.Add(new TrialMilestone(420, effect, "Decreases the time required to gain a rune after completing a trial by 2 hour."));
        effect=new SimpleEffect(GameManager.Instance.Resources.MaxProgress, 350, 1);
        MileStones.Add(new TrialMilestone(440, effect, "Increases maximum resources in jars by 350."));
        effect=new SimpleEffect(GameManager.Instance.MBSpawner.SpawnRate, 0, 1.25f);
        MileStones.Add(new TrialMilestone(460, effect, "Increases bats spawn rate by 25%"));
        effect=new SimpleEffect(GameManager.Instance.Craft.window.gambling.additionalEDust, 15, 1);
        MileStones.Add(new TrialMilestone(480, effect, "Each experiment always additionally grants 15 (additive) enchanting dust."));
        effect=new SimpleEffect(manager.RewardSize, 0.40, 1);
        MileStones.Add(new TrialMilestone(500, effect, "Increases the reward for completing a trial by 40% (additive)."));
        effect=new SimpleEffect(GameContext.GetResource("Dust.EnchantingBonus"), 0, 1.20f);
        MileStones.Add(new TrialMilestone(550, effect, "Increases passive generation of enchanting dust by 20%."));
        effect=new SimpleEffect(GameManager.Instance.Resources.MaxProgress, 500, 1);
        MileStones.Add(new TrialMilestone(600, effect, "Increases maximum resources in jars by 500."));
        effect=new SimpleEffect(GameManager.Instance.MBSpawner.SpawnRate, 0, 1.25f);
        MileStones.Add(new TrialMilestone(650, effect, "Increases bats spawn rate by 25%"));
        effect=new SimpleEffect(manager.RewardSize, 0.50, 1);
        // The highest requirement; past 700 completed trials, UpdateList has nothing further to
        // apply.
        MileStones.Add(new TrialMilestone(700, effect, "Increases the reward for completing a trial by 50% (additive)."));
        #endregion
    }
}
