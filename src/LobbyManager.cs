/*
 * LobbyManager is a MonoBehaviour that has no members of its own.
 */
using UnityEngine;

public class LobbyManager : MonoBehaviour
{
}
