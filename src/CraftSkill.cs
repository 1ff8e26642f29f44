/*
 * Tracks crafting experience on a geometric curve where each level needs gr times the previous,
 * starting from baseExp.
 */
using UnityEngine;

public class CraftSkill {
    public BigNumber totalExp;
    public BigNumber exp;
    public BigNumber exp2lvl;
    public int level;
    public float bonus;

    public CraftSkill() {
        level = 0;
        totalExp = exp = exp2lvl = 0;
    }

    public void Recalculate(int baseExp, float gr) {
        // Inverts the geometric sum baseExp*(1-gr^n)/(1-gr) and truncates; e.g. baseExp 100, gr 2,
        // totalExp 350 gives level 2, exp2lvl 400, exp 50.
        int lvl = (int) ((1 - totalExp * (1-gr) / baseExp).Log_a(gr));
        level = lvl;
        exp2lvl = baseExp * Mathf.Pow(gr, lvl);
        exp = totalExp - baseExp * (1-Mathf.Pow(gr, lvl)) / (1-gr);
    }
}
