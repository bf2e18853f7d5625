/*
 * Forwards Unity's 2D trigger and collision enter and exit messages to public delegate fields, so
 * other code can react without writing its own MonoBehaviour. Each message is ignored while its
 * delegate is null.
 */
using System;
using UnityEngine;

/// <summary>
/// 碰撞触发器
/// </summary>
public class CollisionTrigger : MonoBehaviour
{

    /// <summary>
    /// 触发器进入
    /// </summary>
    public System.Action<Collider2D> onTriggerEnter;
    /// <summary>
    /// 触发器退出
    /// </summary>
    public System.Action<Collider2D> onTriggerExit;
    /// <summary>
    /// 碰撞器进入
    /// </summary>
    public System.Action<Collision2D> onCollisionEnter;
    /// <summary>
    /// 碰撞器退出
    /// </summary>
    public System.Action<Collision2D> onCollisionExit;

    /// <summary>
    /// Unity sends trigger messages when one of the two colliders is a trigger, and collision
    /// messages otherwise.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (onTriggerEnter != null)
            onTriggerEnter(collider);
    }
    private void OnTriggerExit2D(Collider2D collider)
    {
        if (onTriggerExit != null)
            onTriggerExit(collider);
    }
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (onCollisionEnter != null)
            onCollisionEnter(coll);
    }
    private void OnCollisionExit2D(Collision2D coll)
    {
        if (onCollisionExit != null)
            onCollisionExit(coll);
    }
}
