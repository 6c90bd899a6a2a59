/*
 * Looks up the animation frames for an enemy view by id from a list set in the Inspector. It
 * returns the first matching view's sprites, or null when no view has that id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpritesStore : MonoBehaviour
{
    public static SpritesStore Instance;

    [SerializeField] private List<EnemyView> m_EnemyViews;

    public void Awake()
    {
        Instance = this;
    }

    public List<Sprite> GetSprites(int viewId)
    {
        var view = m_EnemyViews.FirstOrDefault(t => t.Id == viewId);
        return view != null ? view.Sprites : null;
    }
}

/// <summary>
/// One Inspector entry pairing a view id with its ordered animation frames.
/// </summary>
[System.Serializable]
public class EnemyView
{
    public int Id;
    public List<Sprite> Sprites;
}
