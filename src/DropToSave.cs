/*
 * Save record holding a timer value and a flat list of integer counters.
 */
using System.Collections.Generic;

public class DropToSave {
    public float time;
    public List<int> param;
}
