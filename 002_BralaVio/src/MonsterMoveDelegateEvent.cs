/*
 * Callback type that carries an int id, an int speed and a Vector2 pos.
 */
using UnityEngine;

public delegate void MonsterMoveDelegateEvent(int id, int speed, Vector2 pos);
