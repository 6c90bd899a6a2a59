/*
 * Pooled projectile. Init sets its damage, speed, start point and damage-scaled size, and Shot
 * launches it and arranges its return to ObjectsPool. A collision with anything that has no Gun
 * component returns it early.
 */
using UnityEngine;
using DG.Tweening;

public class Bullet : MonoBehaviour {
    [SerializeField]
    private Rigidbody2D m_Rigidbody2D = null;

    public float Damage { get; private set; }
    private float velocity;

    /// <summary>
    /// Init the specified damage, velocity and position.
    /// </summary>
    /// <param name="damage">Damage.</param>
    /// <param name="velocity">Velocity.</param>
    /// <param name="position">Position.</param>
    public void Init(float damage, float velocity, Vector3 position) {
        Damage = damage;
        this.velocity = velocity;
        transform.position = position;
        // Size grows with damage: damage 1 gives scale 1, and damage 3 gives scale 2.
        transform.localScale = new Vector3(0.5F + damage * 0.5F, 0.5F + damage * 0.5F, 1F);
    }

    /// <summary>
    /// Shot the specified direction.
    /// </summary>
    /// <param name="direction">Direction.</param>
    public void Shot(Vector3 direction) {
        // Normalizing means the speed comes only from velocity, whatever the length of direction.
        m_Rigidbody2D.velocity = direction.normalized * velocity;
        // Hands destroy to Invoke with a 1.5F delay.
        this.Invoke(destroy, 1.5F);
		ActionController.Shot();
    }

    private void destroy() {
        // Velocity is cleared before pooling, so a reused bullet stays at rest until its next
        // Shot.
        m_Rigidbody2D.velocity = new Vector2();
        ObjectsPool.Instance.ReturnToPool(this);
    }

    public void OnCollisionEnter2D(Collision2D collision) {
        // Collisions with objects that carry a Gun component are ignored, and any other hit sends
        // the bullet back to the pool at once.
        if (collision.gameObject.GetComponent<Gun>() == null) {
            ObjectsPool.Instance.ReturnToPool(this);
        }
    }
}
