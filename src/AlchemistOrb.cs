/*
 * Turns the hero's spell casts into a five-slot ingredient queue, shows it as icons and a blended
 * orb colour, and applies or clears an elixir effect on the Alchemist hero when the button is
 * pressed. SpellCast and Activate change the queue and raise needToUpdate. LateUpdate then runs
 * UpdateElements, which picks the recipe, before UpdateColor, which reads it, and eases the orb
 * towards the resulting colour. While an effect is active, the queue, icons and colour stay
 * frozen. A nested Secret follows a hidden sequence of ingredient mixes that unlocks an
 * achievement.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class AlchemistOrb : MonoBehaviour
{
    public Color Empty;
    public Color Matter;
    public Color Anima;
    public Color Alter;
    public Color Inca;
    public Color Sum;
    public Color Pet;
    public string ReceptInca;
    public string ReceptSum;
    public string ReceptPet;

    /// <summary>
    /// Effect matched by the current five ingredients and set by UpdateElements; it stays None
    /// until the queue holds five codes that match a recipe string.
    /// </summary>
    public Alchemist.Effect recept;

    public SpriteRenderer orb;
    public ParticleSystem steam;
    public SpriteRenderer[] elements;
    public SpriteRenderer Button;
    public Sprite Active;
    public Sprite Deactive;
    public Sprite[] Icons;

    public Alchemist alchemist;
    /// <summary>
    /// Ingredient codes of the latest casts, oldest first, capped at five by SpellCast; each code
    /// also indexes Icons.
    /// </summary>
    public List<int> poition;
    protected bool needToUpdate;

    protected int duration = 30;
    /// <summary>
    /// Colour the orb eases towards; the steam start colour copies its RGB.
    /// </summary>
    protected Color target;
    protected int timer;
    /// <summary>
    /// Set while the tip is shown so that Activate rebuilds it for the new state.
    /// </summary>
    protected bool tipIsActive;

    //Нераскрытый эликсир
    public List<int> SecretRecept;

    public AlchemistOrbSFX sfx;

    /// <summary>
    /// Counts activations that applied an effect; clearing the queue leaves it unchanged.
    /// </summary>
    public int elixirCount;

    protected Action onClear;
    public Action onChangeReciple;

    Secret secret;

    /// <summary>
    /// Leaves secret null when the achievement is already unlocked, so SpellCast runs no checks.
    /// </summary>
    void CreateSecret()
    {
        Achievement a = GameManager.Instance.AchievManager.AchievList.Find(x => x.Key == AchievementKey.Secret_class_25).Row[0];
        if (a.Unlocked) return;

        secret = new Secret(a);
    }

    void Awake()
    {
        alchemist = GameManager.Instance.CurrentHero.Hero as Alchemist;
        poition = new List<int>(5);
        // Paired with the unsubscribe in OnDestroy so the scroll manager does not call back into a
        // destroyed orb.
        GameManager.Instance.Scrolls.OnCast += SpellCast;

        needToUpdate = true;

        CreateSecret();

        if (onChangeReciple != null)
            onChangeReciple();
    }

    void OnDestroy()
    {
        GameManager.Instance.Scrolls.OnCast -= SpellCast;
    }

    void LateUpdate()
    {
        if (needToUpdate)
        {
            UpdateElements();
            UpdateColor();
            needToUpdate = false;

            // Keeps the particles' current alpha and takes only RGB from the new target.
            var emitter = steam.main;
            emitter.startColor = new Color(target.r, target.g, target.b, emitter.startColor.color.a);
        }

        // Each frame closes a deltaTime fraction of the remaining gap, so a gap of 0.5 at
        // deltaTime 0.02 moves 0.01 and the approach slows near the end. Once every channel is
        // within 0.02, the colour snaps to the target.
        if (orb.color != target)
        {
            if(Mathf.Abs(target.r - orb.color.r) < 0.02f && Mathf.Abs(target.g - orb.color.g) < 0.02f
                && Mathf.Abs(target.b - orb.color.b) < 0.02f && Mathf.Abs(target.a - orb.color.a) < 0.02f)
            {
                orb.color = target;
            }
            else
            {
                orb.color += (target - orb.color) * Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Кнопка активации рецепта алхи.
    /// </summary>
    public void Activate()
    {
        if (alchemist.active != Alchemist.Effect.None)
        {
            alchemist.Remove(recept);
            poition = new List<int>(5);
            UpdateColor();
            UpdateElements();
            Button.sprite = Deactive;

            if (onClear != null)
                onClear();

            if (onChangeReciple != null)
                onChangeReciple();

            sfx.Clear();
        }
        else
        {
            if (recept != Alchemist.Effect.None)
            {
                alchemist.Apply(recept);

                elixirCount++;
                
                Button.sprite = Active;
                sfx.Active();
            }
            else
            {
                poition = new List<int>(5);
                UpdateColor();
                UpdateElements();

                if (onClear != null)
                    onClear();

                if (onChangeReciple != null)
                    onChangeReciple();

                sfx.Clear();
            }
        }

        if (tipIsActive)
            ShowTip();

        // The branches above run UpdateColor before UpdateElements, so this flag makes LateUpdate
        // redo both in the order that refreshes recept first.
        needToUpdate = true;
    }

    void SpellCast(Spell spell)
    {
        // Casts are ignored while an effect is active, so the queue stays as it was when the
        // effect was applied.
        if (alchemist.active != Alchemist.Effect.None)
        {
            return;
        }

        // Sliding window: a cast of type 2 on [0,1,2,1,0] drops the front and gives [1,2,1,0,2].
        if (poition.Count == 5)
        {
            poition.RemoveAt(0);
        }

        poition.Add((int)spell.Type);

        if (onChangeReciple != null)
            onChangeReciple();

        needToUpdate = true;

        // Each cast tests the current stage once; when Check reports that the last stage has
        // passed, the secret is dropped and no further checks run.
        if(secret != null)
        {
            if(secret.Check(poition))
            {
                secret = null;
            }
        }
    }

    void UpdateColor()
    {
        if (alchemist.active != Alchemist.Effect.None)
        {
            return;
        }

        // With no recipe, the colour is the sum of each ingredient's colour divided by five, so a
        // partial queue is dimmer: three Anima give 0.6 × Anima, alpha included. Code 0 adds
        // Anima, code 1 adds Matter and any other code adds Alter.
        if (recept == Alchemist.Effect.None)
        {
            target = new Color(0f, 0f, 0f, 0f);
            for (int i = 0; i < poition.Count; i++)
            {
                if (poition[i] == 0)
                {
                    target += Anima / 5f;
                }
                else
                if (poition[i] == 1)
                {
                    target += Matter / 5f;
                }
                else
                {
                    target += Alter / 5f;
                }
            }
        }
        else
        {
            target = GetTargetColor(recept);
        }
    }

    /// <summary>
    /// Effects other than the three recipe effects fall back to white.
    /// </summary>
    protected virtual Color GetTargetColor(Alchemist.Effect recept)
    {
        switch (recept)
        {
            case Alchemist.Effect.Evocation:
                return Inca;
            case Alchemist.Effect.Summoning:
                return Sum;
            case Alchemist.Effect.Pet:
                return Pet;
        }

        return Color.white;
    }

    protected virtual void UpdateElements()
    {
        if (alchemist.active != Alchemist.Effect.None)
        {
            return;
        }

        for (int i = 0; i < poition.Count; i++)
        {
            // The ingredient code picks the icon sprite for each filled slot.
            elements[i].sprite = Icons[poition[i]];
            elements[i].gameObject.SetActive(true);
        }

        if (poition.Count == 5)
        {
            // Concatenates the five codes in order, so [0,1,2,1,0] gives "01210", and matches that
            // string against the recipe strings.
            var str = string.Empty;
            for(int i = 0; i < 5; i++)
            {
                str += poition[i].ToString();
            }

            recept = FindRecipe(str);
        }
        else
        {
            for (int i = poition.Count; i < elements.Length; i++)
            {
                elements[i].gameObject.SetActive(false);
            }
            // A queue of fewer than five ingredients never forms a recipe.
            recept = Alchemist.Effect.None;
        }
    }

    /// <summary>
    /// Exact string comparison in the order Evocation, Summoning, Pet, so the first equal string
    /// wins; no match gives None.
    /// </summary>
    protected virtual Alchemist.Effect FindRecipe(string str)
    {
        if (str == ReceptInca)
        {
            return Alchemist.Effect.Evocation;
        }

        if (str == ReceptSum)
        {
            return Alchemist.Effect.Summoning;
        }

        if (str == ReceptPet)
        {
            return Alchemist.Effect.Pet;
        }

        return Alchemist.Effect.None;
    }

    /// <summary>
    /// With an effect active, the tip names that effect and offers deactivation; otherwise it lists
    /// the ingredients and recipes. The two texts use different offsets and size arguments.
    /// </summary>
    public virtual void ShowTip()
    {
        tipIsActive = true;

        StringBuilder sb = new StringBuilder();

        var activeEffect = alchemist.active;

        if (activeEffect != Alchemist.Effect.None)
        {
            sb.Append("<b>");
            sb.Append(activeEffect.ToString());
            sb.Append(" Elixir</b>");
            sb.AppendLine(" is active");
            sb.AppendLine();
            sb.Append("Click to deactivate");

            GameManager.Instance.Tip.SetText(sb.ToString(), transform, new Vector3(1.5f, 0.55f, 0f), 200);
        }
        else
        {
            sb.AppendLine("Each cast adds new ingredients to the cauldron:");
            sb.AppendLine("<b>Anima</b> - <sprite=0> - Evocation spells");
            sb.AppendLine("<b>Altera</b> - <sprite=1> - Incantation spells");
            sb.AppendLine("<b>Matera</b> - <sprite=2> - Summoning spells");
            sb.AppendLine();
            sb.AppendLine("Recipes:");
            sb.AppendLine("<sprite=1><sprite=1><sprite=0><sprite=2><sprite=2> - <b>Evocation Elixir.</b>");
            sb.AppendLine("<sprite=0><sprite=1><sprite=2><sprite=1><sprite=0> - <b>Summoning Elixir.</b>");
            sb.AppendLine("<sprite=1><sprite=0><sprite=2><sprite=2><sprite=0> - <b>Pet Elixir.</b>");
            sb.AppendLine();
            sb.AppendLine("Click to activate bonus or clear (if not a recipe)");

            GameManager.Instance.Tip.SetText(sb.ToString(), transform, new Vector3(1.5f, 2.55f, 0f), 350);
        }
    }

    public void HideTip()
    {
        // Clearing the flag stops Activate from rebuilding the tip.
        tipIsActive = false;

        GameManager.Instance.Tip.Close();
    }

    public enum Recept
    {
        None, Inca, Sum, Pet, Shadow
    }

    /// <summary>
    /// Секрет Алхимика
    /// </summary>
    public class Secret
    {
        public Achievement achive;
        public List<ColorType> colors;
        /// <summary>
        /// Index into colors of the stage to match next; it reaches 7 once every stage has matched.
        /// </summary>
        public int step;

        public Secret(Achievement a)
        {
            // The stages are fixed ingredient counts that must be reached in this order.
            achive = GameManager.Instance.AchievManager.AchievList.Find(x => x.Key == AchievementKey.Secret_class_25).Row[0];

            step = 0;

            colors = new List<ColorType>();

            colors.Add(new ColorType(5, 0, 0));
            colors.Add(new ColorType(4, 1, 0));
            colors.Add(new ColorType(3, 2, 0));
            colors.Add(new ColorType(0, 5, 0));
            colors.Add(new ColorType(0, 3, 2));
            colors.Add(new ColorType(0, 0, 5));
            colors.Add(new ColorType(2, 0, 3));
        }

        //возвращает true, если секрет раскрыт.
        public bool Check(List<int> poition)
        {
            // Counts code 0 against red, code 1 against blue and code 2 against green. A mismatch
            // leaves step unchanged, so the stages need not fall on consecutive casts but must
            // come in order.
            ColorType col = colors[step];

            if (poition.FindAll(x => x == 0).Count == col.red)
            {
                if (poition.FindAll(x => x == 1).Count == col.blue)
                {
                    if (poition.FindAll(x => x == 2).Count == col.green)
                    {
                        step++;

                        if (step == 7)
                        {
                            achive.Unlock();
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public class ColorType
        {
            public int red;
            public int blue;
            public int green;

            /// <summary>
            /// The second argument goes to green and the third to blue, so ColorType(4, 1, 0) asks
            /// for four 0s, one 2 and no 1s.
            /// </summary>
            public ColorType(int r, int g, int b)
            {
                red = r;
                blue = b;
                green = g;
            }
        }
    }
}
