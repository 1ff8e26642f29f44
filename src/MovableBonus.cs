/*
 * Flies a bonus between two anchors at a random speed with a bobbing visual. On reaching its
 * target it turns around from the opposite side. Give collects it, shows a message and hides the
 * object after two unpaused seconds. Movement and the hide delay use unscaled time and stop while
 * the game is paused.
 */
using System;
using System.Collections;

using UnityEngine;

public class MovableBonus : MonoBehaviour {
    public float GlobalSpeed = 1;
    public MBAnchor left;
    public MBAnchor right;
    public MBonusTrigger visual;
    public GameObject message;
    public AnimationCurve curve;
    public float minVelocity;
    public float maxVelocity;
    Vector3 target;
    public float speed;
    float vertSpeed;
    float timer;
    bool leftToRight;
    public bool activated;
    public Action OnCollect;

    private void Awake() {
    }

    /// <summary>
    /// Any pending deactivate coroutine is stopped so a fresh spawn is not hidden. The start and
    /// target points come from opposite anchors. Starting from the left mirrors the visual.
    /// </summary>
    public void Spawn(bool startFromLeft = false, float vel = 0, bool secret = false) {
        StopAllCoroutines();

        if(startFromLeft) {
            var p_spawn = left.GetRandomPosition();
            transform.position = new Vector3(p_spawn.x, p_spawn.y, transform.position.z);
            var p_target = right.GetRandomPosition();
            target = new Vector3(p_target.x, p_target.y, transform.position.z);
            visual.transform.localScale = new Vector3(-1, 1, 1);

        } else {
            var p_spawn = right.GetRandomPosition();
            transform.position = new Vector3(p_spawn.x, p_spawn.y, transform.position.z);
            var p_target = left.GetRandomPosition();
            target = new Vector3(p_target.x, p_target.y, transform.position.z);
            visual.transform.localScale = Vector3.one;
        }
        // A nonzero vel only skips the random roll, so the current speed is kept; the value of vel
        // itself is never assigned.
        if(vel == 0)
            speed = UnityEngine.Random.Range(minVelocity, maxVelocity) * GlobalSpeed;

        visual.sprite.color = secret ? Color.red : Color.white;
        vertSpeed = UnityEngine.Random.Range(0.2f, 0.4f);
        timer = 0;

        gameObject.SetActive(true);
        visual.gameObject.SetActive(true);
        message.SetActive(false);
        leftToRight = startFromLeft;

        activated = true;
    }

    public void Update() {
        if (Time.timeScale == 0 || !activated) // paused
            return;

        // Dividing by timeScale cancels game speed, so motion runs in real time.
        float dt = Time.deltaTime / Time.timeScale;
        // The bonus steps toward the target while more than one frame's travel remains. Otherwise
        // it respawns on the other side at the same speed.
        if ((target -  transform.position).sqrMagnitude > speed * speed * dt * dt) {
            var dir = (Vector2)(target - transform.position);
            dir = dir.normalized * speed * dt;
            transform.position += new Vector3(dir.x, dir.y, 0);
            // The bob height follows the curve over a cycle that repeats every whole unit of
            // timer, scaled to 0.35.
            visual.transform.localPosition = new Vector3(0, curve.Evaluate(timer % 1) * 0.35f, 0);
            timer += dt * vertSpeed;
        } else {
            Spawn(!leftToRight, speed);
        }
    }

    public void Give() {
        if (!activated)
            return;

        // The active flag is cleared first so repeated clicks collect only once.
        activated = false;
        OnCollect();
        visual.gameObject.SetActive(false);
        message.gameObject.SetActive(true);
        StartCoroutine(deactivate());
    }

    /// <summary>
    /// Waits about two seconds of unscaled time and does not count down while paused.
    /// </summary>
    IEnumerator deactivate() {
        float remaining = 2;
        while (remaining > 0) {
            if (Time.timeScale != 0) {
                remaining -= Time.deltaTime / Time.timeScale;
            }
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
