/*
 * Callback type that carries an id, fromPos and targetPos as Vector2, an int speed and a bool
 * isText.
 */
using UnityEngine;

public delegate void PlayerMoveDelegateEvent(int id, Vector2 fromPos, Vector2 targetPos, int speed, bool isText);
