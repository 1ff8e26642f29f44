/*
 * A shard thrown out by a click. Throw sizes it by its value, gives it a random heading and speed,
 * registers it with the orb's shard pool and activates it. It fades in, can be collected after 0.4
 * seconds, and is gathered when the mouse hovers over it or automatically after MaxLifeTime.
 * Gathering fills scrolls by Value, returns the shard to the pool and may show a floating number.
 */
using UnityEngine;

public class ShardObject : MonoBehaviour
{
    public float Value;
    public float MinSize;
    public float MaxSize;
    public float MinSpeed;
    public float MaxSpeed;
    public float MaxLifeTime;
    private float life_time_timer;
    public SpriteRenderer Sprite;
    public Rigidbody2D Rigid;
    public Collider2D Collider;
    private Color text_color;

    private float collaider_enable_time = 0.4f;

    private void Awake()
    {
        text_color = new Color(0f, 0.7058824f, 1f, 0.6f);
    }

    public void Throw(float shards_value)
    {
        Value = shards_value;
        // Size grows with value relative to current click progress: a value of 17 with progress 10
        // gives 17/17 = 1, which is then clamped to MinSize..MaxSize.
        float size = Mathf.Clamp(shards_value / ((float)GameManager.Instance.Scrolls.ClickProgress.Value.ToDouble() * 1.7f), MinSize, MaxSize);

        transform.localScale = Vector3.one * size;
        transform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
        Color color = Sprite.color;
        color.a = 0;
        Sprite.color = color;
        float angle_diversity = 0.45f;
        // The angle spans −0.225π to 1.225π (about −40° to 220°): an upward half-circle widened by
        // 0.45π, split evenly below both sides.
        float angle = Random.Range(0f, (1f + angle_diversity) * Mathf.PI) - Mathf.PI * angle_diversity / 2f;
        float speed = Random.Range(MinSpeed, MaxSpeed);
        Rigid.velocity = new Vector2(speed * Mathf.Cos(angle), speed * Mathf.Sin(angle));

        GameManager.Instance.Orb.AnimatedShards.ShardSet2ActivePool(this);
        // The collider stays off briefly so a shard thrown under the cursor is not gathered at
        // once by OnMouseOver.
        Collider.enabled = false;
        life_time_timer = 0f;
        gameObject.SetActive(true);
    }

    public void Update()
    {
        Color color = Sprite.color;
        // Alpha starts at 0 and rises by 0.5 per second, so the shard is fully opaque after two
        // seconds.
        color.a += Time.deltaTime * 0.5f;
        Sprite.color = color;
        life_time_timer += Time.deltaTime;
        if (life_time_timer > collaider_enable_time && !Collider.enabled) Collider.enabled = true;

        if (life_time_timer > MaxLifeTime)
        {
            Gather();
            life_time_timer = 0;
        }

        // Draw order follows the shard's position among its siblings.
        Sprite.sortingOrder = transform.GetSiblingIndex();
    }

    public void OnMouseOver()
    {
        Gather();
    }

    public void Gather()
    {
        GameManager.Instance.Scrolls.FillScrolls(Value, false);
        GameManager.Instance.Orb.AnimatedShards.ShardSet2Pool(this);
        // Checked first so no string is built when AnimatedText would reject the popup anyway.
        if (GameManager.Instance.AnimatedText.AvailableText) text_up((BigNumber)(double)Value);
    }

    private void text_up(BigNumber profit)
    {
        Vector3 position = new Vector3(transform.position.x, transform.position.y, 0);
        // Speed 0 keeps the number in place while it fades.
        GameManager.Instance.AnimatedText.TextUp(profit.ToReadableString("F1"), position, text_color, 0f, 0.8f);
    }

}
