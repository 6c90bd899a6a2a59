/*
 * Drives one pooled enemy through its life: Create caches components and scale once, Init resets
 * health, callbacks, collider and visuals for each reuse, and Go tweens it in a straight line
 * toward a target at its type's speed. Collisions are handled in OnCollisionEnter2D and reported
 * back through the callbacks given to Init. A gun hit disables the enemy. A lethal bullet hit
 * either returns it to the pool at once and requests division, or plays the death animation, which
 * schedules its own return to the pool.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    [HideInInspector]
    public EnemyType Type;
    [HideInInspector]
    public bool NeedPhrase = false;

    private ProgressBar healthBar;
    private EnemyAnimation animation;
    private Collider2D collider;
    private SpriteRenderer spriteRenderer;
    private Sequence sequence;

    private float maxHealth;
    private float currentHealth;

    private Vector3 target;

    private Action<Enemy> onHPChanged;
    private Action<Enemy> onDie;
    private Action<Enemy> onDivide;
    private Action<Enemy> onGunCollision;

    /// <summary>
    /// Must run before Init, because Init uses the health bar, collider, sprite renderer and
    /// animation cached here.
    /// </summary>
    public void Create(EnemyType type, ProgressBar healthBar)
    {
        Type = type;
        NeedPhrase = true;

        this.healthBar = healthBar;
        animation = GetComponent<EnemyAnimation>();
        collider = GetComponent<Collider2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        transform.localScale = new Vector3(type.Size, type.Size, 1.0f);
    }

    /// <summary>
    /// Restores everything that death, wounding and the death scale tween changed, so a reused
    /// enemy starts at full health with its collider on and a full health bar.
    /// </summary>
    public void Init(Vector3 position, Vector3 direction, 
        float maxHealth,
        Action<Enemy> onHPChanged, 
        Action<Enemy> onDie,
        Action<Enemy> onDivide,
        Action<Enemy> onGunCollision)
    {
        transform.position = position;
        transform.up = direction;

        this.maxHealth = maxHealth;
        this.onHPChanged = onHPChanged;
        this.onDie = onDie;
        this.onDivide = onDivide;
        this.onGunCollision = onGunCollision;

        NeedPhrase = true;
        currentHealth = maxHealth;
        healthBar.gameObject.SetActive(true);
        healthBar.ChangeProgress(1.0f);

        collider.enabled = true;

        // The death animation tweens the scale, so the type size is set again here.
        transform.localScale = new Vector3(Type.Size, Type.Size, 1.0f);
        spriteRenderer.color = Color.white;

    
        animation.StartIdleAnimation();
    }

    /// <summary>
    /// Copying z keeps the movement in the enemy's own plane. The travel time is distance divided
    /// by speed: 6 units at speed 2 gives a 3 second tween. The stored target is reused by Rollback
    /// and by the Discard knockback.
    /// </summary>
    public void Go(Vector3 target)
    {
        target.z = transform.position.z;
        this.target = target;
        float time = (transform.position - target).magnitude / Type.Speed;
        sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => transform.position, x => transform.position = x, target, time).SetEase(Ease.Linear));
    }

    public void Pause()
    {
        sequence.Pause();
    }

    public void Stop()
    {
        sequence.Kill();
    }

    /// <summary>
    /// Moves the enemy 3 units back against its facing (transform.up was set from the direction in
    /// Init). It then restarts the tween to the same target, with the time recomputed from the new
    /// distance so the speed stays the same.
    /// </summary>
    public void Rollback()
    {
        sequence.Kill();
        transform.position -= transform.up * 3.0f;
        float time = (transform.position - target).magnitude / Type.Speed;
        sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => transform.position, x => transform.position = x, target, time).SetEase(Ease.Linear));
    }

    public void DieAnimation()
    {
        // Disabling the collider first makes OnCollisionEnter2D ignore any further contacts during
        // the death animation.
        collider.enabled = false;

        sequence.Kill();
        healthBar.gameObject.SetActive(false);

        transform.rotation = Quaternion.Euler(transform.rotation.x, transform.rotation.y, UnityEngine.Random.Range(0, 360));
        animation.StartDiedAnimation();
        // The pool return is delayed by 3, matching the 3 second alpha fade in
        // EnemyAnimation.StartDiedAnimation.
        this.Invoke(() => { ObjectsPool.Instance.ReturnToPool(this); }, 3);  
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        // A disabled collider means the enemy has already died, divided or reached the gun, so
        // later contacts are ignored.
        if (!collider.enabled)
            return;

        // The gun is checked before bullets: touching the gun ends the enemy through
        // onGunCollision without any damage.
        Gun gun = collision.gameObject.GetComponent<Gun>();
        if (gun != null)
        {
            collider.enabled = false;
            onGunCollision.Invoke(this);
            return;
        }

        Bullet bullet = collision.gameObject.GetComponent<Bullet>();
        if (bullet != null)
        {
            currentHealth -= bullet.Damage;
            // The small threshold treats float leftovers as dead; for example, 10 health minus
            // three hits of 3.333 leaves about 0.001.
            if (currentHealth <= 0.01)
            {
                collider.enabled = false;
                // A type with Division entries is killed and pooled at once, before onDivide runs.
                // Killing the sequence first stops the tween from moving the object after it
                // returns to the pool.
                if (Type.Division != null && Type.Division.Length > 0)
                {
                    sequence.Kill();
                    ObjectsPool.Instance.ReturnToPool(this);
                    onDivide.Invoke(this);
                }
                    
                else
                {
                    DieAnimation();
                    onDie.Invoke(this);
                }
                    
            }
            else
            {
                // Discard types are pushed back 0.5 units and re-tweened, with the time recomputed
                // so the speed does not change.
                if (Type.Discard)
                {
                    transform.position -= transform.up * 0.5f;
                    float time = (transform.position - target).magnitude / Type.Speed;
                    sequence.Kill();
                    sequence = DOTween.Sequence();
                    sequence.Append(DOTween.To(() => transform.position, x => transform.position = x, target, time).SetEase(Ease.Linear));
                }

                // The bar shows the remaining fraction; for example, 6 of 10 health gives 0.6.
                healthBar.ChangeProgress(currentHealth / maxHealth);
                onHPChanged.Invoke(this);
                animation.StartWoundAnimation();
            }
               
        }
    }
}
