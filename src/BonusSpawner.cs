/*
 * Spawns clickable bonus objects on a timer and pays out when they are collected. Init parks the
 * bonus's objects on the spawn points. Update builds the timer until it hits a randomly scattered
 * target, then enables one random free object. AddItems turns collected objects into a value and
 * reports it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class BonusSpawner : MonoBehaviour
{
    public AudioSource CollectSound;
    public Action OnSpawnBonus, OnCollect;
    public BonusBehavior bonus;
    public List<BonusClickable> Clickables;
    public List<Transform> SpawnPoints;
    private double current_time_to_spawn;
    private double timer;

    public Action OnChangeActive;
    /// <summary>
    /// Earlier clickables are disabled and hidden before being replaced. SpawnPoints needs at least
    /// as many entries as bonus.Objects, since object i is parented to SpawnPoints[i] and reset to
    /// local origin at unit scale.
    /// </summary>
    public void Init(BonusBehavior bonus)
    {

        if (Clickables != null && Clickables.Count > 0)
        {
            for (int j = 0; j < Clickables.Count; j++)
            {
                Clickables[j].Disable(true);
                Clickables[j].gameObject.SetActive(false);
            }
        }

        DisableAll();

        this.bonus = bonus;
        Clickables = this.bonus.Objects;
        for (int i = 0; i < Clickables.Count; i++)
        {
            Clickables[i].Disable(true);
            Clickables[i].transform.SetParent(SpawnPoints[i]);
            Clickables[i].transform.localPosition = Vector3.zero;
            Clickables[i].transform.localScale = Vector3.one;
            Clickables[i].gameObject.SetActive(true);
        }

        InitSpawn();
    }

    public void Restart()
    {
        DisableAll();
    }

    public void DisableAll()
    {
        for (int i = 0; i < Clickables.Count; i++)
            if (Clickables[i].isSpawned)
            {
                Clickables[i].Disable(true);
            }
    }

    private void Update()
    {
        // The timer grows by scaled frame time times SpawnSpeed and SpawnRate. Once it reaches the
        // target, a spawn happens and a new target is rolled.
        if (timer >= current_time_to_spawn)
        {
            GenerateBonus();
            timer = 0;
        }
        else
            timer += Time.deltaTime * bonus.SpawnSpeed.ValueFloat * bonus.SpawnRate;
    }

    private void InitSpawn()
    {
        float minimumDelay = bonus.GetInterval();
        float scatter = bonus.GetScatter();

        // The target is uniform in [interval − scatter, interval + scatter]. For example, interval
        // 10 and scatter 2 give a value between 8 and 12.
        current_time_to_spawn = minimumDelay - scatter + UnityEngine.Random.Range(0f, 1f) * 2f * scatter;
    }

    public void SpawnBonus()
    {
        // If every clickable is already spawned, nothing is enabled and OnSpawnBonus is not
        // raised.
        List<BonusClickable> free = Clickables.FindAll(x => !x.isSpawned);
        if (free != null && free.Count > 0)
        {
            free[UnityEngine.Random.Range(0, free.Count)].Enable(bonus.GetLifeTime());
            if (OnSpawnBonus != null)
                OnSpawnBonus();
        }
    }
    private void GenerateBonus()
    {
        SpawnBonus();
        InitSpawn();
    }

    public BigNumber AddItems(int count = 1)
    {
        // The value is GetBonusValue multiplied by count. It goes to the bonus, the collect
        // callback and both collect statistics.
        BigNumber itemValue = bonus.GetBonusValue() * count;

        bonus.OnCollect(itemValue, count);
        if (OnCollect != null)
            OnCollect();
        Statistic.ClickableCollect.Change(count);
        Statistic.Change(Statistic.ClickableCollectTotal, count);

        return itemValue;
    }

    public void DecreaseTimeToSpawn()
    {
        // The setting is added to the current target, not subtracted.
        if (bonus.DecreaseSpawnOnCollect.ValueInt != 0)
            current_time_to_spawn += bonus.DecreaseSpawnOnCollect.ValueInt;
    }
}
