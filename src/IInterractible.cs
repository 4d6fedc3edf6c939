/*
 * Something the spawner (BotController) places and takes back: it tells of its death through
 * OnDeath, passing itself, and gives its GameObject.
 */
using UnityEngine;

public interface IInterractible
{
    event System.Action<IInterractible> OnDeath;

    GameObject ReturnGameObject();
}
