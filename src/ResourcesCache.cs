/*
 * Caches Resources.Load results by path for prefabs and sprites in two static dictionaries until
 * Clear. A path that loads nothing is cached as null too, so later calls return null without
 * loading again.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ResourcesCache
{
    static readonly Dictionary<string, GameObject> gameObjectsCache = new Dictionary<string, GameObject>();


    /// <summary>
    /// Typed as Object, so GetSprite casts entries back with as Sprite.
    /// </summary>
    static readonly Dictionary<string, Object> spritesCache = new Dictionary<string, Object>();


    public static void Clear()
    {
        gameObjectsCache.Clear();
        spritesCache.Clear();
    }

    public static GameObject GetGameObject(string path)
    {
        if (gameObjectsCache.ContainsKey(path))
        {
            return gameObjectsCache[path];
        }

        return gameObjectsCache[path] = Resources.Load(path, typeof(GameObject)) as GameObject;
    }

    public static Sprite GetSprite(string path)
    {
        if (spritesCache.ContainsKey(path))
        {
            return spritesCache[path] as Sprite;
        }

        Sprite sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        spritesCache[path] = sprite;
        return sprite;
    }
}
