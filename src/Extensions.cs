using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Calls action after delay seconds, as a coroutine of behaviour: it is dropped when the behaviour's object
    /// goes inactive or is destroyed.
    /// </summary>
    public static void Invoke(this MonoBehaviour behaviour, Action action, float delay = 0)
    {
        behaviour.StartCoroutine(invoke(action, delay));
    }

    private static IEnumerator invoke(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>
    /// A random item, or the default when the list is empty.
    /// </summary>
    public static T GetRandomOrDefault<T>(this IList<T> list)
    {
        return list.Count == 0 ? default(T) : list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static void ClearChilds(this Transform transform)
    {
        foreach (Transform child in transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    public static void SetAlpha(this SpriteRenderer spriteRenderer, float alpha)
    {
        var color = spriteRenderer.color;
        color.a = alpha;
        spriteRenderer.color = color;
    }

    public static void SetY(this Transform transform, float y)
    {
        var position = transform.position;
        position.y = y;
        transform.position = position;
    }
}
