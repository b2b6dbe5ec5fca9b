/*
 * A MonoBehaviour with an empty body: it declares no fields or methods.
 */
using UnityEngine;

public class RandomAudioPitchPlayer : MonoBehaviour
{
}
