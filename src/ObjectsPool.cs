/*
 * Reuses bullet and enemy objects instead of creating new ones each time. Each kind has an
 * available list of inactive objects parented under the pool and a used list of handed-out
 * objects. Get takes from the available list or creates an object, then records it as used.
 * ReturnToPool deactivates an object and moves it back to the available list, and the
 * ReturnToPoolAll methods do this for every used object at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObjectsPool : MonoBehaviour
{
    public static ObjectsPool Instance;

    [SerializeField] private GameObject m_Bullet;
    [SerializeField] private List<GameObject> m_Enemies;
    [SerializeField] private GameObject m_EnemyHealthBar;

    private List<Bullet> availableBullets = new List<Bullet>();
    private List<Bullet> usedBullets = new List<Bullet>();

    private List<Enemy> availableEnemies = new List<Enemy>();
    private List<Enemy> usedEnemies = new List<Enemy>();

    public void Awake()
    {
        Instance = this;
    }

    public Bullet GetBullet()
    {
        // When the pool is empty, FirstOrDefault yields null, the Remove call does nothing, and a
        // new bullet is created.
        var bullet = availableBullets.FirstOrDefault();
        availableBullets.Remove(bullet);
        if (bullet == null)
        {
            bullet = createBullet();
        }
        else
        {
            bullet.gameObject.SetActive(true);
        }
        usedBullets.Add(bullet);
        return bullet;
    }

    private Bullet createBullet()
    {
        return Instantiate(m_Bullet).GetComponent<Bullet>();
    }

    public void ReturnToPool(Bullet bullet)
    {
        // The object is deactivated and re-added first, then dropped from the used list. Repeated
        // returns are ignored by the Contains check.
        returnToPool(bullet);
        usedBullets.Remove(bullet);
    }

    private void returnToPool(Bullet bullet)
    {
        if (bullet == null || availableBullets.Contains(bullet))
        {
            return;
        }
        bullet.gameObject.SetActive(false);
        bullet.transform.parent = transform;
        availableBullets.Add(bullet);
    }

    public Enemy GetEnemy(int typeId)
    {
        // Pooled enemies are matched by their type id, so an enemy is reused only for the same
        // type.
        var enemy = availableEnemies.FirstOrDefault(t => t.Type.Id == typeId);
        availableEnemies.Remove(enemy);
        if (enemy == null)
        {
            enemy = createEnemy(typeId);
        }
        else
        {
            enemy.gameObject.SetActive(true);
        }
        usedEnemies.Add(enemy);
        return enemy;
    }

    private Enemy createEnemy(int typeNumber)
    {
        var type = Balance.GetEnemyType(typeNumber);
        // View ids start at 1, so view id 1 maps to prefab index 0.
        var enemyObject = Instantiate(m_Enemies[type.ViewId - 1]);
        var healthBarObject = Instantiate(m_EnemyHealthBar, enemyObject.transform);
        // The health bar is parented to the enemy but reset to no rotation, so it starts level
        // whatever rotation the prefab has.
        healthBarObject.transform.rotation = Quaternion.identity;
        var enemy = enemyObject.AddComponent<Enemy>();
        enemy.Create(type, healthBarObject.GetComponent<ProgressBar>());
        return enemy;
    }

    public void ReturnToPool(Enemy enemy)
    {
        returnToPool(enemy);
        usedEnemies.Remove(enemy);
    }

    private void returnToPool(Enemy enemy)
    {
        if (enemy == null || availableEnemies.Contains(enemy))
        {
            return;
        }
        enemy.gameObject.SetActive(false);
        enemy.transform.parent = transform;
        availableEnemies.Add(enemy);
    }

    public void ReturnToPoolAll()
    {
        ReturnToPoolAllBullets();
        ReturnToPoolAllEnemies();
    }

    public void ReturnToPoolAllBullets()
    {
        // The private overload is used here because the public one removes from usedBullets, which
        // would alter the list during this foreach. The list is cleared once afterwards instead.
        foreach(var bullet in usedBullets)
        {
            returnToPool(bullet);
        }
        usedBullets.Clear();
    }

    public void ReturnToPoolAllEnemies()
    {
        foreach(var enemy in usedEnemies)
        {
            returnToPool(enemy);
        }
        usedEnemies.Clear();
    }
}
