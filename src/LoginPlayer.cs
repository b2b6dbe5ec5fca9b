/*
 * LoginPlayer is a MonoBehaviour whose body declares no fields or methods.
 */
using UnityEngine;

public class LoginPlayer : MonoBehaviour
{
}
