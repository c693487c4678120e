/*
 * Each Awake overwrites Instance with itself; an override of Awake must call base.Awake to
 * register.
 */
using UnityEngine;

/// <summary>
/// 单例基类：对象在Awake时成为Instance（新场景中的对象会替换旧的）
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
