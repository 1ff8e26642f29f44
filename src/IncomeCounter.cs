/*
 * Keeps the last cap values added and reports their mean as a rolling average of income.
 */
using System.Collections.Generic;

public class IncomeCounter
{
    protected List<BigNumber> queue;
    protected int cap = 10;

    public IncomeCounter(int cap)
    {
        this.cap = cap;

        Reset();
    }

    public BigNumber Get
    {
        get
        {
            // Returns 0 when nothing has been added.
            BigNumber average = 0;

            if (queue.Count == 0)
            {
                return average;
            }

            for (int i = 0; i < queue.Count; i++)
            {
                average += queue[i];
            }

            average /= queue.Count;

            return average;
        }
    }

    public void Reset()
    {
        queue = new List<BigNumber>(cap);
    }

    /// <summary>
    /// Once the list is full, the oldest value is dropped: with cap 3, adding 1, 2, 3, 4 leaves 2,
    /// 3, 4, and Get returns 3.
    /// </summary>
    public void Add(BigNumber value)
    {
        if (queue.Count == cap)
        {
            queue.RemoveAt(0);
        }
        queue.Add(value);
    }
}
