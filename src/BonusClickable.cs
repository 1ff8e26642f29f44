/*
 * A void entity: enabled for its lifetime; a click while it is spawned collects it through the
 * BonusSpawner. Each spawn and disappearance raises the spawner's OnChangeActive.
 */
using UnityEngine;

public class BonusClickable : MonoBehaviour
{
    public bool isSpawned;

    private float lifetime;

    public void Enable(float lifetime)
    {
        this.lifetime = lifetime;
        isSpawned = true;
        changeActive();
    }

    /// <summary>Takes the entity away, quietly or else with the collect sound.</summary>
    public void Disable(bool quiet)
    {
        isSpawned = false;
        if (!quiet && Settings.SoundOn) GameManager.Instance.BonusSpawner.CollectSound.Play();
        changeActive();
    }

    private void Update()
    {
        if (!isSpawned) return;
        lifetime -= Time.deltaTime;
        if (lifetime <= 0) Disable(true);
    }

    private void OnMouseDown()
    {
        if (!isSpawned) return;
        Disable(false);
        GameManager.Instance.BonusSpawner.AddItems(1);
        GameManager.Instance.BonusSpawner.DecreaseTimeToSpawn();
    }

    private void changeActive()
    {
        var spawner = GameManager.Instance.BonusSpawner;
        if (spawner.OnChangeActive != null) spawner.OnChangeActive();
    }
}
