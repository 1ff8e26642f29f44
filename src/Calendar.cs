/*
 * The calendar (GameManager.Calendar): which seasonal event runs, and the secret word. Init shows
 * the event object of the season the date falls in (Halloween from 20 October to 5 November,
 * Christmas from 20 December to 15 January) and hides the other, and lays the word out in the
 * hidden-word puzzle. The secret bats reveal the word one character at a time: GetCharacterS is the
 * next character (null once all are out), its hint tells which one of how many it is, and
 * LoadCharacter moves on to the next.
 */
using System;
using UnityEngine;

public class Calendar
{
    /// <summary>Today's date; a test may put another source here.</summary>
    public static Func<DateTime> Today = () => DateTime.Today;

    public GameObject Halloween;
    public GameObject Christmas;
    public HiddenWord HiddenWord;

    public string Word = "MYSTERY";

    /// <summary>The letters of the word found so far.</summary>
    public int lettersFound;

    public void Init()
    {
        var date = Today();
        Halloween.SetActive(date.Month == 10 && date.Day >= 20 || date.Month == 11 && date.Day <= 5);
        Christmas.SetActive(date.Month == 12 && date.Day >= 20 || date.Month == 1 && date.Day <= 15);
        HiddenWord.Init(Word);
    }

    public string GetCharacterS()
    {
        if (lettersFound >= Word.Length) return null;
        return Word[lettersFound].ToString();
    }

    public string GetCharacterSHint()
    {
        return (lettersFound + 1) + "/" + Word.Length;
    }

    public void LoadCharacter()
    {
        lettersFound++;
    }
}
