/*
 * Callback type that hands a Unity Collider, named other, to its handlers.
 */
using UnityEngine;

public delegate void ColliderDelegateEvent(Collider other);
