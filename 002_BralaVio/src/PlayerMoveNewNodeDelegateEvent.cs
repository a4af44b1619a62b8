/*
 * Callback type that carries one Vector2 node position, named pos.
 */
using UnityEngine;

public delegate void PlayerMoveNewNodeDelegateEvent(Vector2 pos);
