/*
 * Holds one trigger's pool of lines and, after a chance roll, returns one picked at random, or
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroQuotes
{
    List<string> quotes;
    
    
    public HeroQuotes() {
        quotes = new List<string>();
    }

    public void Add(string s) {
        quotes.Add(s);
    }

    //При chance == 1 гарантированно возвращает строчку
    public string GetRandom(float chance) {
        string result = null;
        // A chance of exactly 1 skips the roll; otherwise, with chance 0.25, a roll of 0.2 passes
        // and 0.3 returns null.
        var roll = (chance == 1) ? 1f : Random.Range(0f, 1f);
        if (roll <= chance) {
            // Integer Random.Range excludes its upper bound, so indexes 0 to Count-1 are all
            // possible; the pool must not be empty.
            result = quotes[Random.Range(0, quotes.Count)];
        }       
        return result;
    }
}
