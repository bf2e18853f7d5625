/*
 * Class attribute carrying a read-only hierarchy path string. The obsolete QMonoSingletonAttribute
 * only forwards its argument, so both expose the same PathInHierarchy.
 */
using System;
using UnityEngine;

/// <summary>
/// 记录了单例的寻找路劲，比如：UICanvas/UIPanel/Test  表示在场景中找到 UICanvas===》UIPanel==》Test
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class QMonoSingletonPath : Attribute
{
    /// <summary>
    /// Set once by the constructor and only read afterwards.
    /// </summary>
    private string mPathInHierarchy;

    public QMonoSingletonPath(string pathInHierarchy)
    {
        mPathInHierarchy = pathInHierarchy;
    }

    public string PathInHierarchy
    {
        get
        {
            return mPathInHierarchy;
        }
    }
}

[Obsolete("QMonoSingletonAttribute is deprecated.prease use QMonoSingletonPath instead")]
[AttributeUsage(AttributeTargets.Class)]
public class QMonoSingletonAttribute : QMonoSingletonPath
{
    public QMonoSingletonAttribute(string pathInHierarchy) : base(pathInHierarchy)
    {
    }
}
