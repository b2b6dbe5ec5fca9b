/*
 * LoadMenu is a MonoBehaviour that declares no fields or methods.
 */
using UnityEngine;

public class LoadMenu : MonoBehaviour
{
}
