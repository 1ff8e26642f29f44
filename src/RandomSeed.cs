/*
 * Draws repeatable per-player values by seeding Unity's shared generator. It then restores the
 * previous state, so other random calls carry on unaffected.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public static class RandomSeed {
    public static float Get(int seed, float low, float high) {
        Random.State oldState = Random.state;
        // Seeds wrap at 1000, so seeds that differ by 1000 give the same value; GetConst uses
        // neither the player id nor the modulo.
        Random.InitState((GameManager.Instance.UserID + seed) % 1000);
        float result = Random.Range(low, high);
        Random.state = oldState;
        return result;
    }

    public static int Get(int seed, int low, int high) {
        Random.State oldState = Random.state;
        Random.InitState((GameManager.Instance.UserID + seed) % 1000);
        int result = Random.Range(low, high);
        Random.state = oldState;
        return result;
    }

    public static int GetConst(int seed, int low, int high) {
        Random.State oldState = Random.state;
        Random.InitState(seed);
        int result = Random.Range(low, high);
        Random.state = oldState;
        return result;
    }
}
