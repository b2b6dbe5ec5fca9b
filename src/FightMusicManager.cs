/*
 * FightMusicManager is a MonoBehaviour that declares no fields or methods.
 */
using UnityEngine;

public class FightMusicManager : MonoBehaviour
{
}
