/*
 * Builds a five-step spell sequence seeded by the player's ID, then counts matching casts while
 * the alchemist is idle; a wrong spell resets the count, and the fifth match sets the challenge
 * target to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SecretRecipe : MonoBehaviour
{
    [SerializeField] AudioSource source = null;
    [SerializeField] GameObject ve = null;
    AlchemistOrb orb;
    [SerializeField] List<int> recipe;
    int length = 0;

    void Start()
    {
        orb = GameManager.Instance.Orb.Custom.transform.GetComponent<AlchemistOrb>();
        recipe = new List<int>();
        // Saves the global random state and restores it afterwards, so seeding with the user ID
        // does not change other random rolls.
        Random.State cache = Random.state;
        Random.InitState(GameManager.Instance.UserID);
        string check = string.Empty;
        for (int i = 0; i < 5; i++)
        {
            recipe.Add(Random.Range(0, 3));
            check += recipe[i].ToString();
        }
        Random.state = cache;
        // A sequence equal to one of the orb's recipe strings gets its last step shifted, for
        // example 2 becomes 0, so it always differs from them.
        if (check == orb.ReceptPet || check == orb.ReceptInca || check == orb.ReceptSum)
        {
            recipe[4] = (recipe[4] + 1) % 3;
        }
        GameManager.Instance.Scrolls.OnCast += onCast;
    }
    private void OnDestroy()
    {
        GameManager.Instance.Scrolls.OnCast -= onCast;
    }
    void onCast(Spell spell)
    {
        if (orb.alchemist.active != Alchemist.Effect.None) return;
        if (length >= recipe.Count) return;
        int type = (int)spell.Type;
        if (type == recipe[length])
        {
            length += 1;
            source.Play();
            // Restarting the timer keeps the effect visible for one second after the latest match.
            StopAllCoroutines();
            ve.SetActive(true);
            StartCoroutine(wait(1f, offEffect));
            if (length == 5)
            {
                GameManager.Instance.ChallengeManager.Target.SetValue(1d);
            }
        }
        else
        {
            length = 0;
        }
    }
    void onClear()
    {
        length = 0;
    }

    void offEffect()
    {
        ve.gameObject.SetActive(false);
    }

    IEnumerator wait(float seconds, System.Action action)
    {
        yield return new WaitForSeconds(seconds);
        action.Invoke();

    }
}
