/*
 * Scatters the characters of a word over a pool of HiddenLetter cells. It clears the previous word
 * first, then picks cells through RandomSeed.GetConst, seeded from the word itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class HiddenWord : MonoBehaviour {

    public List<HiddenLetter> letters;

    public void Init(string word)
    {
        // Sum of character codes; for example, "AB" gives 65 + 66 = 131. Anagrams share the same
        // sum.
        int hash = 0;
        for (int i = 0; i < word.Length; i++)
            hash += word[i];

        int shift = 0;
        HiddenLetter letter;
        for (int i = 0; i < letters.Count; i++)
        {
            if (letters[i].IsBusy())
                letters[i].Clear();
        }

        for (int i = 0; i < word.Length; i++)
        {
            // shift keeps growing across all characters, so every draw uses a new seed. The loop
            // ends only on a free cell, so the word must not be longer than letters.
            do
            {
                letter = letters[RandomSeed.GetConst(hash + shift, 0, letters.Count)];
                shift++;

            } while (letter.IsBusy());

            letter.SetLetter(word[i]);
        }
    }
}
