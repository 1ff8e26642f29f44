/*
 * Switches the hero between three stances by the 8, 9 and 0 keys or by direct calls. Each switch
 * invokes Apply with the stance effect, shows only the matching image, plays the matching clip
 * when sound is on, and records the stance. Images and clips share the indexes 0 Meditation, 1
 * Defence, 2 Attack.
 */
using UnityEngine;
using UnityEngine.UI;

public class IronStance : MonoBehaviour
{
    public Ironsoul.Effect activeStance { get; private set; }
    [SerializeField] public Image[] active;
    [SerializeField] public AudioClip[] clips;
    [SerializeField] AudioSource source;

    public int stanceCount = 0;

    /// <summary>
    /// A handler must be attached before any stance call, because invoking a null delegate throws.
    /// </summary>
    public System.Action<Ironsoul.Effect> Apply;

    public void Init() {
        // Needs at least three images; it shows the Meditation image without calling Apply or
        // setting activeStance.
        active[0].enabled = true;
        active[1].enabled = false;
        active[2].enabled = false;
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Alpha8)) {
            Meditation();
        }
        if (Input.GetKeyDown(KeyCode.Alpha9)) {
            Defence();
        }
        if (Input.GetKeyDown(KeyCode.Alpha0)) {
            Attack();
        }
    }

    public void Meditation() {
        Apply(Ironsoul.Effect.Meditation);
        SwitchImage(0);
        PlaySfx(0);
        // Counts every switch, including choosing the stance that is already active.
        stanceCount++;
        activeStance = Ironsoul.Effect.Meditation;
    }

    public void Defence() {
        Apply(Ironsoul.Effect.Deffence);
        SwitchImage(1);
        PlaySfx(1);
        stanceCount++;
        activeStance = Ironsoul.Effect.Deffence;
    }

    public void Attack() {
        Apply(Ironsoul.Effect.Attack);
        SwitchImage(2);
        PlaySfx(2);
        stanceCount++;
        activeStance = Ironsoul.Effect.Attack;
    }

    void SwitchImage(int id) {
        for (int i = 0; i < active.Length; i++) {
            active[i].enabled = (i == id);
        }
    }

    void PlaySfx(int i) {
        if (!Settings.SoundOn) return;

        source.clip = clips[i];
        source.Play();
    }    
}
